/*
 * Base for dialog view models: supplies a dismiss command and an injected dialog service that
 * derived classes use to close the dialog.
 */
using System.Windows.Input;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Tracking;
using Prism.Commands;
using Unity;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal class DialogViewModelBase : Velbelor.Windows.Interface.ViewModels.VelbelorViewModelBase
    {
        private ICommand _dismissDialogCommand;

        private IDialogService _dialogService;

        public ICommand DismissDialogCommand
        {
            get
            {
                // Created lazily on first read and cached, so every binding gets the same command
                // instance.
                return _dismissDialogCommand
                       ?? (_dismissDialogCommand = new DelegateCommand<UIEventDescription>(
                           DismissDialogCommandExecute));
            }
        }

        [Dependency]
        internal IDialogService DialogService
        {
            get
            {
                return _dialogService;
            }

            set
            {
                _dialogService = value;
            }
        }

        protected void DismissDialogCommandExecute(UIEventDescription description)
        {
            // The click is tracked before the dialog is dismissed; the upgrade handler in the
            // bandwidth dialog follows the same order.
            TrackUIClickEvent(description);
            DialogService.DismissDialog();
        }
    }
}
