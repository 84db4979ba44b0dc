/*
 * Holds four mutable auto-connect flags in plain backing fields, with no validation, change
 * notification or locking. Each property simply reads or writes its field, and every flag starts
 * false until a caller sets it. Connect conditions that depend on this provider read the flags on
 * each check, so a write takes effect at the next evaluation.
 */
namespace Foundation.Vpn.Auto.Connect
{
    internal sealed class AutoConnectPropertiesProvider : IAutoConnectPropertiesProvider
    {
        private bool isEnabled;

        private bool turnOnForSafeHotspots;

        private bool turnOnForUnsafeHotspots;

        private bool turnOnForOtherNetworks;

        /// <summary>
        /// Master switch: NetworkInterfaceChangedCondition returns a negative result for every
        /// source while this is false, whatever the per-network flags say.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }

        public bool TurnOnForSafeHotspots
        {
            get
            {
                return turnOnForSafeHotspots;
            }
            set
            {
                turnOnForSafeHotspots = value;
            }
        }

        public bool TurnOnForUnsafeHotspots
        {
            get
            {
                return turnOnForUnsafeHotspots;
            }
            set
            {
                turnOnForUnsafeHotspots = value;
            }
        }

        public bool TurnOnForOtherNetworks
        {
            get
            {
                return turnOnForOtherNetworks;
            }
            set
            {
                turnOnForOtherNetworks = value;
            }
        }
    }
}
