/*
 * Limits how many hits pass per day, keeping the count and the start of its period in a persisted
 * data container so they survive restarts. The cap starts from the default settings and is
 * replaced whenever the settings observable, subscribed in Initialize, pushes a value;
 * HasSettingsLoaded lets Apply wait for that first value. Apply resets the count once a day has
 * passed since the stored timestamp, denies hits once the count reaches the cap, and otherwise
 * counts the hit and returns Ignore.
 */
using System;
using System.Globalization;
using System.Threading;

using Foundation.Analytics.GA.Builder;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Reactive;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;

using NLog;

namespace Foundation.Analytics.GA.Filter {
    using static Foundation.Annotations.Check;


    internal class EventsCapHitFilter : IAnalyticsHitFilter, Foundation.Composition.IInitializable, IDisposable {
        private static readonly NLog.ILogger MLog = LogManager.GetCurrentClassLogger ();
        private static readonly TimeSpan DurationUntilSettingsAreLoaded = TimeSpan.FromSeconds ( 30d );
        private static readonly TimeSpan ResetInterval                  = TimeSpan.FromDays ( 1d );

        private readonly DisposableBag                                      DisposableBag;
        private readonly IServiceConfigurationDiscoverer < GoogleAnalyticsSettings >
            _ServiceDiscoverer;

        private readonly ManualResetEventSlim                               HasSettingsLoaded;
        private readonly IValuable<DateTimeOffset>                          ResetTimestamp;
        private readonly IValuable<Int64>                                   Count;
        /// <summary>
        /// Read and written through Interlocked so the settings callback and Apply can touch it
        /// from different threads.
        /// </summary>
        private          Int64                                              _Cap;


        private IServiceConfigurationDiscoverer < GoogleAnalyticsSettings > SettingsDiscoverer => this._ServiceDiscoverer;


        public EventsCapHitFilter ( IServiceConfigurationDiscoverer < GoogleAnalyticsSettings > settingsDiscoverer, IDataContainer dataContainer ) {
            settingsDiscoverer.NotNull ( nameof ( settingsDiscoverer ));
            dataContainer.NotNull      ( nameof ( dataContainer ));

            this.HasSettingsLoaded = new ManualResetEventSlim ();
            this._Cap              = GoogleAnalyticsSettings.Default.MaxEventsCap;

            this.DisposableBag     = new DisposableBag ( 1 );
            this._ServiceDiscoverer = settingsDiscoverer;

            // The container is named after the type's full name, which keeps its stored values
            // apart from other users of the same data container.
            var container           = dataContainer.SafeOpen ( this.GetType ().FullName );
            this.Count              = container.CreateValuable < Int64 >        ( nameof ( Count ), 0L );
            var initialResetTime    = DateTimeOffset.MinValue;
            this.ResetTimestamp     = container.CreateValuable < DateTimeOffset > ( nameof ( ResetTimestamp ), initialResetTime );

            // MinValue means nothing was stored yet, so a first run starts the daily period now
            // instead of resetting at once.
            if ( this.ResetTimestamp.Value == initialResetTime ) {
                this.ResetTimestamp.Value = DateTimeOffset.UtcNow;
            }
        }


        private Int64 Cap {
            get {
                // Blocks the caller up to 30 seconds the first time, until HandleSettingsUpdated
                // has run once or the wait times out; after that it returns at once.
                if ( !this.HasSettingsLoaded.Wait ( DurationUntilSettingsAreLoaded ) ) {
                    // After one timeout the event is set, so later reads no longer wait even if
                    // settings never arrive, and the default cap stays in use.
                    this.HasSettingsLoaded.Set ();
                }
                return Interlocked.Read ( ref this._Cap );
            }
            set => Interlocked.Exchange ( ref this._Cap, value );
        }

        /// <summary>
        /// Must run for the cap to follow the settings; without it the first Cap read waits the
        /// full 30 seconds and the default cap is kept.
        /// </summary>
        public void Initialize () => this.DisposableBag
                                         .Add ( this.SettingsDiscoverer
                                                    .GetObservable ()
                                                    .Subscribe ( this.HandleSettingsUpdated ));


        public void Dispose () {
            this.DisposableBag.Dispose ();
            this.HasSettingsLoaded.Dispose ();
        }


        public AnalyticsHitFilterResult Apply ( HitBuilder builder ) {
            try {
                var cap = this.Cap;

                // A cap of zero or less turns the limit off, but hits are still counted below.
                if ( cap > 0L ) {
                    if ( DateTimeOffset.UtcNow - this.ResetTimestamp.Value >= ResetInterval ) {
                        this.Count.Value          = 0L;
                        this.ResetTimestamp.Value = DateTimeOffset.UtcNow;
                    }

                    // With a cap of 100, a hit that finds Count at 100 is denied and not counted,
                    // while one finding 99 passes and raises it to 100.
                    if ( this.Count.Value >= cap ) {
                        MLog.Warn ( CultureInfo.InvariantCulture, "Analytics EventsCapHitFilter is used in order to limit analytics occurrences per day to max. {1}! Ignoring hit, analytics {0}!", "disabled", cap );
                        return AnalyticsHitFilterResult.Deny;
                    }
                }

                this.Count.Value += 1L;
            }
            catch ( DataAccessException ex ) {
                MLog.Error ( ex, "Can access or write persisted analytics count data!" );
            }

            return AnalyticsHitFilterResult.Ignore;
        }


        private void HandleSettingsUpdated ( GoogleAnalyticsSettings value ) {
            MLog.Trace ( CultureInfo.InvariantCulture, "{0} updated, {1} : {2}", nameof ( GoogleAnalyticsSettings ), nameof ( GoogleAnalyticsSettings.MaxEventsCap ),    value.MaxEventsCap );
            this.Cap = value.MaxEventsCap;

            this.HasSettingsLoaded.Set ();
        }
    }
}
