/*
 * Declares an attached AdditionalData property of any object type, so markup can attach an extra
 * value to an element; the getter may return null, and both accessors reject a null element.
 */
using System.Windows;
using Foundation.Annotations;

namespace Velbelor.Windows.Interface.Behavior
{
    public static class MenuOptionButtonProperties
    {
        /// <summary>
        /// No default is given, so an element that was never set reads null.
        /// </summary>
        public static readonly DependencyProperty AdditionalDataProperty =
            DependencyProperty.RegisterAttached("AdditionalData", typeof (object), typeof (MenuOptionButtonProperties));

        [CanBeNull]
        public static object GetAdditionalData([NotNull] DependencyObject element)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            return element.GetValue(AdditionalDataProperty);
        }

        public static void SetAdditionalData([NotNull] DependencyObject element, [CanBeNull] object value)
        {
            Foundation.Annotations.Check.NotNull(element, nameof(element));
            element.SetValue(AdditionalDataProperty, value);
        }
    }
}
