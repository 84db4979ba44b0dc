/*
 * Fixed product identity values: primary canonical name, tracking app name and partner API carrier
 * ID, all set in the constructor. Because a base constructor runs first, VelbelorProductInstance
 * starts with these same values.
 */
using Foundation.Sdk;

namespace Velbelor.Shared
{
    /// <summary>
    /// Not sealed because VelbelorProductInstance derives from it.
    /// </summary>
    internal class VelbelorStaticProductInfo : IStaticProductInfo
    {
        #region Variables

        private readonly string _primaryCanonicalName;
        private readonly string _trackingAppName;
        private readonly string _partnerApiCarrierID;

        #endregion

        #region IStaticProductInfo members

        public string PrimaryCanonicalName => _primaryCanonicalName;

        public string TrackingAppName => _trackingAppName;

        public string PartnerApiCarrierID => _partnerApiCarrierID;

        #region Constructors

        /// <summary>
        /// Takes no arguments, so the root components can create it directly with new.
        /// </summary>
        public VelbelorStaticProductInfo()
        {
            _primaryCanonicalName = "Velbelor";
            _trackingAppName = "VelbelorDesktop";
            _partnerApiCarrierID = "Velbelor_VPN";
        }

        #endregion

        #endregion
    }
}
