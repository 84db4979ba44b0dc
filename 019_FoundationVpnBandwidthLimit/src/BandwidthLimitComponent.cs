/*
 * Wires the bandwidth limit feature into the composition container. It registers logging, a
 * placeholder for backend notifications, the config provider, two 24-hour backend services
 * collected under one interface with a switcher exposed as IBandwidth24HoursService, the reporting
 * types, and BandwidthLimitService as IBandwidthEvents. It also registers codecs for two traffic
 * statistics types through the static BitCodec, a side effect of calling Register.
 */
using Foundation.Annotations;
using Foundation.Common.Rpc;
using Foundation.Common.Serialization;
using Foundation.Composition;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.BandwidthLimit.SdkService;
using System;

namespace Foundation.Vpn.BandwidthLimit
{
    public class BandwidthLimitComponent : ICompositionComponent
    {
        public void Register(ICompositionRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            // BandwidthLogger
            registrar.RegisterSingleton<IBandwidthLogger, BandwidthLogger>();

            // Resolving IBackendNotifications yields the stub, whose event throws on subscribe.
            registrar.RegisterSingleton<IBackendNotifications, BackendNotificationsStub>();

            // Register BandwidthInfoConfigurationProvider
            registrar.RegisterSingleton<IBandwidthInfoConfigurationProvider, BandwidthInfoConfigurationProvider>();

            // Both implementations join the same singleton collection rather than replacing each
            // other.
            registrar.AppendToSingletonCollection<IBandwidth24HoursBackendService, Bandwidth24HoursServiceElite>();
            registrar.AppendToSingletonCollection<IBandwidth24HoursBackendService, Bandwidth24HoursServiceSdk>();

            // Bandwidth24HoursService
            registrar.RegisterSingleton<IBandwidth24HoursService, Bandwidth24HoursServiceSwitcher>();

            // BitCodec serializers
            BitCodec.RegisterCodec(DataContractCodec.Create<UserTrafficStatistics[]>());
            // These codec registrations are static calls, independent of the registrar passed in.
            BitCodec.RegisterCodec(DataContractCodec.Create<TrafficStatisticsData>());

            // Bandwidth representation
            registrar.RegisterSingleton<BandwidthEventsTracker>();
            // Registered under their concrete types only, so they resolve as themselves.
            registrar.RegisterSingleton<BandwidthEventsBuilder>();
            registrar.RegisterSingleton<IBandwidthReport, BandwidthReport>();

            registrar.RegisterSingleton<IBandwidthEvents, BandwidthLimitService>();
        }

        private sealed class BackendNotificationsStub : IBackendNotifications
        {
            /// <summary>
            /// Both adding and removing a handler throw NotSupportedException.
            /// </summary>
            public event EventHandler LimitReachedNotification
            {
                add => throw new NotSupportedException();
                remove => throw new NotSupportedException();
            }
        }
    }
}
