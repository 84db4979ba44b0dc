/*
 * Code-behind for the menu view: Unity property injection sets ViewModel, which keeps the view
 * model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class MenuView
    {
        public MenuView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal MenuViewModel ViewModel { get { return (MenuViewModel)DataContext; } set { DataContext = value; } }
    }
}
