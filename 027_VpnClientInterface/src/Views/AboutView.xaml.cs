/*
 * Code-behind for the about view: Unity property injection sets ViewModel, which keeps the view
 * model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class AboutView
    {
        public AboutView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal AboutViewModel ViewModel { get { return (AboutViewModel)DataContext; } set { DataContext = value; } }
    }
}
