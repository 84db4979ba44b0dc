using Foundation.Common;
using Foundation.Common.Debugging;

namespace Foundation.Vpn
{
    internal sealed class VpnPlatformOptionsProvider : IVpnPlatformOptionsProvider
    {
        private static readonly QuirkContainer LocalState = Quirks.Instance["VpnPlatformOptionsProvider"];

        private bool _useNetFilterSdk;

        public bool UseNetFilterSdk
        {
            // A quirk value, when set, overrides the stored setting; the setter only changes the
            // fallback and cannot beat an active override.
            get => (bool)(LocalState.Get<Bool>(VpnPlatformOptionsProviderQuirks.UseNetFilterSdk).Value
                   ?? (Bool)_useNetFilterSdk);
            set => _useNetFilterSdk = value;
        }
    }
}
