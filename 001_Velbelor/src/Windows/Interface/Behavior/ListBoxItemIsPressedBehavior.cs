/*
 * Mirrors the mouse button state of a ListBoxItem into the IsPressed attached property of
 * ListBoxItemProperties. A preview mouse down sets it true; a preview mouse up or the pointer
 * leaving the item sets it false. The handlers are hooked on attach and unhooked on detach, and
 * ListBoxItemProperties adds or removes this behavior.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Velbelor.Windows.Interface.Behavior
{
    public sealed class ListBoxItemIsPressedBehavior : System.Windows.Interactivity.Behavior<ListBoxItem>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseDown += OnPreviewMouseDown;
            AssociatedObject.PreviewMouseUp += OnPreviewMouseUp;
            AssociatedObject.MouseLeave += OnMouseLeave;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseDown -= OnPreviewMouseDown;
            AssociatedObject.PreviewMouseUp -= OnPreviewMouseUp;
            AssociatedObject.MouseLeave -= OnMouseLeave;
        }

        /// <summary>
        /// Preview events tunnel, so this runs before child elements of the item can mark the press
        /// as handled.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItemProperties.SetIsPressed(AssociatedObject, true);
        }

        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ListBoxItemProperties.SetIsPressed(AssociatedObject, false);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Clearing on leave stops the item staying pressed when the button is released outside
            // it.
            ListBoxItemProperties.SetIsPressed(AssociatedObject, false);
        }
    }
}
