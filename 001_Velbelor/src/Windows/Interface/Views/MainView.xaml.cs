/*
 * Code-behind that builds the XAML, takes its view model from Unity property injection as
 * DataContext, and passes text from each tray balloon event to Character.Say.
 */
using Velbelor.Windows.Interface.ViewModels;
using Unity;
using Prism.Events;
using Velbelor.Windows.Infrastructure.Events;


namespace Velbelor.Windows.Interface.Views
{
    public sealed partial class MainView
    {
        [Dependency] internal MainViewModel ViewModel
        {
            get => (MainViewModel)DataContext;
            set => DataContext = value;
        }

        /// <summary>
        /// Write-only: the injected aggregator is not kept, only used to subscribe Tip, with calls
        /// marshalled to the UI thread.
        /// </summary>
        [Dependency] internal IEventAggregator EventAggregator { set => value.GetEvent<TrayBalloonEvent>().Subscribe(Tip, ThreadOption.UIThread); }

        public MainView()
        {
            InitializeComponent();
        }

        private void Tip(string text) => Character.Say(text);
    }
}
