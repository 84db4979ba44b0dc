using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Threading;
using Foundation.Networking;
using Foundation.Vpn;
using Foundation.Vpn.Auto;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Disconnect;
using Foundation.Vpn.Auto.Reconnect;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Vpn.Common;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public class AutoConnectTests
	{

		private sealed class StateInfo : IVpnStateInfo
		{
			public event ValueEventHandler<VpnState> StateChanged;

			public VpnState State { get; set; }
		}

		private sealed class PrimaryInterface : IPrimaryNetworkInterfaceProvider
		{
			public event EventHandler<PrimaryNetworkInterfaceChangedEventArgs> PrimaryIPv4HardwareNetworkInterfaceChanged;

			public NetworkInterfaceIndex PrimaryIPv4HardwareNetworkInterface => (NetworkInterfaceIndex)7;
		}

		private sealed class Connectivity : INetworkConnectivityProvider
		{
			public bool IsConnected { get; set; }

			public bool IsConnectedToInternet => IsConnected;

			public Task<bool> WaitForInternetConnection(TimeSpan timeout) => Task.FromResult(IsConnected);
		}

		private sealed class Trigger : IVpnAutoConnectDisconnectTrigger
		{
			public event EventHandler<TriggerConnectDisconnectEventArgs> TriggerAutoConnectDisconnect;

			public void Initialize() { }

			public void Cleanup() { }

			public void Fire(VpnAutoConnectDisconnectTriggerSource source) => TriggerAutoConnectDisconnect?.Invoke(this, new TriggerConnectDisconnectEventArgs(source));
		}

		private sealed class Executor : IVpnAutoConnectDisconnectExecutor
		{
			public readonly TaskCompletionSource<(string Action, Reason Reason)> Done = new TaskCompletionSource<(string, Reason)>();

			public Task ExecuteConnectAsync(Reason reason, CancellationToken cancellationToken) => Record("connect", reason);

			public Task ExecuteReconnectAsync(Reason reason, CancellationToken cancellationToken) => Record("reconnect", reason);

			public Task ExecuteDisconnectAsync(Reason reason, CancellationToken cancellationToken) => Record("disconnect", reason);

			private Task Record(string action, Reason reason)
			{
				Done.TrySetResult((action, reason));
				return Task.CompletedTask;
			}
		}

		/// <summary>
		/// The service with the conditions the VPN component registers, auto-connect on for safe
		/// hotspots only.
		/// </summary>
		private static (VpnAutoConnectDisconnectService Service, Trigger Trigger, Executor Executor) CreateService(StateInfo state, bool autoSettingsEnabled, bool handleUnexpectedBrake)
		{
			var catalog = new TestValueCatalog();
			catalog.Values["VpnSettingsEnabled"] = Valuable.Create(autoSettingsEnabled ? Bool.True : Bool.False);
			catalog.Values["HandleUnexpectedBrake"] = Valuable.Create(handleUnexpectedBrake ? Bool.True : Bool.False);
			var properties = new AutoConnectPropertiesProvider { IsEnabled = true, TurnOnForSafeHotspots = true };
			var trigger = new Trigger();
			var executor = new Executor();
			var service = new VpnAutoConnectDisconnectService(
				new IVpnAutoConnectDisconnectTrigger[] { trigger },
				new IVpnAutoConnectCondition[] { new NetworkInterfaceChangedCondition(properties), new VpnIsDisconnectedCondition(state) },
				new IVpnAutoReconnectCondition[] { new AutomaticReconnectCondition(catalog, state), new ResumeFromSleepReconnectCondition(new Connectivity()) },
				new IVpnAutoDisconnectCondition[] { new AutomaticDisconnectCondition(catalog, state, new PrimaryInterface()) },
				executor,
				new TaskQueue());
			service.Initialize();
			return (service, trigger, executor);
		}

		private static async Task<(string Action, Reason Reason)> FireAsync(Trigger trigger, Executor executor, VpnAutoConnectDisconnectTriggerSource source)
		{
			trigger.Fire(source);
			var finished = await Task.WhenAny(executor.Done.Task, Task.Delay(TimeSpan.FromSeconds(2)));
			return finished == executor.Done.Task ? executor.Done.Task.Result : (null, null);
		}

		[Fact]
		public async Task JoiningASafeHotspotConnectsTheDisconnectedTunnel()
		{
			var (service, trigger, executor) = CreateService(new StateInfo { State = VpnState.Disconnected }, autoSettingsEnabled: true, handleUnexpectedBrake: false);

			var (action, reason) = await FireAsync(trigger, executor, VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected);

			Assert.Equal("connect", action);
			Assert.Equal("Safe hotspots", reason.Detail);
			service.Dispose();
		}

		[Fact]
		public async Task NetworkChangeWithAutomaticSettingsOffDisconnectsBeforeAnyConnect()
		{
			var (service, trigger, executor) = CreateService(new StateInfo { State = VpnState.Connected }, autoSettingsEnabled: false, handleUnexpectedBrake: true);

			var (action, reason) = await FireAsync(trigger, executor, VpnAutoConnectDisconnectTriggerSource.SafeWifiConnected);

			Assert.Equal("disconnect", action);
			Assert.Equal(VpnConnectionReason.Network, reason);
			service.Dispose();
		}

		[Fact]
		public async Task UnexpectedDropReconnectsOnlyWhenDropHandlingIsOn()
		{
			var (on, onTrigger, onExecutor) = CreateService(new StateInfo { State = VpnState.Disconnected }, autoSettingsEnabled: true, handleUnexpectedBrake: true);
			var (off, offTrigger, offExecutor) = CreateService(new StateInfo { State = VpnState.Disconnected }, autoSettingsEnabled: true, handleUnexpectedBrake: false);

			var (action, reason) = await FireAsync(onTrigger, onExecutor, VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect);
			var (none, _) = await FireAsync(offTrigger, offExecutor, VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect);

			Assert.Equal("reconnect", action);
			Assert.Equal(VpnConnectionReason.Error, reason);
			Assert.Null(none);
			on.Dispose();
			off.Dispose();
		}

		[Theory]
		[InlineData(VpnAutoConnectDisconnectTriggerSource.ResumeFromSleep, false, false)]
		[InlineData(VpnAutoConnectDisconnectTriggerSource.ResumeFromSleep, true, true)]
		[InlineData(VpnAutoConnectDisconnectTriggerSource.UnexpectedDisconnect, false, true)]
		public void AfterResumeReconnectWaitsForTheNetwork(VpnAutoConnectDisconnectTriggerSource source, bool networkConnected, bool allowed)
		{
			var condition = new ResumeFromSleepReconnectCondition(new Connectivity { IsConnected = networkConnected });

			var result = condition.CanReconnect(source);

			Assert.Equal(allowed, result.Result);
			Assert.False(result.IsInnermost);
		}
	}
}
