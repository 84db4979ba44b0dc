/*
 * Turns the main window's activated, loaded and closed events, which reach it through bindable
 * commands, into parameterless events on the event aggregator, so other parts of the app can react
 * without a reference to the window. It also holds the dialog visibility flag that the
 * IDialogVisibility interface requires.
 */
using System.Windows;
using System.Windows.Input;
using Velbelor.Windows.Interface.Events;
using Prism.Commands;
using Prism.Mvvm;
using Unity;

using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Infrastructure;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class MainWindowViewModel : ViewModelBase, IDialogVisibility
    {
        private bool _isDialogVisible;

        private ICommand _windowActivatedCommand;
        private ICommand _windowClosedCommand;
        private ICommand _windowLoadedCommand;

        [Dependency]
        public NotifyIconViewModel NotifyIconViewModel { get; set; }

        public ICommand WindowActivatedCommand
        {
            // The command is built on the first read and cached, so every binding gets the same
            // instance.
            get { return _windowActivatedCommand ?? (_windowActivatedCommand = new DelegateCommand(OnWindowActivated)); }
        }

        public ICommand WindowClosedCommand
        {
            get { return _windowClosedCommand ?? (_windowClosedCommand = new DelegateCommand(OnWindowClosed)); }
        }

        public ICommand WindowLoadedCommand
        {
            get { return _windowLoadedCommand ?? (_windowLoadedCommand = new DelegateCommand(OnWindowLoaded)); }
        }

        public bool IsDialogVisible
        {
            get { return _isDialogVisible; }
            // SetProperty raises the change notification only when the value actually differs.
            set { SetProperty(ref _isDialogVisible, value); }
        }

        private void OnWindowActivated()
        {
            EventAggregator.GetEvent<MainWindowActivatedEvent>().Publish();
        }

        private void OnWindowLoaded()
        {
            // The loaded event is published as MainWindowShownEvent, so subscribers see it as the
            // window being shown.
            EventAggregator.GetEvent<MainWindowShownEvent>().Publish();
        }

        private void OnWindowClosed()
        {
            EventAggregator.GetEvent<MainWindowClosedEvent>().Publish();
        }
    }
}
