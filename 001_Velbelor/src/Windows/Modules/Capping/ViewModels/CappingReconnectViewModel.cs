/*
 * Runs a reconnect callback supplied through navigation and exposes IsWaiting while it runs.
 * OnNavigatedTo stores the Func<UIEventDescription, Task> passed as the "param" navigation
 * parameter and resets IsWaiting. ReconnectCommand later invokes that callback through Reconnect.
 * A failed callback only clears IsWaiting, while a completed one passes the description on to the
 * inherited DAJNGJHJKKKLNHOOJABEGJANPABEHAFODJGP.
 */
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Linking;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Velbelor.Windows.Modules.Capping.ViewModels
{
    internal sealed class CappingReconnectViewModel : CPBPBCIDPFHKHMMEIDDGGDMBPMHPHIBHCKJM
    {
        public ICommand ReconnectCommand
        {
            get
            {
                // Each read of this property builds a new DelegateCommand bound to Reconnect.
                return new DelegateCommand<UIEventDescription>(Reconnect);
            }
        }

        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            private set
            {
                SetProperty(ref _isWaiting, value, "IsWaiting");
            }
        }

        [Unity.Dependency]
        internal ILinkingService LinkingService
        {
            get
            {
                return _linkingService;
            }
            set
            {
                _linkingService = value;
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // The as cast leaves the field null when the parameter is absent or of another type.
            // The awaited call in Reconnect then throws inside its try block, so the only effect
            // is that IsWaiting is reset.
            _reconnectAction = (navigationContext.Parameters["param"] as Func<UIEventDescription, Task>);
            IsWaiting = false;
        }

        /// <summary>
        /// Declared async void, so no caller can await it; the catch block stops callback
        /// exceptions from escaping.
        /// </summary>
        private async void Reconnect(UIEventDescription description)
        {
            IsWaiting = true;
            try
            {
                await _reconnectAction(description);
            }
            catch (Exception)
            {
                IsWaiting = false;
                return;
            }
            // Reached only after the reconnect task completes; an exception from it clears
            // IsWaiting and skips this call.
            DAJNGJHJKKKLNHOOJABEGJANPABEHAFODJGP(description);
        }

        public CappingReconnectViewModel()
        {
        }

        private bool _isWaiting;

        private Func<UIEventDescription, Task> _reconnectAction;

        private ILinkingService _linkingService;
    }
}
