/*
 * Code-behind for the bandwidth limit dialog: Unity injects the view model through ViewModel,
 * which stores it as the DataContext that the markup's bindings read.
 */
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs {
    /// <summary>
    /// Interaction logic for BandwidthLimitDialog.xaml
    /// </summary>
    public partial class BandwidthLimitDialog : UserControl {
        public BandwidthLimitDialog() {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal BandwidthLimitDialogViewModel ViewModel
        {
            // Casts DataContext back, so a DataContext of another type makes this throw.
            get { return (BandwidthLimitDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
