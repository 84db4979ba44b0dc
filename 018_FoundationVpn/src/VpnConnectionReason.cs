/*
 * Holds preset Reason values that name why a VPN connection was made, each tagged as a Manual or
 * Automatic trigger; four are manual and six automatic.
 */
using Foundation.Common;

namespace Foundation.Vpn
{
    public static class VpnConnectionReason
    {
        /// <summary>
        /// Each field is one static instance created with the class, so every caller shares the
        /// same objects.
        /// </summary>
        public static readonly Reason UI = new("UI", Reason.ReasonTrigger.Manual);

        public static readonly Reason System = new("System", Reason.ReasonTrigger.Manual);

        public static readonly Reason Tray = new("Tray", Reason.ReasonTrigger.Manual);

        public static readonly Reason ManualOther = new("ManualOther", Reason.ReasonTrigger.Manual);

        /// <summary>
        /// From here on every reason is marked Automatic.
        /// </summary>
        public static readonly Reason ApplicationRun = new("ApplicationRun", Reason.ReasonTrigger.Automatic);

        public static readonly Reason Reconnect = new("Reconnect", Reason.ReasonTrigger.Automatic);

        public static readonly Reason Error = new("Error", Reason.ReasonTrigger.Automatic);

        public static readonly Reason Sleep = new("Sleep", Reason.ReasonTrigger.Automatic);

        public static readonly Reason Network = new("Network", Reason.ReasonTrigger.Automatic);

        public static readonly Reason AutomaticOther = new("AutomaticOther", Reason.ReasonTrigger.Automatic);
    }
}
