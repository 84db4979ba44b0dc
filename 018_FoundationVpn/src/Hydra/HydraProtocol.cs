/*
 * Implements the "hydra" VPN protocol in two steps: CreateConnectionAttemptAsync builds the helper
 * configuration and picks the network adapters, and ConnectAsync uses that result to run the
 * connection. ConnectAsync starts a MelraDor host through the launcher, configures its tun device,
 * waits for the host to report Connected or an error, and wraps the host in a HydraConnection.
 * ConnectAsync only accepts attempt info created by CreateConnectionAttemptAsync, because it casts
 * it back to HydraConnectionAttemptInfo. If setup fails after the host is up, the connection log
 * is filled, the host is stopped and disposed, and firewall rules are released. Helper-process
 * failures become InternalVpnException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Interop;
using Foundation.Common.Networking;
using Foundation.Common.Threading;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using Foundation.Vpn.Hydra.Configuration;
using Foundation.Vpn.Identity;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Reporting;
using NLog;
using ILogger = NLog.ILogger;

namespace Foundation.Vpn.Hydra
{
	internal sealed class HydraProtocol : IVpnProtocol
	{
		public const String ProtocolName = "hydra";

		private static readonly ILogger s_logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// These two service names filter adapter enumeration in EnumerateContext and are also
		/// passed to InitNetworkDevice, so the adapters an attempt uses and the device setup come
		/// from the same set.
		/// </summary>
		private static readonly IImmutableSet<String> s_serviceNames = ImmutableHashSet.Create(
			NetworkAdapterServiceName.Vpn,
			NetworkAdapterServiceName.WireGuardVpn
		);

		private readonly IAuthorizationStringBuilderFactory m_authorizationStringBuilderFactory;
		private readonly IHydraConfigurationFactory m_configurationFactory;
		private readonly IHydraConsumeFirewallRules m_firewallRules;
		private readonly IHydraLauncher m_hydraLauncher;
		private readonly IVpnPlatformOptionsProvider m_platformOptionsProvider;
		private readonly ISocketFactoryRegistrar m_socketFactoryRegistrar;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HydraProtocol(
			IHydraConfigurationFactory configurationFactory,
			IAuthorizationStringBuilderFactory authorizationStringBuilderFactory,
			IHydraLauncher hydraLauncher,
			IVpnPlatformOptionsProvider platformOptionsProvider,
			IHydraConsumeFirewallRules firewallRules,
			ISocketFactoryRegistrar socketFactoryRegistrar
		)
		{
			Check.NotNull(configurationFactory, nameof(configurationFactory));
			Check.NotNull(authorizationStringBuilderFactory, nameof(authorizationStringBuilderFactory));
			Check.NotNull(hydraLauncher, nameof(hydraLauncher));
			Check.NotNull(platformOptionsProvider, nameof(platformOptionsProvider));
			Check.NotNull(firewallRules, nameof(firewallRules));
			Check.NotNull(socketFactoryRegistrar, nameof(socketFactoryRegistrar));

			m_configurationFactory = configurationFactory;
			m_authorizationStringBuilderFactory = authorizationStringBuilderFactory;
			m_hydraLauncher = hydraLauncher;
			m_platformOptionsProvider = platformOptionsProvider;
			m_firewallRules = firewallRules;
			m_socketFactoryRegistrar = socketFactoryRegistrar;
		}

		#region IVpnProtocol Members

		public String Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ProtocolName; }
		}

		public String ConnectionProtocolName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ProtocolName; }
		}

		/// <summary>
		/// The engine comes with the product, so the protocol is always available.
		/// </summary>
		public Task<Boolean> IsAvailable()
		{
			return Task.FromResult(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(
			Guid attemptID,
			VpnOptions options,
			Reason reason
		)
		{
			Check.NotNull(options, nameof(options));
			Check.NotNull(reason, nameof(reason));

			// One properties instance goes to the authorization string builder and is also stored
			// in the attempt info.
			VpnConnectionProperties properties = new VpnConnectionProperties
			{
				ConnectionAttemptId = attemptID,
				ConnectionAttemptTime = DateTimeOffset.UtcNow,
				Reason = reason
			};

			// CancellationToken.None is passed, so the caller cannot cancel configuration
			// creation.
			HydraConfiguration configuration = await CreateConfigurationAsync(options, properties, CancellationToken.None).ConfigureAwait(false);
			IReadOnlyCollection<NetworkAdapter> adaptersToUse = await GetSupportedNetworkAdaptersAsync().ConfigureAwait(false);

			IVpnConnectionAttemptInfo connectionAttemptInfo = new HydraConnectionAttemptInfo(
				configuration,
				options,
				properties,
				adaptersToUse
			);
			return connectionAttemptInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<IReadOnlyCollection<NetworkAdapter>> GetSupportedNetworkAdaptersAsync()
		{
			try
			{
				// ToImmutableArray takes a snapshot of the filtered enumeration, so later changes
				// to the adapters do not affect the returned list.
				IReadOnlyCollection<NetworkAdapter> adapters = (await NetworkAdapterManager.EnumerateNetworkAdapters(EnumerateContext).ConfigureAwait(false)).ToImmutableArray();
				return adapters;
			}
			catch (NetworkAdapterException e)
			{
				s_logger.Warn(e, "Unable to enumerate network adapters");
				// If enumeration fails, the attempt gets an empty adapter list instead of failing,
				// and ConnectAsync then enables no adapters.
				return new NetworkAdapter[0];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<IVpnConnection> ConnectAsync(
			IVpnConnectionAttemptInfo connectionAttemptInfo,
			IVpnConnectionLogConsumer connectionLogConsumer,
			IVpnOperationDurationTracker durationMeter,
			CancellationToken cancellationToken
		)
		{
			Check.NotNull(connectionAttemptInfo, nameof(connectionAttemptInfo));
			Check.NotNull(connectionLogConsumer, nameof(connectionLogConsumer));

			// Every selected adapter is enabled before the configuration is validated and before
			// cancellation is checked.
			foreach (NetworkAdapter adapter in connectionAttemptInfo.NetworkAdapters)
				await NetworkAdapterManager.EnsureNetworkAdapterEnabled(adapter).ConfigureAwait(false);

			// This cast throws InvalidCastException for attempt info that did not come from
			// CreateConnectionAttemptAsync.
			HydraConfiguration configuration = ((HydraConnectionAttemptInfo) connectionAttemptInfo).HydraConfiguration;
			configuration.Validate();

			cancellationToken.ThrowIfCancellationRequested();

			try
			{
				MelraDor host = await MelraDor.Connect(m_hydraLauncher, configuration.RpcTimeout).ConfigureAwait(false);
				// This stays null until the producer is built, so the catch block disposes it only
				// if device initialization succeeded.
				HydraFirewallRuleProducer firewallRuleProducer = null;

				try
				{
					NetworkDeviceInfo deviceInfo = InitializeNetworkDevice(host, connectionAttemptInfo.Options, configuration);
					firewallRuleProducer = new HydraFirewallRuleProducer(host, deviceInfo, m_firewallRules);

					// The host is started inside this call, after its event subscriptions are in
					// place.
					await WaitForConnectedOrErrorAsync(host, cancellationToken).ConfigureAwait(false);

					HydraConnectionLogHelper.FillConnectionLog(host, connectionLogConsumer);

					cancellationToken.ThrowIfCancellationRequested();

					// The socket factory override is registered only once the host is connected.
					// It is released together with the firewall rule producer through the dispose
					// callback given to HydraConnection.
					IDisposable socketFactoryOverride = m_socketFactoryRegistrar.RegisterSocketFactoryOverride(new HydraSocketFactory(host));

					IVpnConnection connection = new HydraConnection(
						host,
						deviceInfo,
						connectionAttemptInfo,
						connectionLogConsumer,
						Disposable.Create(firewallRuleProducer, socketFactoryOverride).Dispose
					);
					return connection;
				}
				catch (Exception exception)
				{
					// The log is filled before the host is stopped, so it reflects the host's
					// state at the moment of failure.
					HydraConnectionLogHelper.FillConnectionLog(host, connectionLogConsumer);

					await host.Stop(0).ConfigureAwait(false);
					firewallRuleProducer?.Dispose();
					host.Dispose();

					// This rethrows the original exception with its stack trace intact. An
					// ExtProcException raised here still reaches the outer catch and is wrapped
					// there.
					ExceptionDispatchInfo.Capture(exception).Throw();
					throw;
				}
			}
			catch (ExtProcException e)
			{
				// Failures of the helper process reach callers as InternalVpnException (a
				// VpnException), with the original exception kept as the inner exception.
				throw new InternalVpnException(e.Message, e);
			}
		}

		#endregion

		/// <summary>
		/// An AuthorizationString supplied in the options wins. Otherwise one is built from the
		/// options and properties. Bypass domains are applied only when the feature is enabled and
		/// the list is non-null.
		/// </summary>
		private async Task<HydraConfiguration> CreateConfigurationAsync(VpnOptions options, VpnConnectionProperties properties, CancellationToken cancellationToken)
		{
			HydraConfiguration configuration = await m_configurationFactory.Create(options.VirtualLocation, cancellationToken).ConfigureAwait(false);

			String authorizationString = options.AuthorizationString ?? GetAuthorizationString(options, properties);
			configuration.AuthorizationString = authorizationString;

			if (options.EnableBypassDomains && options.BypassDomains != null)
				configuration.SetBypassDomains(options.BypassDomains);

			return configuration;
		}

		/// <summary>
		/// The using block disposes the builder after Build has produced the string.
		/// </summary>
		private String GetAuthorizationString(VpnOptions options, VpnConnectionProperties properties)
		{
			using (IAuthorizationStringBuilder builder = m_authorizationStringBuilderFactory.Create(options, properties))
			{
				builder.Protocol(Identity.Protocol.Hydra);
				builder.ServerEndPoint(new IPEndPoint(0, 443));
				builder.ServerDomain(String.Empty);
				return builder.Build();
			}
		}

		/// <summary>
		/// Filter for adapter enumeration: only adapters whose ServiceName is in s_serviceNames are
		/// kept.
		/// </summary>
		private static Boolean EnumerateContext(NetworkAdapter adapter)
		{
			return s_serviceNames.Contains(adapter.ServiceName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task WaitForConnectedOrErrorAsync(MelraDor host, CancellationToken cancellationToken)
		{
			// The inner source lets this method cancel the event waits itself. The merged token
			// fires on either that source or the caller's token.
			using (CancellationTokenSource linkedCancellationTokenSource = new CancellationTokenSource())
			using (CancellationTokenSource mergedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, linkedCancellationTokenSource.Token))
			{
				try
				{
					CancellationToken token = mergedCancellationTokenSource.Token;
					// Both waits subscribe before host.Start, so a state change or error raised
					// right after starting is not missed.
					var connectedTask = TaskServices.WaitForEventAsync<ValueEventArgs<OperationalState>>(
						h => host.StateChanged += h,
						h => host.StateChanged -= h,
						args => OperationalState.Connected == args.Value,
						token
					);
					var errorTask = TaskServices.WaitForEventAsync<ValueEventArgs<OperationalError>>(
						h => host.ErrorOccurred += h,
						h => host.ErrorOccurred -= h,
						token
					);
					// Cancellation is checked on both sides of Start, so a cancelled caller never
					// starts the host, or fails right after starting it.
					token.ThrowIfCancellationRequested();
					host.Start();
					token.ThrowIfCancellationRequested();

					// Whichever wait completes first decides the result. If the error event fires
					// first, a VpnException is thrown whose message is the numeric error code; an
					// error value of 5 gives the message "5".
					var completedTask = await Task.WhenAny(connectedTask, errorTask).ConfigureAwait(false);
					if (completedTask == errorTask)
					{
						var error = (int) (await errorTask.ConfigureAwait(false)).Value;
						throw new VpnException(error.ToString(CultureInfo.InvariantCulture));
					}
					// Awaiting the connected task brings up any cancellation or exception it ended
					// with.
					await completedTask.ConfigureAwait(false);
				}
				catch
				{
					// On any failure, the inner source is cancelled so the wait that is still
					// pending is cancelled too, and then the exception is rethrown.
					linkedCancellationTokenSource.Cancel();
					throw;
				}
			}
		}

		#region Networking

		/// <summary>
		/// Fixed setup order: storage path, then configuration, then policy flags, then interface,
		/// DNS and DHCP settings, and device initialization last. The trace log uses
		/// configuration.ToString(true), while the host receives ToString(false).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private NetworkDeviceInfo InitializeNetworkDevice(MelraDor host, VpnOptions options, HydraConfiguration configuration)
		{
			host.AssignIsolatedStoragePath(m_hydraLauncher.GetIsolatedStoragePath());

			if (s_logger.IsTraceEnabled)
			{
				s_logger.Trace("Configuration:\n" + configuration.ToString(true));
			}
			host.AssignConfiguration(configuration.ToString(false));
			// The IP leak prevention policy is sent to the host only when the platform does not
			// use the NetFilter SDK.
			if (!m_platformOptionsProvider.UseNetFilterSdk)
				host.EnableIPLeakPreventionPolicy(options.EnableIPLeakPrevention);

			host.EnableAuditOutstandingSockets(true);
			host.EnableAuditTraffic(true);

			host.AssignInterfaceConfiguration(options.LocalAddress, options.RemoteAddress, options.NetworkMask);
			host.AssignDnsAddress(options.DnsAddress);
			host.EnableDhcp(options.EnableDhcp);

			// The tun device is created for the adapter service names shared with enumeration, and
			// the returned device info goes to the firewall producer and the connection.
			return host.InitNetworkDevice(NetworkDevice.Tun, s_serviceNames.ToArray());
		}

		#endregion
	}
}
