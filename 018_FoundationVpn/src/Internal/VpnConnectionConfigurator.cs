/*
 * Applies a debugging quirk override to VPN options. If the PreventIPLeaks quirk holds a value, it
 * is logged as a warning and passed to the builder; otherwise the builder is left untouched. The
 * method is asynchronous only by signature and finishes synchronously.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;
using Foundation.Common;
using Foundation.Common.Debugging;
using Foundation.Vpn.Configuration;

namespace Foundation.Vpn.Internal
{
    [UsedImplicitly]
    internal sealed class VpnConnectionConfigurator : IVpnConnectionConfigurator
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Sub-container taken from the global quirk instance by the Quirk.Quirks key, resolved
        /// once when the type initializes.
        /// </summary>
        private static readonly QuirkContainer Quirks = ((QuirkContainer)Foundation.Common.Debugging.Quirks.Instance)[Quirk.Quirks];

        public async ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token)
        {
            var preventIpLeaks = Quirks.Get<Bool>(VpnQuirks.PreventIPLeaks);
            // A null Value means the quirk is not set, so no override is applied.
            if (preventIpLeaks.Value != null)
            {
                Logger.Warn(
                    CultureInfo.InvariantCulture,
                    "{Quirk} quirk detected, setting value to {Value}",
                    Quirk.Quirks + VpnQuirks.PreventIPLeaks,
                    preventIpLeaks.Value);
                
                builder.PreventIPLeaks(preventIpLeaks.Value);
            }

            // Awaiting an already completed task satisfies the async signature without yielding.
            await Task.CompletedTask.ConfigureAwait(false);
        }
    }
}
