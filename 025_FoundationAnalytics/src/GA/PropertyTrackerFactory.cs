/*
 * Hands out one tracker per distinct set of tracking parameters and caches it. Both Create
 * overloads end in the dictionary lookup. There, a new tracker gets the parameters themselves as
 * its first appender, ahead of the shared appenders, along with the shared filters and channel
 * factory. Dispose disposes every cached tracker and empties the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Parameters;
using Foundation.Common;
using Foundation.Common.Web;

namespace Foundation.Analytics.GA {
    using static Foundation.Annotations.Check;

    internal sealed class PropertyTrackerFactory : IPropertyTrackerFactory, IDisposable {
        private readonly IReadOnlyCollection<Foundation.Analytics.GA.Appender.IAnalyticsParametersAppender>     Appenders;
        private readonly IReadOnlyCollection<Foundation.Analytics.GA.Filter.IAnalyticsHitFilter>                Filters;
        /// <summary>
        /// Keyed by parameter equality, so tracking IDs that differ only in case, paired with equal
        /// identifications, map to the same tracker.
        /// </summary>
        private readonly ConcurrentDictionary<Parameters.IGoogleAnalyticsParameters, IPropertyTracker>          Trackers = new ();


        public PropertyTrackerFactory(
            IReadOnlyCollection<Foundation.Analytics.GA.Appender.IAnalyticsParametersAppender> appenders, 
            IReadOnlyCollection<Foundation.Analytics.GA.Filter.IAnalyticsHitFilter> filters,
            IHttpChannelFactory                            channelFactory ) {

            this.Appenders      = appenders.NotNull ( nameof ( appenders ));
            this.Filters        = filters.NotNull   ( nameof ( filters ));
            this.ChannelFactory = channelFactory.NotNull ( nameof ( channelFactory ));
        }


        public IHttpChannelFactory ChannelFactory { get; }


        public void Dispose () {
            foreach ( var tracker in Trackers ) {
                Disposable.TryDispose ( tracker.Value );
            }

            // After clearing, a later Create builds fresh trackers.
            this.Trackers.Clear ();
        }


        public IPropertyTracker Create ( String trackingId, Foundation.Analytics.Identification.IAnalyticsIdentification identification ) {
            // Only null is checked here; GoogleAnalyticsParameters.Create rejects an empty
            // tracking ID.
            trackingId.NotNull ( nameof ( trackingId ));
            identification.NotNull ( nameof ( identification ));

            var parameters = Parameters.GoogleAnalyticsParameters
                                       .Create ( trackingId, identification );

            return this.Create ( parameters );
        }

        public IPropertyTracker Create ( Parameters.IGoogleAnalyticsParameters parameters ) {
            parameters.NotNull ( nameof ( parameters ));

            // ConcurrentDictionary.GetOrAdd may run the factory more than once when calls for the
            // same key race, but it stores only one result and returns that to all callers.
            return this.Trackers.GetOrAdd ( parameters,
                                            e => {
                                                return new PropertyTracker ( new Foundation.Analytics.GA.Appender.IAnalyticsParametersAppender []{ e }.Concat ( this.Appenders ).ToArray (), 
                                                                             this.Filters, 
                                                                             this.ChannelFactory );
                                            });
        }
    }
}
