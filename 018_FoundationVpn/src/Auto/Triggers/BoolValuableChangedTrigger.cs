/*
 * Raises an auto connect/disconnect trigger when a boolean valuable changes, filtered by a mode
 * fixed at construction. Subclasses only pick the mode and supply the source reported in the event
 * args. Initialize subscribes to the valuable's ValueChanged event and Cleanup removes that
 * handler, so triggers are raised only between those two calls.
 */
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Annotations;
using System;

namespace Foundation.Vpn.Auto.Triggers
{
    public abstract class BoolValuableChangedTrigger : IVpnAutoConnectDisconnectTrigger
    {
        public event EventHandler<TriggerConnectDisconnectEventArgs> TriggerAutoConnectDisconnect;

        protected abstract VpnAutoConnectDisconnectTriggerSource TriggerSource { get; }
        private readonly TriggerMode triggerMode;
        /// <summary>
        /// Subscribed in Initialize and unsubscribed in Cleanup.
        /// </summary>
        private readonly IValuable<Bool> valuable;

        protected BoolValuableChangedTrigger(IValuable<Bool> valuable, TriggerMode triggerMode)
        {
            this.valuable = Check.NotNull(valuable, nameof(valuable));
            this.triggerMode = triggerMode;
        }


        public void Initialize()
        {
            valuable.ValueChanged += OnValueChanged;
        }

        public void Cleanup()
        {
            valuable.ValueChanged -= OnValueChanged;
        }

        private void OnValueChanged(object sender, ValueEventArgs<Bool> e)
        {
            switch (triggerMode)
            {
                case TriggerMode.Always:
                // The when guards filter on the new value: Enabled fires only when it is true and
                // Disabled only when it is false, while Always fires on every ValueChanged. For
                // example, Disabled with a new value of false fires, and Disabled with true does
                // nothing.
                case TriggerMode.Enabled when (bool)e.Value:
                case TriggerMode.Disabled when !(bool)e.Value:
                    // The null-conditional call means nothing happens when no handler is attached.
                    TriggerAutoConnectDisconnect?.Invoke(this, new TriggerConnectDisconnectEventArgs(TriggerSource));
                    break;
            }
        }

        protected enum TriggerMode
        {
            /// <summary>
            ///     The trigger is fired whenever the valuable changes.
            /// </summary>
            Always,

            /// <summary>
            ///     The trigger is fired when the valuable turns enabled.
            /// </summary>
            Enabled,

            /// <summary>
            ///     The trigger is fired when the valuable turns disabled.
            /// </summary>
            Disabled
        }
    }
}
