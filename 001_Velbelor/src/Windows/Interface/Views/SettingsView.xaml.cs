/*
 * Code-behind that loads the XAML and holds a Unity-injected view model as its DataContext.
 */
using Unity;
using Velbelor.Windows.Interface.ViewModels;
using System.Windows.Controls;

namespace Velbelor.Windows.Interface.Views
{
    public partial class SettingsView : UserControl
    {
        /// <summary>
        /// Setting DataContext here also passes the view model down to child elements by
        /// inheritance.
        /// </summary>
        [Dependency] internal SettingsViewModel ViewModel
        {
            get => (SettingsViewModel)DataContext;
            set => DataContext = value;
        }

        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
