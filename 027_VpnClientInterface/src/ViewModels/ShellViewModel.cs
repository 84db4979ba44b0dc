namespace Vpn.Client.Interface.ViewModels {
    using System.Windows.Input;
    using Foundation.Annotations;
    using Vpn.Client.Dialogs.Service;
    using Events.MainWindow;
    using Infrastructure;
    using Prism.Commands;
    using Unity;

    /// <summary>
    /// This view model manages the app's shell as wel as the dorm mode sub embedded shell.
    /// </summary>
    [UsedImplicitly]
    public sealed class ShellViewModel : ViewModelBase, IDialogVisibility {
        private bool _isDialogVisible;
        private ICommand _windowActivatedCommand;
        private ICommand _windowClosedCommand;
        private ICommand _windowLoadedCommand;

        /// <summary> View model for tray icon </summary>
        [Dependency]
        public NotifyIconViewModel NotifyIconViewModel { get; set; }

        /// <summary> Caller for MainWindowActivatedEvent </summary>
        public ICommand WindowActivatedCommand {
            // Commands are created lazily and cached, so bindings always get the same instance.
            get { return _windowActivatedCommand ?? (_windowActivatedCommand = new DelegateCommand(WindowActivated)); }
        }

        /// <summary> Caller for MainWindowClosedEvent </summary>
        public ICommand WindowClosedCommand {
            get { return _windowClosedCommand ?? (_windowClosedCommand = new DelegateCommand(WindowClosed)); }
        }

        /// <summary> Caller for MainWindowLoadedEvent </summary>
        public ICommand WindowLoadedCommand {
            get { return _windowLoadedCommand ?? (_windowLoadedCommand = new DelegateCommand(WindowLoaded)); }
        }

        /// <inheritdoc />
        public bool IsDialogVisible {
            get { return _isDialogVisible; }
            set { SetProperty(ref _isDialogVisible, value); }
        }

        private void WindowActivated() {
            // The window events are only forwarded through the event aggregator; any reaction to
            // them happens in the subscribers.
            EventAggregator.GetEvent<MainWindowActivatedEvent>().Publish();
        }

        private void WindowLoaded() {
            EventAggregator.GetEvent<MainWindowLoadedEvent>().Publish();
        }

        private void WindowClosed() {
            EventAggregator.GetEvent<MainWindowClosedEvent>().Publish();
        }
    }
}
