/*
 * Code-behind for the main window's own minimize, close and drag-to-move handlers, wired up from
 * the window's markup.
 */
using System.Windows;
using System.Windows.Input;

namespace Velbelor.WebInstaller.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void OnMinimizeButtonCkick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Stops the mouse event routing further. DragMove only works while the left mouse
            // button is held down.
            e.Handled = true;
            DragMove();
        }
    }
}
