/*
 * Declares a string attached Placeholder property that defaults to null; its setter does nothing
 * and its getter returns null when the element is null.
 */
using System.Windows;

namespace Velbelor.Windows.Interface.Behavior
{
    public static class InputProperties
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof (string), typeof (InputProperties), new PropertyMetadata(null));

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element?.SetValue(PlaceholderProperty, value);
        }

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string) element?.GetValue(PlaceholderProperty);
        }
    }
}
