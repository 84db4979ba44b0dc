/*
 * Registers the screens with Prism and wires up how the app starts. In RegisterTypes, it registers
 * every view and dialog for region navigation, registers the trial controller and builds a chain
 * of launch strategies in Unity. Prism calls RegisterTypes before OnInitialized, so by the time
 * OnInitialized runs, the container can resolve the tray view model and the head of the launch
 * chain.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Unity.Injection;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.LaunchStrategy;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;

namespace Velbelor.Windows.Interface
{
    public sealed class InterfaceModule : IModule
    {
        /// <summary>
        /// Resolves and starts the UI pieces in a fixed order: the tray icon is initialized first,
        /// and only then does the launch strategy run.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<NotifyIconViewModel>().InitializeTray();
            containerProvider.Resolve<IApplicationLaunchStrategy>().Execute();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Views are navigated to by their type names (NavigationExtensions.NavigateTo<T>).
            containerRegistry.RegisterForNavigation<MainView>();
            containerRegistry.RegisterForNavigation<MenuView>();
            containerRegistry.RegisterForNavigation<OnboardingView>();
            containerRegistry.RegisterForNavigation<PrivacyPolicyUpdateView>();
            containerRegistry.RegisterForNavigation<OptInView>();
            containerRegistry.RegisterForNavigation<SelectVirtualLocationView>();
            containerRegistry.RegisterForNavigation<SubscriptionView>();
            containerRegistry.RegisterForNavigation<SettingsView>();
            containerRegistry.RegisterForNavigation<ExcludeDomainsView>();
            containerRegistry.RegisterForNavigation<AboutView>();
            containerRegistry.RegisterForNavigation<ContactUsView>();
            // Dialogs are navigated to in the dialog region by DialogService.Show<T>.
            containerRegistry.RegisterForNavigation<BandwidthLimitDialog>();
            containerRegistry.RegisterForNavigation<EmailVerificationDialog>();
            containerRegistry.RegisterForNavigation<ReconnectDialog>();
            containerRegistry.RegisterForNavigation<SecondOptinDialog>();
            containerRegistry.RegisterForNavigation<SignInDialog>();
            containerRegistry.RegisterForNavigation<SignOutDialog>();

            // Registered as a singleton, so every consumer resolving ITrialController shares the
            // same TrialController instance.
            containerRegistry.RegisterSingleton<ITrialController, TrialController>();

            // Launch chain: onboarding on first run, then the privacy-policy update, then the main view.
            var container = containerRegistry.GetContainer();
            // InjectionConstructor chooses the constructor matching these three arguments. The
            // first argument is a ResolvedParameter of the concrete
            // DefaultApplicationLaunchStrategy, which makes it the innermost link of the chain.
            // The typeof entries are resolved from the container as usual.
            container.RegisterType<PrivacyPolicyUpdateLaunchStrategy>(new InjectionConstructor(
                new ResolvedParameter<DefaultApplicationLaunchStrategy>(), typeof(INavigationService), typeof(IPrivacyPolicyUpdateService)));
            // The head of the chain is exposed as IApplicationLaunchStrategy, and its first
            // argument is the privacy-policy strategy registered just above. Resolution happens
            // lazily, so the order of these two registrations does not matter.
            container.RegisterType<IApplicationLaunchStrategy, OnboardingLaunchStrategy>(new InjectionConstructor(
                new ResolvedParameter<PrivacyPolicyUpdateLaunchStrategy>(), typeof(INavigationService), typeof(IApplicationSettingsService)));
        }
    }
}
