/*
 * Modal window shown while the installer runs in the background; it only loads its XAML layout.
 */
using System.Windows;

namespace Velbelor.Windows.Updater
{
    /// <summary>
    /// Interaction logic for LoadingView.xaml
    /// </summary>
    public sealed partial class LoadingView : Window
    {
        public LoadingView()
        {
            InitializeComponent();
        }
    }
}
