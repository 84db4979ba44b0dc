/*
 * Keeps the attached IsPressed flag on a ListBoxItem in step with the mouse: preview mouse-down
 * sets it true, and preview mouse-up or the pointer leaving sets it false. The handlers are hooked
 * on attach and removed on detach.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Velbelor.Windows.Interface.Behavior
{
    public sealed class ListBoxItemIsPressedBehavior : Behavior<ListBoxItem>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Preview events tunnel before the ordinary ones, so the flag is set even when a child
            // marks the bubbling mouse events handled.
            AssociatedObject.PreviewMouseDown += HandlePreviewMouseDown;
            AssociatedObject.PreviewMouseUp += HandlePreviewMouseUp;
            AssociatedObject.MouseLeave += HandleMouseLeave;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseDown -= HandlePreviewMouseDown;
            AssociatedObject.PreviewMouseUp -= HandlePreviewMouseUp;
            AssociatedObject.MouseLeave -= HandleMouseLeave;
        }

        private void HandlePreviewMouseDown(object sender, MouseButtonEventArgs args)
        {
            ListBoxItemProperties.SetIsPressed(AssociatedObject, true);
        }

        private void HandlePreviewMouseUp(object sender, MouseButtonEventArgs args)
        {
            ListBoxItemProperties.SetIsPressed(AssociatedObject, false);
        }

        private void HandleMouseLeave(object sender, MouseEventArgs args)
        {
            ListBoxItemProperties.SetIsPressed(AssociatedObject, false);
        }
    }
}
