/*
 * Drives the system tray icon. The icon image switches between a connected and a default image as
 * traffic diversion changes, and it collapses when a shutdown event is published. Tray commands
 * publish aggregator events to exit, open the menu in the main window, or close the menu, and a
 * non-null click description is tracked first. Services are resolved in Initialize rather than in
 * the constructor, so Initialize must run before clicks are tracked or navigation works.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Interface.Extensions;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Util;
using Velbelor.Windows.Interface.Views;
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Vpn.Common;
using NLog;
using Prism.Commands;
using Prism.Ioc;
using System.Globalization;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class NotifyIconViewModel : ViewModelBase
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        private ICommand _exitCommand;
        private Visibility _visibility;
        private string _notifyIconSource;
        private ICommand _showMenuCommand;
        private ICommand _trayIconClickCommand;
        /// <summary>
        /// Only the container is kept at construction, and every service is resolved later from it
        /// in Initialize.
        /// </summary>
        private readonly IContainerProvider _containerProvider;

        public NotifyIconViewModel(IContainerProvider containerProvider)
        {
            Validate.Argument(containerProvider).IsNotNull();

            // The starting image is the same one used when traffic is not diverted.
            _notifyIconSource = "/Images/icon.ico";

            _containerProvider = containerProvider;
        }

        private IContainerProvider ContainerProvider => _containerProvider;

        private IMetaEventTracker EventTracker { get; set; }

        private INavigationService NavigationService { get; set; }        

        public ICommand ExitCommand => _exitCommand ?? (_exitCommand = new DelegateCommand<UIEventDescription>(Exit));

        public ICommand ShowMenuCommand => _showMenuCommand ?? (_showMenuCommand = new DelegateCommand<UIEventDescription>(ShowMenu));

        public ICommand TrayIconClickCommand => _trayIconClickCommand ?? (_trayIconClickCommand = new DelegateCommand(TrayIconClick));

        public string NotifyIconSource
        {
            get => _notifyIconSource;
            set => SetProperty(ref _notifyIconSource, value);
        }

        public Visibility IconVisibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        public void Initialize()
        {
            // Until Initialize runs, EventTracker and NavigationService are null, and the
            // null-conditional calls below silently skip tracking and navigation.
            EventTracker = ContainerProvider.Resolve<IMetaEventTracker>();

            NavigationService = ContainerProvider.Resolve<INavigationService>();

            var networkStateAwareness = ContainerProvider.Resolve<INetworkStateAwareness>();

            networkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;

            // The UIThread option makes the Visibility change in OnShuttingDown happen on the UI
            // thread.
            EventAggregator.GetEvent<ShuttingDownEvent>().Subscribe(OnShuttingDown, Prism.Events.ThreadOption.UIThread);
        }

        private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            NotifyIconSource = e.Value ? "/Images/icon_connect.ico" : "/Images/icon.ico";
        }

        private void Exit(UIEventDescription description)
        {
            Log.Trace(CultureInfo.InvariantCulture, "{0} called.", "NotifyIconViewModel.Exit()");

            TrackUIClickEvent(description);

            // The icon is not hidden here: the published event comes back through the subscription
            // made in Initialize and reaches OnShuttingDown.
            EventAggregator.GetEvent<ShuttingDownEvent>().Publish();
        }

        private void ShowMenu(UIEventDescription description)
        {
            TrackUIClickEvent(description);

            // The click's Action is passed as navigation notes. If the description is null, null
            // is passed instead.
            NavigationService?.NavigateTo<MenuView>(description?.Action);

            // The main window is asked to open even when navigation was skipped because
            // NavigationService is still null.
            EventAggregator.GetEvent<OpenMainWindowEvent>().Publish();
        }

        private void TrayIconClick()
        {
            EventAggregator.GetEvent<CloseMenuEvent>().Publish();
        }

        private void OnShuttingDown()
        {
            IconVisibility = Visibility.Collapsed;
        }

        private void TrackUIClickEvent(UIEventDescription description)
        {
            // A null description, such as from a binding without a parameter, means the click is
            // not tracked.
            if (description == null)
            {
                return;
            }

            var item = description.CreateUIClickEvent();

            EventTracker?.Track(item);
        }
    }
}
