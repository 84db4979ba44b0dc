/*
 * Immutable result pairing a provider's health with whether the Security Center service was
 * running; only this assembly can construct it.
 */
using Foundation.Annotations;

namespace Foundation.Common.SecurityCenter
{
    [PublicAPI]
    public sealed record SecurityProviderHealth
    {
        internal SecurityProviderHealth(WscSecurityProviderHealth health, bool wscServiceRunning)
        {
            Health = health;
            WscServiceRunning = wscServiceRunning;
        }

        public WscSecurityProviderHealth Health { get; }
        public bool WscServiceRunning { get; }
    }
}
