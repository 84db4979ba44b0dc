/*
 * Groups application-level values, each wrapped in a Valuable: first connection, premium status,
 * device linking status, purchase screen, user email address and whether onboarding was shown.
 */
using Velbelor.Windows.Services.Linking;
using Foundation.Common.Data;

namespace Velbelor.Windows.Services.ApplicationSettings
{
    public interface IApplicationSettingsService
    {
        Valuable<bool> FirstTimeConnection { get; }
        Valuable<bool> IsPremium { get; }
        Valuable<DeviceLinkingStatus> LinkingStatus { get; }
        Valuable<string> PurchaseScreen { get; }
        Valuable<string> UserEmailAddress { get; }
        Valuable<bool> OnboardingShown { get; }
    }
}
