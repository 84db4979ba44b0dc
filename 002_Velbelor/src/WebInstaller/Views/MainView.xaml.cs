using System.Windows.Controls;

namespace Velbelor.WebInstaller.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Loads the layout defined in MainView.xaml.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
