/*
 * Code-behind that builds the onboarding XAML and exposes its injected view model through
 * DataContext.
 */
using System.Windows.Controls;
using Unity;
using Velbelor.Windows.Interface.ViewModels;

namespace Velbelor.Windows.Interface.Views
{
	/// <summary>
	/// Interaction logic for OnboardingView.xaml
	/// </summary>
	public sealed partial class OnboardingView
	{
        /// <summary>
        /// The getter's cast throws if DataContext holds a non-null object of another type; null
        /// passes through.
        /// </summary>
        [Dependency] internal OnboardingViewModel ViewModel
        {
            get => (OnboardingViewModel)DataContext;
            set => DataContext = value;
        }

        public OnboardingView()
        {
            InitializeComponent();
        }
    }
}
