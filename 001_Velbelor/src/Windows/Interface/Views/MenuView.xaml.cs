/*
 * Code-behind that loads the XAML and receives its view model by Unity property injection, storing
 * it as DataContext so bindings resolve against it.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Interface.ViewModels;

namespace Velbelor.Windows.Interface.Views
{
    public sealed partial class MenuView
    {
        [Dependency] internal MenuViewModel ViewModel
        {
            get => (MenuViewModel)DataContext;
            set => DataContext = value;
        }

        public MenuView()
        {
            InitializeComponent();
        }
    }
}
