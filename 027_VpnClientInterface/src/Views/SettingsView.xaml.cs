/*
 * Code-behind for the settings view; the injected view model is stored as DataContext, which the
 * markup binds to.
 */
using Vpn.Client.Interface.ViewModels;
using System.Windows.Controls;

namespace Vpn.Client.Interface.Views {
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl {
        public SettingsView() {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SettingsViewModel ViewModel {
            // The getter casts DataContext and throws if something else replaced it.
            get { return (SettingsViewModel) DataContext; }
            set { DataContext = value; }
        }
    }
}
