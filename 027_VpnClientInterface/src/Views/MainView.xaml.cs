/*
 * Code-behind for the main view: Unity injects the view model as DataContext and hooks
 * CharacterSayEvent so the Character control speaks published messages.
 */
using Prism.Events;
using Unity;
using Vpn.Client.Interface.Events;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class MainView
    {
        public MainView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal MainViewModel ViewModel { get { return (MainViewModel)DataContext; } set { DataContext = value; } }

        /// <summary>
        /// Write-only: when Unity injects the aggregator, the setter subscribes immediately on the
        /// UI thread and keeps no reference to the aggregator itself.
        /// </summary>
        [Dependency]
        internal IEventAggregator EventAggregator { set { value.GetEvent<CharacterSayEvent>().Subscribe(OnCharacterSayEvent, ThreadOption.UIThread); } }

        private void OnCharacterSayEvent(string message)
        {
            Character.Say(message);
        }
    }
}
