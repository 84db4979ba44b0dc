/*
 * Code-behind that builds the XAML in the constructor and relies on Unity to inject the view
 * model, which is kept as DataContext.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Interface.ViewModels;

namespace Velbelor.Windows.Interface.Views
{
    /// <summary>
    /// Interaction logic for SubscriptionView.xaml
    /// </summary>
    public sealed partial class SubscriptionView
    {
        /// <summary>
        /// Unity fills this only when the view is resolved or built up through the container;
        /// constructing it directly leaves it null.
        /// </summary>
        [Dependency] internal SubscriptionViewModel ViewModel
        {
            get => (SubscriptionViewModel)DataContext;
            set => DataContext = value;
        }

        public SubscriptionView()
        {
            InitializeComponent();
        }
    }
}
