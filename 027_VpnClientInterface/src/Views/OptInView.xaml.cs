/*
 * Code-behind for the opt-in view: Unity property injection sets ViewModel, which keeps the view
 * model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class OptInView
    {
        public OptInView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal OptInViewModel ViewModel { get { return (OptInViewModel)DataContext; } set { DataContext = value; } }
    }
}
