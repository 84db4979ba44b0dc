/*
 * Adds an internal entry point for discovered bandwidth configuration to the public provider
 * contract.
 */
namespace Foundation.Vpn.BandwidthLimit
{
    using Common;
    using Foundation.Common.Rpc.Subscription;

    /// <inheritdoc />
    internal interface IBandwidthInfoConfigurationProviderInternal :
        IBandwidthInfoConfigurationProvider
    {
        /// <summary>
        /// Implementers receive a discovered config here; the contract itself sets no null or
        /// call-order rule.
        /// </summary>
        void OnBandwidthInfoConfigDiscovered(BandwidthInfoConfig config);
    }
}
