/*
 * Code-behind for the subscription view: after the constructor loads the markup, Unity sets
 * ViewModel, which makes the view model the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views {
    /// <summary>
    /// Interaction logic for SubscriptionView.xaml
    /// </summary>
    public sealed partial class SubscriptionView : UserControl {
        public SubscriptionView()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SubscriptionViewModel ViewModel {
            // The view model is kept only in DataContext; reading casts it back, and a null
            // DataContext yields null.
            get { return (SubscriptionViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
