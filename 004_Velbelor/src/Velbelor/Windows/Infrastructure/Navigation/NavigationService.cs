/*
 * Routes navigation through Prism's event aggregator: callers publish requests, and this service
 * handles them against the region manager. Navigate and GoBack check their arguments and publish
 * an event. The subscriptions made in the constructor receive those events, check that the named
 * region exists, and then either request navigation or step that region's journal back. A failed
 * navigation is logged and published again as a failure event, whose handler raises
 * NavigationFailed. Dispose removes all three subscriptions.
 */
namespace Velbelor.Windows.Infrastructure.Navigation
{
    using System;
    using System.Globalization;
    using GoToEventParameters = Internal.NavigationRequest;
    using GoBackEventParameters = Internal.RegionRequest;
    using Foundation.Common;
    using Foundation.Annotations;
    using NLog;
    using Prism.Events;
    using Prism.Regions;

    internal sealed class NavigationService : INavigationService, IDisposable
    {
        private static readonly ILogger Log;

        /// <summary>
        /// Each event comes from the aggregator by its type, so any code that publishes the same
        /// event type reaches the handlers subscribed here.
        /// </summary>
        private readonly PubSubEvent<GoToEventParameters> _goToEvent;
        /// <summary>
        /// Each token is kept only so Dispose can remove the matching subscription.
        /// </summary>
        private readonly SubscriptionToken _goToEventToken;
        private readonly PubSubEvent<GoBackEventParameters> _goBackEvent;
        private readonly SubscriptionToken _goBackEventToken;
        private readonly PubSubEvent<NavigationFailedEventParameters> _navigationFailedEvent;
        private readonly SubscriptionToken _navigationFailedEventToken;
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        [NotNull]
        public event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed;

        static NavigationService()
        {
// ReSharper disable once AssignNullToNotNullAttribute
            Log = LogManager.GetCurrentClassLogger();
        }

        public NavigationService([NotNull] IRegionManager regionManager, [NotNull] IEventAggregator eventAggregator)
        {
            _regionManager = regionManager.RequireNotNull(nameof(regionManager));
            _eventAggregator = eventAggregator.RequireNotNull(nameof(eventAggregator));

            // The events are read through the EventAggregator property, so the fields must be
            // assigned first; the assignments above guarantee that.
            _goToEvent = EventAggregator.GetEvent<PubSubEvent<GoToEventParameters>>();
            _navigationFailedEvent = EventAggregator.GetEvent<PubSubEvent<NavigationFailedEventParameters>>();
            _goBackEvent = EventAggregator.GetEvent<PubSubEvent<GoBackEventParameters>>();

            // With ThreadOption.UIThread, the handler runs on the UI thread whichever thread
            // called Publish. That matters because region navigation changes views.
            _goToEventToken = _goToEvent.Subscribe(HandleNavigationEvent, ThreadOption.UIThread);
            // No thread option is given here, so NavigationFailed is raised on the thread that
            // published the failure, which is the navigation callback.
            _navigationFailedEventToken = _navigationFailedEvent.Subscribe(OnNavigationFailed);
            _goBackEventToken = _goBackEvent.Subscribe(HandleGoBackEvent, ThreadOption.UIThread);
        }

        private IRegionManager RegionManager => _regionManager;

        private IEventAggregator EventAggregator => _eventAggregator;

        public void Navigate([NotNull] string region, [NotNull] string target, [CanBeNull] NavigationParameters parameters)
        {
            region.RequireNotNullOrWhiteSpace(nameof(region));
            target.RequireNotNullOrWhiteSpace(nameof(target));
            // Missing parameters are replaced by an empty set, so the handler can always pass
            // parameters.Parameters on to RequestNavigate.
            var eventFunctional = new GoToEventParameters(region, target, parameters ?? new NavigationParameters());
            _goToEvent.Publish(eventFunctional);
        }

        public bool CanNavigateTo([NotNull] string region)
        {
            return RegionManager.Regions.ContainsRegionWithName(region);
        }

        public void GoBack([NotNull] string region)
        {
            region.RequireNotNullOrWhiteSpace(nameof(region));
            var parameter = new GoBackEventParameters(region);
            _goBackEvent.Publish(parameter);
        }

        private void HandleNavigationEvent(GoToEventParameters parameters)
        {
            Log.Trace(CultureInfo.InvariantCulture, "{0}. Region: '{1}'. Target: '{2}'", nameof(HandleNavigationEvent), parameters.Region, parameters.Target);

            // An unknown region is only logged. No failure event is published, so NavigationFailed
            // does not report this case.
            if (!CanNavigateTo(parameters.Region))
            {
                Log.Error(CultureInfo.InvariantCulture, "{0}. Region manager doesn't contain region '{1}'", nameof(HandleNavigationEvent), parameters.Region);
                return;
            }

            // RequestNavigate reports its outcome through the callback, which only reacts to a
            // false result.
            RegionManager.RequestNavigate(parameters.Region, parameters.Target, navigationResult =>
            {
                if (navigationResult.Result == false)
                {
                    Log.Error(navigationResult.Error, CultureInfo.InvariantCulture, "{0}. Failed to navigate to region '{1}' target '{2}'", nameof(HandleNavigationEvent), parameters.Region, parameters.Target);

                    // The failure event carries the original region, target and parameters
                    // together with the error, so a listener has everything needed to report the
                    // request or repeat it.
                    var eventParameters = new NavigationFailedEventParameters(parameters.Region, parameters.Target, parameters.Parameters, navigationResult.Error);
                    _navigationFailedEvent.Publish(eventParameters);
                }
            }, parameters.Parameters);
        }

        private void OnNavigationFailed(NavigationFailedEventParameters parameters)
        {
            NavigationFailed.SafeEmit(this, parameters);
        }

        private void HandleGoBackEvent(GoBackEventParameters parameters)
        {
            Log.Trace(CultureInfo.InvariantCulture, "{0}. Handling go back event for region '{1}'", nameof(HandleGoBackEvent), parameters.Region);

            if (!CanNavigateTo(parameters.Region))
            {
                Log.Error(CultureInfo.InvariantCulture, "{0}. Region manager doesn't contain region '{1}'", nameof(HandleGoBackEvent), parameters.Region);
                return;
            }

            // The journal is reached through the region's own navigation service, so going back
            // only affects the named region.
            RegionManager.Regions[parameters.Region].NavigationService.Journal.GoBack();
        }

        public void Dispose()
        {
            _goToEventToken.Dispose();
            _navigationFailedEventToken.Dispose();
            _goBackEventToken.Dispose();
        }
    }
}
