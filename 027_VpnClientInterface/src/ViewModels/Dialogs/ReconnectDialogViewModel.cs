using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Linking;
using Unity;
using System.Windows.Input;
using NLog;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed class ReconnectDialogViewModel : DialogViewModel
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public ICommand ReconnectCommand => new DelegateCommand<UIEventDescription>(Reconnect);

        private bool _isWaiting;
        public bool IsWaiting
        {
            get => _isWaiting;
            set => SetProperty(ref _isWaiting, value);
        }

        private Func<UIEventDescription, Task> _reconnectTask;

        [Dependency]
        internal ILinkingService LinkingService { get; set; }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // The parameter is cast with "as", so a missing or differently typed "reconnect" value
            // leaves the task null and Reconnect then only dismisses the dialog.
            _reconnectTask = navigationContext.Parameters["reconnect"] as Func<UIEventDescription, Task>;

            IsWaiting = false;
        }

        private async void Reconnect(UIEventDescription description)
        {
            // Set before the await so the dialog shows its waiting state while the reconnect runs;
            // the dialog is dismissed only after the task finishes.
            IsWaiting = true;

            try
            {
                if (_reconnectTask != null)
                {
                    await _reconnectTask(description);
                }
            }
            catch (Exception e)
            {
                // A failed reconnect is logged and must not keep the dialog open.
                Logger.Error(e, "Reconnect failed");
            }

            DismissDialog(description);
        }
    }
}
