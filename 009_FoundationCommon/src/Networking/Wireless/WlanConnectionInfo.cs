/*
 * Builds a read-only snapshot of a wireless interface from native interface info and connection
 * attributes, taking identity, description and connection state directly. It derives IsSecure once
 * during construction by classifying the authentication and cipher algorithms, and traces both the
 * raw attributes and the verdict through a static NLog logger. A default instance created without
 * this constructor has null strings and false flags.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Foundation.Common.Interop;
using Foundation.Log;

using NLog;

namespace Foundation.Common.Networking.Wireless
{
    [SuppressMessage("Common.Performance", "CA1805: Do no initialize unnecessarily", Justification = "Must initialize field to ensure logger is always defined.")]
    public readonly struct WlanConnectionInfo
    {
        /// <summary>
        /// Created once, when the type is first used, and shared by all instances for tracing.
        /// </summary>
        [SuppressMessage("Common.Maintainability", "CS0618:Type or member is obsolete", Justification = "Obsolete items shown are from MS or other libraries")]
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        internal WlanConnectionInfo(in UnsafeNativeMethods.WLAN_INTERFACE_INFO interfaceInfo, in UnsafeNativeMethods.WLAN_CONNECTION_ATTRIBUTES connectionAttributes)
        {
            Id = interfaceInfo.InterfaceGuid;
            Description = interfaceInfo.InterfaceDescription;
            // Only the connected state yields true; every other interface state, including
            // transitional ones, yields false.
            IsConnected = interfaceInfo.IsState == UnsafeNativeMethods.WLAN_INTERFACE_STATE.wlan_interface_state_connected;
            // A missing profile name becomes an empty string so ProfileName is never null after
            // this constructor; Description is stored as given.
            ProfileName = connectionAttributes.ProfileName ?? string.Empty;
            IsSecure = GetIsSecure(connectionAttributes.WlanSecurityAttributes);
        }

        public Guid Id { get; }

        public string Description { get; }

        public bool IsConnected { get; }

        public string ProfileName { get; }

        public bool IsSecure { get; }

        /// <summary>
        /// Returns true only for an RSNA or RSNA-PSK authentication algorithm combined with the
        /// CCMP cipher; the attributes are logged before the decision is made.
        /// </summary>
        private static bool GetIsSecure(UnsafeNativeMethods.WLAN_SECURITY_ATTRIBUTES securityAttributes)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{FormatGuid} security attributes: {SecurityEnabledName} {SecurityEnabled} {OneXEnabledName} {OneXEnabled} {Dot11AuthAlgorithmName} {Dot11AuthAlgorithm} {Dot11CipherAlgorithmName} {Dot11CipherAlgorithm}",
                "Wlan",
                nameof(securityAttributes.SecurityEnabled),
                securityAttributes.SecurityEnabled,
                nameof(securityAttributes.OneXEnabled),
                securityAttributes.OneXEnabled,
                nameof(securityAttributes.Dot11AuthAlgorithm),
                securityAttributes.Dot11AuthAlgorithm,
                nameof(securityAttributes.Dot11CipherAlgorithm),
                securityAttributes.Dot11CipherAlgorithm);

            var authorizationAlgorithm = securityAttributes.Dot11AuthAlgorithm;
            var cipherAlgorithm = securityAttributes.Dot11CipherAlgorithm;

            // Only these two authentication algorithms count; any other algorithm makes the result
            // false whatever the cipher is.
            var aesOrAuto = authorizationAlgorithm == UnsafeNativeMethods.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA || authorizationAlgorithm == UnsafeNativeMethods.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_RSNA_PSK;
            var ccmp = cipherAlgorithm == UnsafeNativeMethods.DOT11_CIPHER_ALGORITHM.DOT11_CIPHER_ALGO_CCMP;
            // Example: RSNA-PSK with CCMP gives true, while RSNA-PSK with any other cipher gives
            // false. SecurityEnabled and OneXEnabled are logged above but play no part in the
            // result.
            var isSecure = aesOrAuto && ccmp;

            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{FormatGuid} security info: authorization ({Authorization}), cipher ({Cipher}) {IsSecure}",
                "Wlan",
                authorizationAlgorithm,
                cipherAlgorithm,
                isSecure ? "SECURE" : "not secure");

            return isSecure;
        }
    }
}
