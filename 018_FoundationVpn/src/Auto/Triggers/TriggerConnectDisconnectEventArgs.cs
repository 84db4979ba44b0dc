/*
 * Event data carrying the source that identifies which trigger condition raised
 * TriggerAutoConnectDisconnect.
 */
using System;

namespace Foundation.Vpn.Auto.Triggers
{
    public sealed class TriggerConnectDisconnectEventArgs : EventArgs
    {
        public VpnAutoConnectDisconnectTriggerSource Source { get; }

        public TriggerConnectDisconnectEventArgs(VpnAutoConnectDisconnectTriggerSource source)
        {
            Source = source;
        }
    }
}
