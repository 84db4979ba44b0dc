/*
 * Gathers connection details for a Hydra VPN session on a background task started in the
 * constructor. Once the host task completes, it stores the version info. It then waits for a
 * connected state, or for cancellation, and samples the connection log immediately, after 5
 * seconds and after a further 30 seconds. The latest sample goes to OnFinalConnectionLogReady.
 * OnConnected separately records the session id and initial log, and DisposeAsync cancels the
 * task, awaits it, then disposes the token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.Common.Threading;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using Foundation.Annotations;

namespace Foundation.Vpn.Hydra
{
	internal sealed class HydraConnectionInfo : VpnConnectionInfo, IAsyncDisposable, IDisposable
	{
		private static readonly TimeSpan ConnectionLogCheckDelay       = TimeSpan.FromSeconds(   5.0);
		private static readonly TimeSpan ConnectionLogCheckFinalDelay  = TimeSpan.FromSeconds(  30.0);

		private readonly Task					extractionTask;
		private readonly CancellationTokenSource	extractionCancellation;

		public override bool            UnifiedSd                                    => true;

		public HydraConnectionInfo( string protocol, VpnOptions options, VpnConnectionProperties properties, IVpnConnection connection, Task<MelraDor> hostPromise )
			: base( protocol, options, properties, connection )
		{
			Check.NotNull( hostPromise,  nameof( hostPromise  ) );

			// The token source must be assigned before Task.Run, because the lambda reads the
			// field and would otherwise find it unset.
			extractionCancellation	= new CancellationTokenSource();
			extractionTask			= Task.Run( () => ExtractConnectionInformationAsync( hostPromise, extractionCancellation.Token ) );
		}

		public async ValueTask DisposeAsync()
		{
			// Cancelling ends whichever wait is running; the extraction method absorbs the
			// cancellation, so the await below returns normally on that path.
			extractionCancellation.Cancel();

			await extractionTask.ConfigureAwait( false );

			Dispose();
		}

		public void Dispose()
		{
			extractionCancellation.Dispose();
		}

		public void OnConnected( MelraDor host )
		{
			Check.NotNull( host, nameof( host ) );

			SessionId				= host.QuerySessionId();
			InitialConnectionLog	= new HydraConnectionLog( host.QueryConnectionInfo() );
		}

		private async Task ExtractConnectionInformationAsync( Task<MelraDor> hostPromise, CancellationToken token )
		{
			// A cancellation, ExtProcException or VpnException raised anywhere inside ends the
			// task quietly, and no final log is reported if it comes before that call.
			try
			{
				var			host		= await hostPromise.ConfigureAwait( false );

				VersionInfo				= host.QueryVersionInfo();

				try
				{
					// Completes on OsConnected or NsStatusUp; when cancelled, execution still goes
					// on to take a log sample.
					await TaskServices.WaitForEventAsync<ValueEventArgs<OperationalState>>
					(
						x => host.StateChanged += x,
						x => host.StateChanged -= x,
						args => args.Value == OperationalState.OsConnected || args.Value == OperationalState.NsStatusUp,
						token
					)
					.ConfigureAwait( false );
				}
				catch ( OperationCanceledException ) {}


				var			connectionLog	= new HydraConnectionLog( host.QueryConnectionInfo() );

				// Each sample replaces the previous one, so a cancellation keeps the last finished
				// sample: cancelling 10 seconds into the delays keeps the 5-second sample.
				try
				{
					await Task.Delay( ConnectionLogCheckDelay,	token ).ConfigureAwait( false );
					connectionLog	= new HydraConnectionLog( host.QueryConnectionInfo() );

					await Task.Delay( ConnectionLogCheckFinalDelay,	token ).ConfigureAwait( false );
					connectionLog	= new HydraConnectionLog( host.QueryConnectionInfo() );
				}
				catch ( OperationCanceledException ) {}

					OnFinalConnectionLogReady( connectionLog );

			}
			catch ( OperationCanceledException ) {}
			catch ( ExtProcException ) {}
			catch ( VpnException ) {}
		}
	}
}
