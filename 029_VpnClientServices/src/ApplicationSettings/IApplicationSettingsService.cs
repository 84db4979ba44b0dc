/*
 * Exposes each persisted setting as a Valuable whose Value callers read and assign, covering first
 * connection, premium, linking, purchase screen, email and onboarding state.
 */
using Foundation.Common.Data;
using Velbelor.Windows.Services.Linking;

namespace Velbelor.Windows.Services.ApplicationSettings
{
	/// <summary>
	/// Persistent application settings.
	/// </summary>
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
