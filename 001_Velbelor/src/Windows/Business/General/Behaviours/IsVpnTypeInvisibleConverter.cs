using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Business.General.Behaviours
{
    internal sealed class IsVpnTypeInvisibleConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object subscriptionType, Type t, object p, CultureInfo culture)
        {
            // Non-UserType values, including null, yield null rather than a Visibility.
            if (!(subscriptionType is UserType))
                return null;
            // Only SmartDEMO shows the element; every other subscription type collapses it.
            return ((UserType)subscriptionType) == UserType.SmartDEMO ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        public object ConvertBack(object subscriptionType, Type t, object p, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Returning itself lets XAML use this converter inline as a markup extension, with no
        /// resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider provider)
        {
            return this;
        }
    }
}
