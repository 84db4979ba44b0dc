/*
 * Code-behind for the virtual location selection view: the constructor loads the markup, and
 * Unity's property injection stores the view model in DataContext.
 */
using Vpn.Client.Interface.ViewModels;
using System.Windows.Controls;

namespace Vpn.Client.Interface.Views {
    /// <summary>
    /// Interaction logic for SelectVirtualLocationView.xaml
    /// </summary>
    public sealed partial class SelectVirtualLocationView : UserControl {
        public SelectVirtualLocationView() {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SelectVirtualLocationViewModel ViewModel {
            // Reads the view model back from DataContext with a direct cast, so another type there
            // throws.
            get { return (SelectVirtualLocationViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
