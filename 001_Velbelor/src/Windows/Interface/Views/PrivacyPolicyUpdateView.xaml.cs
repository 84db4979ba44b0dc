/*
 * Code-behind whose view model is injected by Unity and stored as DataContext for the XAML
 * bindings.
 */
using Unity;
using Velbelor.Windows.Interface.ViewModels;
using System.Windows.Controls;

namespace Velbelor.Windows.Interface.Views
{
    public partial class PrivacyPolicyUpdateView : UserControl
    {
        /// <summary>
        /// Assigning replaces DataContext, so bindings re-evaluate against the new view model.
        /// </summary>
        [Dependency] internal PrivacyPolicyUpdateViewModel ViewModel
        {
            get => (PrivacyPolicyUpdateViewModel)DataContext;
            set => DataContext = value;
        }

        public PrivacyPolicyUpdateView()
        {
            InitializeComponent();
        }
    }
}
