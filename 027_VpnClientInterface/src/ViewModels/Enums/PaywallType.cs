/*
 * Paywall kinds; a default-initialised value is General, the first member.
 */
namespace Velbelor.Windows.Interface.ViewModels.Enums
{
	internal enum PaywallType
	{
		General,
		Location,
		Bandwidth
	}
}
