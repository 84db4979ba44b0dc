/*
 * A data trigger that also checks its binding again whenever the host FrameworkElement raises
 * Loaded, so its actions can run against the value present at load time and not only on later
 * binding changes. Hosts that are not a FrameworkElement get no such check.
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
            var element = AssociatedObject as FrameworkElement;
            if (element != null)
            {
                element.Loaded += OnElementLoaded;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            var element = AssociatedObject as FrameworkElement;
            if (element != null)
            {
                element.Loaded -= OnElementLoaded;
            }
        }

        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            EvaluateBindingChange(null);
        }
    }
}
