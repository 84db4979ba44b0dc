using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn;
using Foundation.Vpn.Commands;
using Foundation.Vpn.Common;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Management;
using Velbelor.Windows.Services.Connection;
using Xunit;

namespace Velbelor.Tests.ClientServices
{
	// Connect and disconnect through the client's ConnectionService: the outcome of an attempt and the state it reports.
	public class ConnectionTests
	{
		[Fact]
		public async Task AnAttemptTellsItsOutcomeAndTheStateFollowsTheVpn()
		{
			var vpn = new Vpn();
			var wasConnected = Valuable.Create(Bool.False);
			var aggregator = new ValueProviderAggregator(wasConnected, Valuable.Create("DE"), Valuable.Create(new SubscriptionStatus()), Valuable.Create(new SubscriptionConfiguration()), Valuable.Create(Bool.True), Valuable.Create(Bool.False));
			var states = new List<ConnectionState>();
			using (var service = new ConnectionService(vpn, vpn, vpn, aggregator))
			{
				service.StateChanged += (s, e) => states.Add(e.Value);

				Assert.Equal(ConnectionAttemptResult.Success, await service.Start(new VpnLocation("FR"), "user"));
				Assert.Equal(("FR", true), (vpn.Location, (bool)wasConnected.Value));
				foreach (var state in new[] { VpnState.Connecting, VpnState.Connecting, VpnState.Connected })
					vpn.StateChanged(vpn, new ValueEventArgs<VpnState>(state));
				Assert.Equal("Connecting Connected", string.Join(" ", states));

				Assert.True(await service.Stop("user"));
				Assert.False(wasConnected.Value);

				// The failure behind an attempt decides what the user is told.
				vpn.Failure = new HydraException("no engine", new ServiceManagementException("no service"));
				Assert.Equal(ConnectionAttemptResult.ServiceFailure, await service.Start(VpnLocation.Any, "user"));
				vpn.Failure = new InternalVpnException("engine gone", null);
				Assert.Equal(ConnectionAttemptResult.VpnFailure, await service.Start(VpnLocation.Any, "user"));
				vpn.Failure = new VpnAdapterException();
				Assert.Equal(ConnectionAttemptResult.AdapterFailure, await service.Start(VpnLocation.Any, "user"));
				vpn.Failure = new OperationCanceledException();
				Assert.Equal(ConnectionAttemptResult.Canceled, await service.Start(VpnLocation.Any, "user"));
			}
		}

		private sealed class Vpn : IVpnStateInfo, IVpnConnectCommand, IVpnDisconnectCommand
		{
			public string Location;
			public Exception Failure;
			public ValueEventHandler<VpnState> StateChanged;

			event ValueEventHandler<VpnState> IVpnStateInfo.StateChanged { add => StateChanged += value; remove => StateChanged -= value; }
			public VpnState State => VpnState.Disconnected;
			public Task<bool> ConnectAsync(string protocol, Reason reason) => throw new NotSupportedException();
			public Task<bool> ConnectToAsync(string protocol, string locationCode, Reason reason)
			{
				Location = locationCode;
				return Failure != null ? Task.FromException<bool>(Failure) : Task.FromResult(true);
			}
			public Task DisconnectAsync(Reason reason) => Task.CompletedTask;
		}
	}
}
