/*
 * Declares an internal attached property, AdditionalData, through which any element can carry an
 * arbitrary object. It defaults to null because no metadata is given. Both accessors call
 * CheckArgumentNull on the element before they touch the value.
 */
using System.Windows;

namespace Velbelor.Windows.Interface.Behavior
{
    internal static class MenuOptionButtonProperties
    {
        public static readonly DependencyProperty AdditionalDataProperty = DependencyProperty.RegisterAttached(
            "AdditionalData",
            typeof(object),
            typeof(MenuOptionButtonProperties));

        public static object GetAdditionalData(DependencyObject element)
        {
            element.CheckArgumentNull(nameof(element));
            return element.GetValue(AdditionalDataProperty);
        }

        public static void SetAdditionalData(DependencyObject element, object value)
        {
            element.CheckArgumentNull(nameof(element));
            element.SetValue(AdditionalDataProperty, value);
        }
    }
}
