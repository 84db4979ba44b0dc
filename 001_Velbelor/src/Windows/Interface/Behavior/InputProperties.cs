/*
 * Registers a string attached property, Placeholder, that any element can carry and that defaults
 * to null; both accessors skip a null element instead of throwing.
 */
using System.Windows;

namespace Velbelor.Windows.Interface.Behavior
{
    public static class InputProperties
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
                "Placeholder",
                typeof(string),
                typeof(InputProperties),
                new PropertyMetadata(null));

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element?.SetValue(PlaceholderProperty, value);
        }

        public static string GetPlaceholder(DependencyObject element)
        {
            // Returns null both for a null element and for an element on which nothing was set.
            return (string)element?.GetValue(PlaceholderProperty);
        }
    }
}
