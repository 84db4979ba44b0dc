/*
 * Holds a read-only snapshot of one wireless interface and its current connection, copied from
 * native interface and connection-attribute structures. The internal constructor takes both
 * structures by readonly reference. From the interface it keeps the GUID, description and
 * connected state; from the attributes it keeps the profile name and reduces the security
 * attributes to one secure flag through GetIsSecure.
 */
using System;
using System.Globalization;

using NLog;

using static Foundation.Common.Interop.UnsafeNativeMethods;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// Subset of data contained in <see cref="WLAN_CONNECTION_ATTRIBUTES"/>
    /// </summary>
    public readonly struct WlanConnectionInfo
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly Guid _id;
        private readonly string _description;
        private readonly bool _isConnected;
        private readonly string _profileName;
        private readonly bool _isSecure;

        /// <summary>
        /// Only code in the same assembly can build instances. A default value of this struct has
        /// an empty GUID, null description and profile name, and both flags false.
        /// </summary>
        internal WlanConnectionInfo(in WLAN_INTERFACE_INFO interfaceInfo, in WLAN_CONNECTION_ATTRIBUTES connectionAttributes)
        {
            _id = interfaceInfo.InterfaceGuid;
            _description = interfaceInfo.InterfaceDescription;

            // Any other interface state yields false.
            _isConnected = interfaceInfo.IsState == WLAN_INTERFACE_STATE.wlan_interface_state_connected;

            _profileName = connectionAttributes.ProfileName;
            _isSecure = GetIsSecure(connectionAttributes.WlanSecurityAttributes);
        }

        /// <summary>
        /// The unique ID for this connection
        /// </summary>
        public Guid Id => _id;

        /// <summary>
        /// Description of the connection
        /// </summary>
        public string Description => _description;

        /// <summary>
        /// Is this connection active
        /// </summary>
        public bool IsConnected => _isConnected;

        /// <summary>
        /// The associated profile name
        /// </summary>
        public string ProfileName => _profileName;

        /// <summary>
        /// Is this connection deemed secure by the local machine's standards
        /// </summary>
        public bool IsSecure => _isSecure;

        /// <summary>
        /// Counts a connection as secure only when authentication is RSNA or RSNA-PSK and the
        /// cipher is CCMP, so RSNA-PSK with any other cipher gives false. The decision is written
        /// to the trace log with both algorithms.
        /// </summary>
        private static bool GetIsSecure(WLAN_SECURITY_ATTRIBUTES securityAttributes)
        {
            var authAlgorithm = securityAttributes.Dot11AuthAlgorithm;
            var encAlgorithm = securityAttributes.Dot11CipherAlgorithm;

            var isSecureAuth = authAlgorithm == DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA || authAlgorithm == DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK;
            var isSecureEncryption = encAlgorithm == DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP;
            var isSecure = isSecureAuth && isSecureEncryption;

            Logger.Trace(CultureInfo.InvariantCulture, "{0} - Auth: {1}, Cipher: {2}, Secure: {3}", nameof(GetIsSecure), authAlgorithm, encAlgorithm, isSecure ? "TRUE" : "FALSE");
            return isSecure;
        }
    }
}
