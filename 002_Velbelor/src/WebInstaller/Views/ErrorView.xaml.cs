using System.Windows.Controls;

namespace Velbelor.WebInstaller.Views
{
    /// <summary>
    /// Interaction logic for ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        /// <summary>
        /// Loads the layout defined in ErrorView.xaml.
        /// </summary>
        public ErrorView()
        {
            InitializeComponent();
        }
    }
}
