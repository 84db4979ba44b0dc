/*
 * Code-behind for the excluded-domains view: Unity property injection sets ViewModel, which keeps
 * the view model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public partial class ExcludeDomainsView
    {
        public ExcludeDomainsView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal ExcludeDomainsViewModel ViewModel { get { return (ExcludeDomainsViewModel)DataContext; } set { DataContext = value; } }
    }
}
