using System.Windows;
using System.Windows.Interactivity;

namespace Velbelor.Windows.Interface.Behavior
{
    /// <summary>
    /// Provides a shortcut to react on certain life cycle events of the associated object
    /// </summary>
    public abstract class BehaviorBase<T> : System.Windows.Interactivity.Behavior<T> where T : FrameworkElement
    {
        /// <summary>
        /// Guards OnAttach and OnDetach so each runs once per load cycle, even though both
        /// attaching and Loaded try to trigger it.
        /// </summary>
        private bool m_fLoadFired;

        /// <summary>
        /// Hooks into Loaded and IsVisibleChanged events
        /// </summary>
        protected sealed override void OnAttached()
        {
            AssociatedObject.Loaded += InternalOnLoaded;
            AssociatedObject.Unloaded += InternalOnUnloaded;
            AssociatedObject.IsVisibleChanged += InternalOnIsVisibleChanged;

            // Runs the attach logic at once for an element that is already loaded, because its
            // Loaded event will not fire again. When Loaded does fire later, the flag stops a
            // second call.
            InternalDoLoad();
        }

        /// <summary>
        /// Unhooks from Loaded and IsVisibleChanged events
        /// </summary>
        protected sealed override void OnDetaching()
        {
            AssociatedObject.Loaded -= InternalOnLoaded;
            AssociatedObject.Unloaded -= InternalOnUnloaded;
            AssociatedObject.IsVisibleChanged -= InternalOnIsVisibleChanged;

            // Runs OnDetach when the behavior is removed while the element is still loaded; if
            // Unloaded already ran it, the flag skips it.
            InternalDoUnload();
        }

        /// <summary>
        /// Default OnAttach handler
        /// </summary>
        protected virtual void OnAttach()
        {
        }

        /// <summary>
        /// Default OnDetach handler
        /// </summary>
        protected virtual void OnDetach()
        {
        }

        /// <summary>
        /// Default OnLoaded handler
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>
        /// Default OnUnloaded handler
        /// </summary>
        protected virtual void OnUnloaded()
        {
        }

        /// <summary>
        /// Default OnIsVisibleChanged handler
        /// </summary>
        protected virtual void OnIsVisibleChanged()
        {
        }

        private void InternalOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnIsVisibleChanged();
        }

        private void InternalOnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again after Unloaded, for example when the element is re-parented.
            // Re-running the guarded load then gives a matching OnAttach for each OnDetach.
            InternalDoLoad();
            OnLoaded();
        }

        private void InternalOnUnloaded(object sender, RoutedEventArgs e)
        {
            InternalDoUnload();
            OnUnloaded();
        }

        private void InternalDoLoad()
        {
            if (m_fLoadFired)
                return;

            m_fLoadFired = true;
            OnAttach();
        }

        private void InternalDoUnload()
        {
            if (!m_fLoadFired)
                return;

            m_fLoadFired = false;
            OnDetach();
        }
    }
}
