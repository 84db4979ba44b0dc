/*
 * Implements the WCF management service as one shared instance whose calls may run concurrently.
 * The service behaviour sets Single instance mode and Multiple concurrency, so shared fields can
 * be touched by several calls at once. In the code here, bandwidth, cooldown, traffic and progress
 * events are forwarded to _eventsBroadcaster, which pushes them to connected callback clients.
 * Tracking calls go either to _eventTracker or to the global properties builder, and installer
 * events are read back and replayed through the same tracker. Exception handling sends unhandled
 * errors to the meta tracker and removes callback targets whose channel has died.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

using FrameworkAggregateData = Foundation.Vpn.Sdk.AggregateData;
using FrameworkConnectionStatus = Foundation.Vpn.Common.ConnectionStatus;
using FrameworkReviewRequestResult = Calnoren.Common.Support.Review.ReviewRequestResult;

using LocalConnectionStatus = Foundation.Common.Rpc.ConnectionStatus;

using NLog;

using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Networking;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using Foundation.Common.Threading.Extensions;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Premium;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.Common.Initialization;
using Foundation.Vpn.Cooldown;
using Foundation.Vpn.Exceptions;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Protocols;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.Services;

using Calnoren.Common.Domain;
using Calnoren.Common.Rpc;
using Calnoren.Common.Rpc.Imc;
using Calnoren.Common.Smart;
using Calnoren.Common.Support.Review;
using Calnoren.Common.Support.Zendesk;
using Calnoren.Common.Wcf;
using Calnoren.Service.Analysis;
using Calnoren.Service.Application.Telemetry;
using Calnoren.Service.Backend;
using Calnoren.Service.Backend.Authentication;
using Calnoren.Service.Backend.Bandwidth;
using Calnoren.Service.Backend.GlobalConfigurationData;
using Calnoren.Service.Backend.Network;
using Calnoren.Service.Backend.Purchase;
using Calnoren.Service.Backend.Redemption;
using Calnoren.Service.Backend.Settings;
using Calnoren.Service.Backend.Tracking;
using Calnoren.Service.Common;
using Calnoren.Service.Configuration;
using Calnoren.Service.GeoLocation;
using Calnoren.Service.Management;
using Calnoren.Service.Networking;
using Calnoren.Service.Networking.PortForwarding;
using Calnoren.Service.Scheduling;
using Calnoren.Service.Services;
using Calnoren.Service.Upsell;
using Calnoren.Service.Utilities;
using Calnoren.Service.Update;

namespace Calnoren.Service.Application
{
	[ErrorHandlerBehavior]
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
	{
		#region Static data

		/// <summary>
		/// Runs once, before the first use of the type. It creates the class logger and registers
		/// DataContract-based codecs for the general and network settings types with BitCodec.
		/// </summary>
		static ManagementChannelImpl()
		{
			Logger = LogManager.GetCurrentClassLogger();

			BitCodec.RegisterCodec(DataContractCodec.Create<GeneralSettingsData>());
			BitCodec.RegisterCodec(DataContractCodec.Create<NetworkSettingsData>());
		}

		private static readonly ILogger Logger;
		private static readonly TimeSpan NetworkAvailabilityTimeout = TimeSpan.FromSeconds(10);

		#endregion

		#region Constructors

		/// <summary>
		/// Asks the provider again on every call; nothing is cached here.
		/// </summary>
		public BandwidthInfoConfig GetBandwidthInfoSettings() => _bandwidthSettingsProvider.QueryBandwidthInfoConfig();

		#endregion

		#region Data



		/// <summary>
		/// Fans events out to client callback targets. HandleDispatchException removes a target
		/// once its channel has terminated or been aborted.
		/// </summary>
		private readonly ManagementEventAsyncBroadcaster _eventsBroadcaster;
		private readonly IBandwidthInfoConfigurationProvider _bandwidthSettingsProvider;

		private readonly GlobalPropertiesEventBuilder _globalPropertiesEventBuilder;

		private readonly IEventTracker _eventTracker;

		private readonly IMetaEventTracker _metaEventTracker;

		private readonly IDictionary<string, Type> _typeCache;
		private readonly RegistryDataContainer _rootRegistryDataContainer;
		private readonly RegistryDataContainer _registryDataContainer;

		private readonly Valuable<GeneralSettingsData> _generalSettings;

		private readonly Valuable<NetworkSettingsData> _networkSettings;

		private readonly IConfigurationManager _configurationManager;

		private readonly UserSettingsManager _userSettingsManager;

		private readonly IReviewService _reviewService;

		private readonly IHelpService _helpService;

		private readonly ITicketService _ticketService;

		private readonly IServiceDiscoverer _serviceDiscoverer;

		private readonly Valuable<string> _virtualLocation;

		private string _preselectedVirtualLocation;

		private readonly IServiceRegistry _serviceRegistry;

		private readonly IServiceStateAggregatorInternal _serviceStateAggregator;

		private readonly PurchaseFacade _purchaseFacade;
		private readonly BandwidthFacade _bandwidthFacade;

		private readonly IUpsellRequestsManager _upsellRequestsManager;

		private readonly ILoggerConfiguration _loggerConfiguration;

		private readonly Valuable<Bool> _gdprPolicyAcceptedHolder;

		private readonly Valuable<string> _languageCodeIso2;

		private readonly Valuable<SubscriptionConfiguration> _configProvider;

		private readonly Valuable<SubscriptionStatus> _subscriptionProvider;

		private readonly IValueProvider<string> _timeZone;

		private readonly IProductInstance _productInstance;

		private readonly IIPAddressService _networkInformationService;

		private readonly IAppConfigService _appConfigService;

		private readonly IVpnSessionStatistic _vpnSessionStatistic;

		private readonly INetworkChangePropertiesProvider _networkChangePropertiesProvider;

		private readonly IConnectionReportPropertiesProvider _connectionReportPropertiesProvider;

		private readonly INetworkDiscoveryManager _networkDiscoveryManager;

		private readonly IUserStatus _userStatus;

		private readonly AsyncLock _servicePowerEventsLock = new AsyncLock();

		private readonly AsyncLock _uiConnectedLock = new AsyncLock();

		private readonly BackendFactory _backendFactory;



		private bool _wasConnectedBeforeSuspend;



		private long _disposeCounter;

		#endregion

		#region Methods

		/// <summary>
		/// Takes the callback channel of the client making this call, so the 24-hour bandwidth
		/// result goes only to that caller and is not broadcast. This only works inside a WCF
		/// operation, because OperationContext.Current is null outside one.
		/// </summary>
		public void QueryBandwidthFor24Hours()
		{
			var eventsTarget = OperationContext.Current.GetCallbackChannel<IManagementEvents>();
			_bandwidthFacade.QueryBandwidthFor24Hours(eventsTarget);
		}


		/// <summary>
		/// This and the following handlers pass the event value unchanged to the matching
		/// broadcaster method. They add no filtering or conversion.
		/// </summary>
		private void HandleBandwidthEvent(object sender, ValueEventArgs<UpsellMetadata> args)
		{
			_eventsBroadcaster.OnBandwidthEvent(args.Value);
		}

		private void HandleCooldownChanged(object sender, ValueEventArgs<BandwidthCooldown> args)
		{
			_eventsBroadcaster.OnCooldownChanged(args.Value);
		}

		private void HandleBackendTrafficChanged(object sender, ValueEventArgs<Bandwidth> args)
		{
			_eventsBroadcaster.OnBackendTrafficChanged(args.Value);
		}

		private void HandleBandwidthChanged(object sender, ValueEventArgs<Bandwidth> args)
		{
			_eventsBroadcaster.OnBandwidthChanged(args.Value);
		}

		private void HandleProgressChanged(object sender, ValueEventArgs<double> args)
		{
			_eventsBroadcaster.OnProgressChanged(args.Value);
		}

		private void HandleTrafficChanged(object sender, ValueEventArgs<long> args)
		{
			_eventsBroadcaster.OnTrafficChanged(args.Value);
		}

		/// <summary>
		/// Turns the event body string into a property dictionary through GetProperties, then sends
		/// it through the private overload's routing.
		/// </summary>
		public void TrackEvent(string eventName, string eventBody)
		{
			var properties = eventBody.GetProperties();
			TrackEvent(eventName, properties);
		}

		private void TrackEvent(string eventName, IDictionary<string, object> properties)
		{
			// The match is ordinal, so it is exact and case-sensitive against "ConnectionAttempt".
			// That name is not sent to _eventTracker. Its properties go to the global properties
			// builder, and the method returns.
			if (string.Equals(eventName, nameof(Events.UI.ConnectionAttempt), StringComparison.Ordinal))
			{
				_globalPropertiesEventBuilder.AddGlobalProperties(properties);
				return;
			}

			_eventTracker.Track(eventName, properties);
		}

		/// <summary>
		/// Expects a JSON object with a string "eventName" and an optional "properties" entry. For
		/// example, {"eventName":"A"} is tracked by name only. A missing or empty eventName logs a
		/// warning and tracks nothing.
		/// </summary>
		private void TrackInstallerEvent(string jsonString)
		{
			var eventData = ObjectFormatter.FromJson<Dictionary<string, object>>(jsonString);
			if (!eventData.TryGetValue("eventName", out object eventNameObject))
			{
				Logger.Warn("Cannot track event \"eventName\" is not defined. Data: [{0}]", jsonString);
				return;
			}
			// The 'as' cast gives null for a non-string value such as a number. IsNullOrEmpty then
			// rejects it in the same way as a missing name.
			var eventName = eventNameObject as string;
			if (string.IsNullOrEmpty(eventName))
			{
				Logger.Warn("Cannot track event \"eventName\" is empty. Data: [{0}]", jsonString);
				return;
			}
			// Properties are passed on only when the parsed value is a Dictionary<string, object>.
			// In any other case the event is still tracked, but by name alone and without its
			// properties.
			if (eventData.TryGetValue("properties", out object properties) && properties is Dictionary<string, object> props)
			{
				_eventTracker.Track(eventName, props);
			}
			else
			{
				_eventTracker.Track(eventName);
			}
			Logger.Trace("Tracked event: {0}", jsonString);
		}

		/// <summary>
		/// Works in two passes: first the structured installer event DTOs, which are serialized to
		/// JSON, then the raw JSON strings. Both passes go through TrackInstallerEvent. Each event
		/// has its own try/catch, so one bad entry is logged and the remaining events are still
		/// tracked.
		/// </summary>
		private async Task TrackInstallerEventsAsync()
		{
			foreach (var eventDto in InstallerEventsMiddleware.GetLoggedEvents())
			{
				try
				{
					var jsonString = eventDto.ToJson();
					TrackInstallerEvent(jsonString);
				}
				catch (Exception ex)
				{
					Logger.Error(ex, "Cannot track installer event: {0}", ObjectFormatter.ToJson(eventDto));
				}
			}
			foreach (var jsonString in InstallerEventsMiddleware.GetLoggedJsonEvents())
			{
				try
				{
					TrackInstallerEvent(jsonString);
				}
				catch (Exception ex)
				{
					Logger.Error(ex, "Cannot track installer json event: {0}", jsonString);
				}
			}
		}



		/// <summary>
		/// ExceptionPolicy.Setup is called before HandleExceptionInfo is added to ExceptionManager.
		/// The broadcaster's DispatchException is wired to HandleDispatchException, so failed
		/// pushes to clients are handled in one place.
		/// </summary>
		private void InitializeExceptionHandling(ManagementEventAsyncBroadcaster eventsBroadcaster)
		{
			ExceptionPolicy.Setup();
			ExceptionManager.AddExceptionHandler(HandleExceptionInfo);

			eventsBroadcaster.DispatchException += HandleDispatchException;
		}
		/// <summary>
		/// A null exception is ignored. ChannelTerminatedException and
		/// CommunicationObjectAbortedException mean the client's callback channel is gone, so its
		/// source target is removed and no further events are sent to it. Any other exception is
		/// only logged, and the target stays registered.
		/// </summary>
		private void HandleDispatchException(object sender, DispatchExceptionEventArgs args)
		{
			var exception = args.Exception;
			switch (exception)
			{
				case null:
					break;
				case ChannelTerminatedException _:
				case CommunicationObjectAbortedException _:
					_eventsBroadcaster.RemoveTarget(args.Source);
					break;
				default:
					Logger.Error(exception, "Cannot dispatch event");
					break;
			}
		}

		/// <summary>
		/// The user-facing message is written into info.Data before CreateAppError is called, so
		/// the app error built from info already includes it.
		/// </summary>
		private void HandleExceptionInfo(ExceptionInfo info)
		{
			info.Data[UserMessageKey] = string.Format("{0}  You may try restarting {1}",
				Errors.GenericIssueMessage,
				Strings.ProductNameUI);
			var appError = info.CreateAppError();

			// If _metaEventTracker is null, the exception is only logged and nothing is tracked.
			if (_metaEventTracker == null)
			{
				Logger.Error("Cannot track exception (_metaEventTracker:null)", info);
				return;
			}
			try
			{
				_metaEventTracker.Track(appError);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Cannot track exception {0}: {1}, aborting...", info.Message, info.StackTrace);
				ExceptionPolicy.ReportException(info);
			}
		}



		#endregion





		private readonly IAuthenticationService _authenticationService;
		private readonly AuthenticationFacade _authenticationFacade;
		private static readonly TimeSpan UiClientConnectTimeout = TimeSpan.FromSeconds(5);
		private readonly IVpnConnectionManager _vpnConnectionManager;
		private readonly Valuable<Bool> _isTrafficDiverted;
		private readonly Valuable<Bool> _wasConnected;
		private readonly AwaitableAsyncExecutionQueue _connectionQueue;
	}
}
