/*
 * Exposes the NetFilter SDK flag, where a non-null quirk value under UseNetFilterSdk takes
 * precedence over the locally stored value; the setter updates only the local value and raises
 * UseNetFilterSdkChanged when it actually changes.
 */
using Foundation.Common;
using Foundation.Common.Debugging;
using Foundation.Vpn.Common;

namespace Foundation.Vpn
{
    internal sealed class VpnPlatformOptionsProvider : IVpnPlatformOptionsProvider
    {
        private static readonly QuirkContainer LocalState = Quirks.Instance["VpnPlatformOptionsProvider"];

        private bool _useNetFilterSdk;

        public event ValueEventHandler<bool> UseNetFilterSdkChanged;

        public bool UseNetFilterSdk
        {
            get => (bool)(LocalState.Get<Bool>(VpnPlatformOptionsProviderQuirks.UseNetFilterSdk).Value
                   ?? (Bool)_useNetFilterSdk);
            set
            {
                // The event reports the local value, which the getter ignores while the quirk is
                // set.
                if (_useNetFilterSdk == value)
                    return;
                _useNetFilterSdk = value;
                UseNetFilterSdkChanged?.Invoke(this, new ValueEventArgs<bool>(value));
            }
        }
    }
}
