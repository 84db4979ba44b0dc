/*
 * Base for WPF behaviors that ties a subclass's setup and teardown both to the behavior's own
 * attach and detach and to the host element's Loaded and Unloaded events. The sealed overrides
 * subscribe to the host's events and then call AttachBehavior or DetachBehavior. Those two methods
 * check _isAttached, so OnAttach and OnDetach each run once per transition. Subclasses override
 * only the virtual hooks.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Velbelor.Windows.Interface.Behavior
{
    public abstract class BehaviorBase<T> : Behavior<T> where T : FrameworkElement
    {
        /// <summary>
        /// True between an OnAttach call and the next OnDetach, so neither runs twice; for example,
        /// attaching followed by Loaded runs OnAttach once.
        /// </summary>
        private bool _isAttached;

        protected virtual void OnAttach()
        {
        }

        protected virtual void OnDetach()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnUnloaded()
        {
        }

        protected virtual void OnIsVisibleChanged()
        {
        }

        protected sealed override void OnAttached()
        {
            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.Unloaded += OnUnloaded;
            AssociatedObject.IsVisibleChanged += OnIsVisibleChanged;

            AttachBehavior();
        }

        protected sealed override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.Unloaded -= OnUnloaded;
            AssociatedObject.IsVisibleChanged -= OnIsVisibleChanged;

            DetachBehavior();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnIsVisibleChanged();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs setup again after an Unloaded has torn it down, so an element removed from the
            // tree and added back gets OnAttach again.
            AttachBehavior();
            OnLoaded();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DetachBehavior();
            OnUnloaded();
        }

        private void AttachBehavior()
        {
            if (!_isAttached)
            {
                _isAttached = true;
                OnAttach();
            }
        }

        private void DetachBehavior()
        {
            if (_isAttached)
            {
                _isAttached = false;
                OnDetach();
            }
        }
    }
}
