namespace Velbelor.Windows.Interface.ViewModels.Dialogs {
    using System.Windows.Input;
    using Foundation.Annotations;
    using Common;
    using Prism.Commands;
    using Velbelor.Windows.Dialogs.Service;
    using Tracking;
    using Unity;

    /// <summary>
    /// Base view model for dialogs.
    /// </summary>
    internal class DialogViewModel : VelbelorViewModelBase {
        private ICommand _dismissDialogCommand;
        
        /// <summary> Service for managing dialogs. Property injection needed by tests. </summary>
        [Dependency]
        internal IDialogService DialogService { get; set; }

        /// <summary> Command for handling dialog dismissals. </summary>
        public ICommand DismissDialogCommand {
            // Derived dialogs share this command; dismissal is tracked and then handed to the
            // dialog service.
            get { return _dismissDialogCommand ?? (_dismissDialogCommand = new DelegateCommand<UIEventDescription>(DismissDialog)); }
        }

        /// <summary> Command for dismissing the dialog session </summary>
        protected void DismissDialog(UIEventDescription description) {
            TrackUIClickEvent(description);
            DialogService.DismissDialog();
        }
    }
}
