/*
 * Implements the settings, configuration, support, virtual-location, event-subscription and status
 * operations of the management channel. Most public operations return nothing directly and instead
 * hand their result to a promise or callback obtained from
 * ManagementEventsExtensions.ReportAsyncOperation. Notification services and the VPN raise events
 * that the private handlers forward to _eventsBroadcaster, which fans them out to the callback
 * channels registered by SubscribeToEvents. GetAdvancedConfiguration fills _typeCache, which
 * UpdateAdvancedConfiguration later reads to turn scope names back into types, so the get must run
 * before an update can target a scoped property.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Contracts;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.NotificationChannel;
using Foundation.NativeCrashReport.Report;
using Foundation.Premium;
using Foundation.Update;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;
using Calnoren.Common;
using Calnoren.Common.Rpc;
using Calnoren.Common.Rpc.Imc;
using Calnoren.Common.Support;
using Calnoren.Common.Support.Review;
using Calnoren.Common.Support.Zendesk;
using Calnoren.Common.Wcf;
using Calnoren.Service.Backend;
using Calnoren.Service.Common;
using Calnoren.Service.Configuration;
using Calnoren.Service.Management;
using Calnoren.Service.Premium;
using NLog;
using ApplicationUpdateStatus = Calnoren.Common.Rpc.ApplicationUpdateStatus;
using ConfigurablePropertyMetadata = Calnoren.Common.Rpc.ConfigurablePropertyMetadata;
using EventName = Calnoren.Common.EventName;

namespace Calnoren.Service.Application
{
    public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IProductInstance CreateProductInstance(IDataContainer dataContainer)
        {
            // The tag is read from the data container, and both the channel provider and the Tag
            // property of the product instance are built from it.
            var productTag = dataContainer.CreateValuable(InternalKeys.ProductTag, InternalKeys.ProductTag);
            var channelProvider = CreateChanelProvider(productTag);
            // The full image name is the path of the running executable's main module, not of the
            // assembly that holds this class.
            var executablePath = Process.GetCurrentProcess().MainModule.FileName;
            // Display name, release and version are all read from this class's assembly, so they
            // follow the service assembly's metadata.
            var targetAssembly = typeof (ManagementChannelImpl).Assembly;
            var result = new ProductInstance()
            {
                FullImageName = executablePath,
                DisplayName = targetAssembly.GetProductName(),
                PrimaryCanonicalName = InternalKeys.ProductName,
                AlternativeCanonicalNames = ImmutableArray.Create(InternalKeys.ProductBrand, InternalKeys.ProductName),
                Brand = InternalKeys.ProductBrand,
                DeviceHash = UserHash.Provider,
                PackageId = InternalKeys.PackageId,
                Tag = productTag,
                Channel = channelProvider,
                Release = targetAssembly.GetProductRelease(),
                Version = targetAssembly.GetProductVersion()
            };
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IValueProvider<string> CreateChanelProvider(IValueProvider<string> clientTagProvider)
        {
            // The default channel is derived from the client tag through Transformations.Channel.
            var defaultChannelProvider = clientTagProvider.Project(Transformations.Channel);
            // The "CHANNEL" quirk is listed ahead of the tag-derived channel in the coalesce, so
            // the tag projection serves as the fallback.
            return ValueProvider.Coalesce
            (
                Quirks.Instance.Get<string>("CHANNEL"),
                defaultChannelProvider
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeNotificationChannel(IServiceRegistry serviceRegistry)
        {
            // Each notification service is looked up from the registry and subscribed to the
            // handler for its own message type; marketing and general notifications are forwarded
            // to the broadcaster, while subscription updates go to the app config service.
            var updateSubscriptionNotificationChannelService = serviceRegistry.GetInstance<INotificationChannelService<UpdateSubscriptionMessage>>();
            var marketingMessageNotificationChannelService = serviceRegistry.GetInstance<INotificationChannelService<MarketingMessage>>();
            var notificationChannelService = serviceRegistry.GetInstance<INotificationChannelService<NotificationMetadata>>();
            updateSubscriptionNotificationChannelService.NotificationReceived += HandleUpdateSubscriptionNotificationReceived;
            marketingMessageNotificationChannelService.NotificationReceived += HandleMarketingNotificationReceived;
            notificationChannelService.NotificationReceived += HandleNotificationReceived;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleNotificationReceived(object sender, ValueEventArgs<NotificationMetadata> args)
        {
            // Forwards only the payload of the event args; the sender is not passed on.
            _eventsBroadcaster.OnNotification(args.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleMarketingNotificationReceived(object sender, ValueEventArgs<MarketingMessage> args)
        {
            _eventsBroadcaster.OnMarketingMessage(args.Value);
        }

        /// <summary>
        /// async void so it can be wired to an event; an exception from UpdateSubscription is
        /// logged here and the result is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleUpdateSubscriptionNotificationReceived(object sender, ValueEventArgs<UpdateSubscriptionMessage> args)
        {
            try
            {
                // Awaits the subscription update with the provider and payload taken from the
                // message.
                var subscriptionUpdateResult = await _appConfigService.UpdateSubscription(args.Value.Provider, args.Value.Payload);
            }
            catch (Exception ex)
            {
                // Only the exception and this instance's signature are logged, so a failed update
                // is not reported to any client.
                Logger.Error(ex, "{TraceableId:Signature}", Signature.Invoke(this));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeneralSettingsData GetGeneralSettings()
        {
            // Reads and writes go straight through the settings holder, with no validation or
            // copying here.
            return _generalSettings.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGeneralSettings(GeneralSettingsData settings)
        {
            _generalSettings.Value = settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NetworkSettingsData GetNetworkSettings()
        {
            return _networkSettings.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNetworkSettings(NetworkSettingsData settings)
        {
            _networkSettings.Value = settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigurablePropertyMetadata[] GetAdvancedConfiguration()
        {
            // The flag passed to GetAllProperties is fixed to true for every call; the list is
            // presized to the property count.
            var properties = _configurationManager.GetAllProperties(true);
            var result = new List<ConfigurablePropertyMetadata>(properties.Count);

            foreach (var property in properties)
            {
                // Properties without a scope keep a null Scope on the wire and are not added to
                // the cache.
                var scopeName = property.Scope?.FullName;
                if (scopeName != null)
                {
                    // Remembers the Type behind each full scope name so
                    // UpdateAdvancedConfiguration can resolve the string it gets back; a repeated
                    // name overwrites the earlier entry.
                    _typeCache[scopeName] = property.Scope;
                }

                // The wire value is taken from the property's DefaultValue.
                var wireProperty = new ConfigurablePropertyMetadata()
                {
                    Scope = scopeName,
                    Name = property.Name,
                    Value = property.DefaultValue
                };
                result.Add(wireProperty);
            }

            return result.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateAdvancedConfiguration(ConfigurablePropertyMetadata[] properties)
        {
            // Null input is rejected up front; an empty array leaves the configuration unchanged.
            properties.AssertParameterNotNull(nameof(properties));

            foreach (var wireProperty in properties)
            {
                Type scope = null;
                if (wireProperty.Scope != null)
                {
                    // A scope name that GetAdvancedConfiguration never cached leaves scope null,
                    // so the value is set as if the property had no scope.
                    _typeCache.TryGetValue(wireProperty.Scope, out scope);
                }

                // Properties are applied one at a time in array order, so when a later entry
                // fails, the earlier ones are already set.
                _configurationManager.SetPropertyValue(scope, wireProperty.Name, wireProperty.Value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryUserSettings(Guid[] keys)
        {
            keys.AssertParameterNotNull(nameof(keys));

            // The settings are queried and completed inside the promise scope; each result is
            // converted with ToRpc, and the order returned by QuerySettings is kept.
            using (var promise = ManagementEventsExtensions.ReportAsyncOperation<KeyedValueMetadata[]>())
            {
                var settings = _userSettingsManager.QuerySettings(keys);
                promise.Complete(settings.Select(x => x.ToRpc()).ToArray());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateUserSettings(KeyedValueMetadata[] settings)
        {
            settings.AssertParameterNotNull(nameof(settings));

            // Each key/value pair is broadcast in array order inside the reported operation;
            // duplicate keys are broadcast once per entry.
            using (ManagementEventsExtensions.ReportAsyncOperation())
            {
                foreach (var setting in settings)
                {
                    BroadcastSetting(setting.Key, setting.Value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetSections(string locale)
        {
            // The callback channel is read before the lambda runs, because WCF's
            // OperationContext.Current belongs to the incoming call and cannot be relied on after
            // the first await.
            ManagementEventsExtensions.ReportAsyncOperation(OperationContext.Current.GetCallbackChannel<IManagementEvents>(), async () =>
            {
                var sections = await ZendeskSupportManager.GetSectionsAsync(locale);
                return sections;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVote(Vote vote)
        {
            // Same pattern as GetSections: capture the caller's callback, then report the vote
            // result from the support manager asynchronously.
            ManagementEventsExtensions.ReportAsyncOperation(OperationContext.Current.GetCallbackChannel<IManagementEvents>(), async () =>
            {
                var result = await ZendeskSupportManager.CreateVoteAsync(vote);
                return result;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetArticles(long sectionId, string locale)
        {
            // Articles are fetched for one section and locale; the caller gets them through its
            // callback channel once the fetch finishes.
            ManagementEventsExtensions.ReportAsyncOperation(OperationContext.Current.GetCallbackChannel<IManagementEvents>(), async () =>
            {
                var articles = await ZendeskSupportManager.GetArticlesAsync(sectionId, locale);
                return articles;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SubmitRating(Review review)
        {
            // Reviews go to ReviewSupportManager, unlike the other support calls here, which use
            // ZendeskSupportManager.
            ManagementEventsExtensions.ReportAsyncOperation(OperationContext.Current.GetCallbackChannel<IManagementEvents>(), async () =>
            {
                var result = await ReviewSupportManager.SubmitReview(review);
                return result;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateTicketRequest(TicketRequest ticketRequest)
        {
            // The created ticket is returned to the caller through the callback once the request
            // completes.
            ManagementEventsExtensions.ReportAsyncOperation(OperationContext.Current.GetCallbackChannel<IManagementEvents>(), async () =>
            {
                var ticket = await ZendeskSupportManager.CreateTicketRequestAsync(ticketRequest);
                return ticket;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetAvailableVirtualLocations()
        {
            // Blocks the calling thread until the asynchronous lookup finishes; an exception from
            // it surfaces wrapped in an AggregateException.
            return GetAvailableVirtualLocationsAsync().Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetVirtualLocation()
        {
            return _virtualLocation.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVirtualLocation(string location)
        {
            // Setting the location that is already current is a no-op, so no VPN request is made.
            if (_virtualLocation.Value == location)
            {
                return;
            }

            // The VPN call runs on the thread pool with a ten-second limit and is not awaited, so
            // this method returns before the location changes; the new value reaches clients later
            // through the location-changed event.
            Task.Run(async () => await Vpn.SetPreferredLocationAsync(GetProperLocation(location), TimeSpan.FromSeconds(10)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PreselectVirtualLocation(string location)
        {
            // Only stores the value; no VPN call is made here.
            _preselectedVirtualLocation = location;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleVirtualLocationChanged(object sender, ValueEventArgs<string> args)
        {
            _eventsBroadcaster.OnVirtualLocationChanged(args.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private VpnLocation GetProperLocation(string location)
        {
            // Non-premium users always get the default location, whatever string was requested.
            if (!_userStatus.IsPremium)
            {
                return VpnLocation.Default;
            }
            return new VpnLocation(location);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SubscribeToEvents()
        {
            // The callback must be read while the WCF call is still running, since it comes from
            // OperationContext.Current.
            var callback = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            // Fault and close handlers are attached only when AddTarget reports a new target, so
            // subscribing twice on the same channel does not attach them twice.
            if (_eventsBroadcaster.AddTarget(callback))
            {
                var channel = callback as ICommunicationObject;
                if (channel != null)
                {
                    channel.Faulted += HandleFaultedOrClosing;
                    channel.Closing += HandleFaultedOrClosing;
                }

                // Runs after the target set changes, so the network change manager's state follows
                // the current subscriber set.
                UpdateNetworkChangeManagerEnabledState();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveCallbackChannel(IManagementEvents callback)
        {
            // Handlers are detached only when the target was present, which keeps removal
            // idempotent when a channel both faults and closes or unsubscribes twice.
            if (_eventsBroadcaster.RemoveTarget(callback))
            {
                var channel = callback as ICommunicationObject;
                if (channel != null)
                {
                    channel.Faulted -= HandleFaultedOrClosing;
                    channel.Closing -= HandleFaultedOrClosing;
                }

                // Re-evaluated after removal, so losing the last subscriber is reflected in the
                // network change manager.
                UpdateNetworkChangeManagerEnabledState();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnsubscribeFromEvents()
        {
            var callback = OperationContext.Current.GetCallbackChannel<IManagementEvents>();
            RemoveCallbackChannel(callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckHeartbeat(bool communicationLayerOnly)
        {
            // The promise is created with false; only a communication-layer-only check completes
            // it with true, and otherwise false is the only value supplied.
            using (var promise = ManagementEventsExtensions.ReportAsyncOperation<bool>(false))
            {
                if (communicationLayerOnly)
                {
                    promise.Complete(true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetUpdateStatus()
        {
            using (var promise = ManagementEventsExtensions.ReportAsyncOperation<ApplicationUpdateStatus>())
            {
                // Always reports that no update is available.
                promise.Complete(new ApplicationUpdateStatus {IsAvailable = false});
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update()
        {
            using (var promise = ManagementEventsExtensions.ReportAsyncOperation<bool>())
            {
                // Always completes with false, and no update is started.
                promise.Complete(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PauseAdvertisements()
        {
            // Opens and closes a reported operation without doing any other work;
            // ResumeAdvertisements does the same.
            using (ManagementEventsExtensions.ReportAsyncOperation())
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResumeAdvertisements()
        {
            using (ManagementEventsExtensions.ReportAsyncOperation())
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTrialwareStatus()
        {
            // The trialware task is started right away, and its outcome is sent to the captured
            // callback through ReportAsyncOperation.
            var callback = OperationContext.Current.GetCallbackChannel<IManagementEvents>();
            var task = _appConfigService.GetTrialwareStatus();
            ManagementEventsExtensions.ReportAsyncOperation(callback, task);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSurveyMonkeyStatus()
        {
            var callback = OperationContext.Current.GetCallbackChannel<IManagementEvents>();
            // Same flow as GetTrialwareStatus, with the survey status update task in its place.
            var task = _appConfigService.UpdateSurveyMonkeyStatus();
            ManagementEventsExtensions.ReportAsyncOperation(callback, task);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetGdprPolicyAccepted()
        {
            // The holder stores the value as Bool; it is cast to bool and passed when the
            // operation is created, so the scope body is empty.
            using (ManagementEventsExtensions.ReportAsyncOperation<bool>((bool)_gdprPolicyAcceptedHolder.Value))
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AcceptGdprPolicy(bool accept)
        {
            using (ManagementEventsExtensions.ReportAsyncOperation())
            {
                // The flag is cast to Bool on write, mirroring the cast in GetGdprPolicyAccepted.
                _gdprPolicyAcceptedHolder.Value = (Bool)accept;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetUpsellRequest()
        {
            using (var promise = ManagementEventsExtensions.ReportAsyncOperation<UpsellRequest>())
            {
                // The request is logged at trace level and completed whatever TryGetRequest
                // returned.
                var result = _upsellRequestsManager.TryGetRequest();
                Logger.Trace($"New upsell request: {result}");
                promise.Complete(result);
            }
        }
    }
}
