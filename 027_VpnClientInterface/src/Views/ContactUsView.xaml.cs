/*
 * Code-behind for the contact view: Unity property injection sets ViewModel, which keeps the view
 * model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class ContactUsView
    {
        public ContactUsView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal ContactUsViewModel ViewModel { get { return (ContactUsViewModel)DataContext; } set { DataContext = value; } }
    }
}
