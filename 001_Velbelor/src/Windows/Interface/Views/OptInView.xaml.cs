/*
 * Code-behind that loads the XAML; Unity injects the view model afterwards, which becomes the
 * DataContext.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Interface.ViewModels;

namespace Velbelor.Windows.Interface.Views
{
    /// <summary>
    /// Interaction logic for OptInView.xaml
    /// </summary>
    public sealed partial class OptInView
    {
        /// <summary>
        /// Unity sets this after the constructor finishes, so no view model is assigned while
        /// InitializeComponent runs.
        /// </summary>
        [Dependency] internal OptInViewModel ViewModel
        {
            get => (OptInViewModel)DataContext;
            set => DataContext = value;
        }

        public OptInView()
        {
            InitializeComponent();
        }

    }
}
