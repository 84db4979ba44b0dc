/*
 * Code-behind for the privacy-policy update view: Unity property injection sets ViewModel, which
 * keeps the view model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public partial class PrivacyPolicyUpdateView
    {
        public PrivacyPolicyUpdateView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal PrivacyPolicyUpdateViewModel ViewModel { get { return (PrivacyPolicyUpdateViewModel)DataContext; } set { DataContext = value; } }
    }
}
