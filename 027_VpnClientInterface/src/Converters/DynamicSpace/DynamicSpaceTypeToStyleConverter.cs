/*
 * Picks the button style for a dynamic space type from a lookup built once from three application
 * resources; None, types without an entry and non-enum values leave the target unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Velbelor.Windows.Services.DynamicSpace;

namespace Vpn.Client.Interface.Converters.DynamicSpace
{
    internal sealed class DynamicSpaceTypeToStyleConverter : MarkupExtension, IValueConverter
    {
        #region private members

        /// <summary>
        /// Shared by all instances and filled once, so later changes to those application resources
        /// are not picked up.
        /// </summary>
        private static readonly IDictionary<DynamicSpaceType, Style> StyleDictionary;

        #endregion

        /// <summary>
        /// Runs once, on first use of the type, and needs Application.Current with all three style
        /// resources loaded; FindResource throws for a missing key, and an exception here makes
        /// every later use of the type fail with a TypeInitializationException.
        /// </summary>
        static DynamicSpaceTypeToStyleConverter()
        {
            var facebookLikeStyle = (Style)(Application.Current.FindResource("DynamicSpaceButtonFacebookLike"));
            var facebookShareStyle = (Style)(Application.Current.FindResource("DynamicSpaceButtonFacebookShare"));
            var twitterTweetStyle = (Style)(Application.Current.FindResource("DynamicSpaceButtonTwitterTweet"));

            StyleDictionary = new Dictionary<DynamicSpaceType, Style>
            {
                { DynamicSpaceType.LikeFacebook, facebookLikeStyle },
                { DynamicSpaceType.ShareFacebook, facebookShareStyle },
                { DynamicSpaceType.ShareTwitter, twitterTweetStyle }
            };
        }

        #region IValueConverter interface implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DynamicSpaceType)
            {
                var dynamicSpaceType = (DynamicSpaceType)value;

                if (dynamicSpaceType != DynamicSpaceType.None &&
                    StyleDictionary.ContainsKey(dynamicSpaceType))
                {
                    return StyleDictionary[dynamicSpaceType];
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region MarkupExtension interface implementation

        /// <summary>
        /// Returning itself lets the converter be used inline in XAML without a resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
