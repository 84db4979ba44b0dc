/*
 * Extends the Expression DataTrigger so that it also evaluates its condition when the associated
 * element is loaded, not only when the bound value changes. The Loaded subscription is made only
 * for a FrameworkElement target; any other target behaves like the base trigger.
 */
using System.Windows;
using Microsoft.Expression.Interactivity.Core;

namespace Velbelor.Windows.Interface.Behavior
{
    public class LoadAwareDataTrigger : Microsoft.Expression.Interactivity.Core.DataTrigger
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded += ElementOnLoaded;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded -= ElementOnLoaded;
            }
        }

        private void ElementOnLoaded(object sender, RoutedEventArgs e)
        {
            // The argument is null because this call comes from the Loaded event and not from a
            // binding change.
            EvaluateBindingChange(null);
        }
    }
}
