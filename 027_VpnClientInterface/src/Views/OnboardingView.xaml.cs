/*
 * Code-behind for the onboarding view: Unity property injection sets ViewModel, which keeps the
 * view model as DataContext for bindings.
 */
using Unity;
using Vpn.Client.Interface.ViewModels;

namespace Vpn.Client.Interface.Views
{
    public sealed partial class OnboardingView
    {
        public OnboardingView()
        {
            InitializeComponent();
        }

        [Dependency]
        internal OnboardingViewModel ViewModel { get { return (OnboardingViewModel)DataContext; } set { DataContext = value; } }
    }
}
