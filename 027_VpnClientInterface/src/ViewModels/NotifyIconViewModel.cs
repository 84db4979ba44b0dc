/*
 * Drives the tray icon. It swaps the icon image when the network state reports traffic diverted or
 * not, hides the icon on shutdown, and turns context-menu actions into application-wide events.
 * The constructor only keeps the container. InitializeTray must run before tracking, navigation or
 * icon updates work, because it resolves those services and hooks the events. Exit publishes
 * ShuttingDownEvent, which this same class also listens to, so choosing Exit collapses the icon on
 * the UI thread.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Vpn.Networking;
using NLog;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Interface.Extensions;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;

namespace Velbelor.Windows.Interface.ViewModels
{
    public sealed class NotifyIconViewModel : ViewModelBase
    {
        private const string DisconnectedIconSource = "pack://application:,,,/Assets/tray_icon_inactive.ico";
        private const string ConnectedIconSource = "pack://application:,,,/Assets/tray_icon_active.ico";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private ICommand _exitCommand;
        /// <summary>
        /// The default value is Visibility.Visible, so the icon shows until shutdown collapses it.
        /// </summary>
        private Visibility _iconVisibility;
        private ICommand _showMenuCommand;
        private ICommand _trayIconClickCommand;
        /// <summary>
        /// Starts on the inactive icon until the first diversion change arrives.
        /// </summary>
        private string _notifyIconSource = DisconnectedIconSource;

        public NotifyIconViewModel(IContainerProvider containerProvider)
        {
            ContainerProvider = Check.NotNull(containerProvider, nameof(containerProvider));
        }

        private IContainerProvider ContainerProvider { get; }

        private IMetaEventTracker EventTracker { get; set; }

        private INavigationService NavigationService { get; set; }

        public ICommand ExitCommand => _exitCommand ?? (_exitCommand = new DelegateCommand<UIEventDescription>(Exit));

        public ICommand ShowMenuCommand => _showMenuCommand ?? (_showMenuCommand = new DelegateCommand<UIEventDescription>(ShowMenu));

        public ICommand TrayIconClickCommand => _trayIconClickCommand ?? (_trayIconClickCommand = new DelegateCommand(TrayIconClick));

        public string NotifyIconSource
        {
            get { return _notifyIconSource; }
            set { SetProperty(ref _notifyIconSource, value); }
        }

        public Visibility IconVisibility
        {
            get { return _iconVisibility; }
            set { SetProperty(ref _iconVisibility, value); }
        }

        public void InitializeTray()
        {
            // These are resolved here rather than in the constructor. Until this runs both are
            // null, and the null-conditional calls below then do nothing.
            EventTracker = ContainerProvider.Resolve<IMetaEventTracker>();
            NavigationService = ContainerProvider.Resolve<INavigationService>();

            ContainerProvider.Resolve<INetworkStateAwareness>().IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;

            // ThreadOption.UIThread runs HideNotifyIcon on the UI thread even when the event is
            // published from another thread.
            EventAggregator
                .GetEvent<ShuttingDownEvent>()
                .Subscribe(HideNotifyIcon, ThreadOption.UIThread);
        }

        private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            // True selects the active icon and false the inactive one.
            NotifyIconSource = e.Value ? ConnectedIconSource : DisconnectedIconSource;
        }

        private void Exit(UIEventDescription description)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: Going to shutdown application from context menu.", nameof(Exit));

            TrackUIClickEvent(description);

            EventAggregator
                .GetEvent<ShuttingDownEvent>()
                .Publish();
        }

        private void ShowMenu(UIEventDescription description)
        {
            TrackUIClickEvent(description);
            // If InitializeTray has not run, navigation is skipped but the main window is still
            // asked to open. The click's Action, not its Notes, becomes the target's notes.
            NavigationService?.NavigateTo<MenuView>(description?.Action);

            EventAggregator
                .GetEvent<OpenMainWindowEvent>()
                .Publish();
        }

        private void TrayIconClick()
        {
            // A tray icon click only publishes CloseMenuEvent. Opening the window is left to
            // ShowMenu.
            EventAggregator
                .GetEvent<CloseMenuEvent>()
                .Publish();
        }

        private void HideNotifyIcon()
        {
            IconVisibility = Visibility.Collapsed;
        }

        private void TrackUIClickEvent(UIEventDescription description)
        {
            // A null description or a missing tracker makes tracking a no-op rather than an error.
            if (description == null)
            {
                return;
            }

            IUIClickEvent @event = description.CreateUIClickEvent();
            EventTracker?.Track(@event);
        }
    }
}
