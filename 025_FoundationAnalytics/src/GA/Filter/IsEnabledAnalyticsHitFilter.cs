/*
 * Drops every hit while analytics is switched off in the settings. The flag starts from the
 * default settings and is replaced by each value that the settings observable pushes after
 * Initialize subscribes. Apply reads the flag and returns Ignore when it is on, or logs and
 * returns Deny when it is off. Dispose ends the subscription.
 */
using System;
using System.Globalization;

using Foundation.Analytics.GA.Builder;
using Foundation.Common;
using Foundation.Common.Reactive;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;

using NLog;

namespace Foundation.Analytics.GA.Filter {
    using static Foundation.Annotations.Check;

    internal class IsEnabledAnalyticsHitFilter : IAnalyticsHitFilter, Foundation.Composition.IInitializable, IDisposable {
        private static readonly NLog.ILogger
            MLog = LogManager.GetCurrentClassLogger ();
        private readonly IServiceConfigurationDiscoverer < GoogleAnalyticsSettings >
                                                                        _ServiceDiscoverer;

        private readonly DisposableBag                                  DisposableBag;
        /// <summary>
        /// Volatile, so a value written by the settings callback is seen by Apply on other threads
        /// without a lock.
        /// </summary>
        private volatile Boolean                                        _IsEnabled = GoogleAnalyticsSettings.Default.IsEnabled;


        public IsEnabledAnalyticsHitFilter ( IServiceConfigurationDiscoverer < GoogleAnalyticsSettings > settingsDiscoverer ) {
            this._ServiceDiscoverer = settingsDiscoverer.NotNull ( nameof ( settingsDiscoverer ));
            this.DisposableBag      = new DisposableBag ( 1 );
        }


        /// <summary>
        /// Until this runs, Apply sees only the default flag.
        /// </summary>
        public void Initialize () => this.DisposableBag
                                         .Add ( this._ServiceDiscoverer
                                                    .GetObservable ()
                                                    .Subscribe ( this.HandleSettingsUpdated ));


        public void Dispose () => this.DisposableBag.Dispose ();


        public AnalyticsHitFilterResult Apply ( HitBuilder builder ) {
            if ( this._IsEnabled ) {
                return AnalyticsHitFilterResult.Ignore;
            }

            // Logged at Info for each denied hit, so a disabled service writes one line per hit.
            MLog.Info ( CultureInfo.InvariantCulture, "Analytics servcie is {0}! Ignoring hit!", "disabled" );
            return AnalyticsHitFilterResult.Deny;
        }


        private void HandleSettingsUpdated ( GoogleAnalyticsSettings value ) {
            MLog.Trace ( CultureInfo.InvariantCulture, "{0} updated, {1} : {2}", nameof ( GoogleAnalyticsSettings ),  nameof ( GoogleAnalyticsSettings.IsEnabled ),    value.IsEnabled );
            this._IsEnabled = value.IsEnabled;
        }
    }
}
