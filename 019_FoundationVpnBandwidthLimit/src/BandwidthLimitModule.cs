/*
 * Wires the bandwidth limit feature into a composition container by binding logging, traffic
 * statistics, reporting and limit-event services as singletons. It also registers serialization
 * codecs for traffic data with the static BitCodec and supplies a backend notification source
 * whose limit event never fires.
 */
using System;
using Foundation.Annotations;
using Foundation.Backend;
using Foundation.Common;
using Foundation.Common.Rpc;
using Foundation.Common.Serialization;
using Foundation.Composition;
using Foundation.Common.Tracking;
using Foundation.Vpn.BandwidthLimit.Reporting;

namespace Foundation.Vpn.BandwidthLimit
{
    /// <summary>
    /// Bandwith limit module
    /// </summary>
    public class BandwidthLimitModule : ICompositionModule
    {
        /// <summary>
        /// <see cref="ICompositionModule.Register"/>
        /// </summary>
        public void Register(ICompositionRegistrar registrar)
        {
            // Fails before any registration when registrar is null, so no partial set of services
            // is bound.
            Check.NotNull(registrar, nameof(registrar));
            registrar.RegisterSingleton<IBandwidthLogger, BandwidthLogger>();
            registrar.RegisterSingleton<IBackendNotifications, NullBackendNotifications>();
            // The provider follows the discovered settings itself, so it is registered for the
            // public view only; it does not implement IBandwidthInfoConfigurationProviderInternal.
            registrar.RegisterSingleton<IBandwidthInfoConfigurationProvider, BandwidthInfoConfigurationProvider>();

            // Elite is appended to a collection of backend services instead of being bound
            // directly; consumers of IBandwidth24HoursService receive the switcher registered
            // next.
            registrar.AppendToSingletonCollection<IBandwidth24HoursBackendService, Bandwidth24HoursServiceElite>();
            registrar.RegisterSingleton<IBandwidth24HoursService, Bandwidth24HoursServiceSwitcher>();
            registrar.RegisterSingleton<IUserTrafficService, User24HourTrafficService>();

            // Codec registration goes to static BitCodec state rather than the registrar.
            BitCodec.RegisterCodec(DataContractCodec.Create<UserTrafficStatistics[]>());
            BitCodec.RegisterCodec(DataContractCodec.Create<TrafficStatisticsData>());

            registrar.RegisterSingleton<BandwidthEventsTracker>();
            registrar.RegisterSingleton<BandwidthEventsBuilder>();
            registrar.RegisterSingleton<IBandwidthReport, BandwidthReport>();

            registrar.RegisterSingleton<IBandwidthEvents, BandwidthLimitService>();
        }

        private sealed class NullBackendNotifications : IBackendNotifications
        {
            /// <summary>
            /// Both accessors discard the handler, so subscribers are never called.
            /// </summary>
            public event EventHandler LimitReachedNotification
            {
                add { }
                remove { }
            }
        }
    }
}
