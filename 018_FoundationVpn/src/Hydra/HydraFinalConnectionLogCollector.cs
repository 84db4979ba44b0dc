/*
 * Collects connection log data from the host in the background, starting as soon as the object is
 * built: it fills the consumer once right away, again after 5 seconds, and again 30 seconds after
 * that, then marks the consumer complete. Disposing asynchronously cancels any pending wait and
 * waits for the task to end before releasing the cancellation source.
 */
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using JetBrains.Annotations;
using NLog;
using Foundation.Annotations;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Hydra
{
    internal sealed class HydraFinalConnectionLogCollector : IAsyncDisposable, IDisposable
    {
        private static readonly TimeSpan InitialPreConnectPeriod = TimeSpan.FromSeconds(5);

        private static readonly TimeSpan RepeatedFillPeriod = TimeSpan.FromSeconds(30);

        private readonly Task _task;
        private readonly CancellationTokenSource _cts;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HydraFinalConnectionLogCollector([NotNull] MelraDor host, [NotNull] IVpnConnectionLogConsumer connectionLogConsumer)
        {
            Check.NotNull(host, nameof(host));
            Check.NotNull(connectionLogConsumer, nameof(connectionLogConsumer));

            _cts = new CancellationTokenSource();
            // The task reads its token from _cts, so _cts must be assigned on the line above
            // before the task starts.
            _task = Task.Run(() => DoLogCollection(host, connectionLogConsumer, _cts.Token));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task DoLogCollection([NotNull] MelraDor host, [NotNull] IVpnConnectionLogConsumer connectionLogConsumer, CancellationToken token)
        {
            // An ExtProcException or VpnException from any fill ends collection here, without
            // calling Complete.
            try
            {
                HydraConnectionLogHelper.FillConnectionLog(host, connectionLogConsumer); // call it once, just to be sure

                // A cancel during either delay lands in this inner catch, so Complete still runs
                // with what was already filled; for example, cancelling at 10 seconds skips only
                // the third fill.
                try
                {
                    // during connecting ...
                    await Task.Delay(InitialPreConnectPeriod, token).ConfigureAwait(false);
                    HydraConnectionLogHelper.FillConnectionLog(host, connectionLogConsumer);

                    // and after it ...
                    await Task.Delay(RepeatedFillPeriod, token).ConfigureAwait(false);
                    HydraConnectionLogHelper.FillConnectionLog(host, connectionLogConsumer);
                }
                catch (OperationCanceledException)
                {
                }

                connectionLogConsumer.Complete();
            }
            catch (OperationCanceledException)
            {
            }
            catch (ExtProcException)
            {
            }
            catch (VpnException)
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async ValueTask DisposeAsync()
        {
            _cts.Cancel();
            // Waiting after Cancel lets the task leave its delay and finish before the source is
            // disposed below.
            await _task.ConfigureAwait(false);
            Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            _cts.Dispose();
        }
    }
}
