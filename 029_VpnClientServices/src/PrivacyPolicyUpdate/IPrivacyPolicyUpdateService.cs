/*
 * Marks the privacy policy popup shown and asynchronously queries update information.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.PrivacyPolicyUpdate
{
	public interface IPrivacyPolicyUpdateService
	{
		void SetPrivacyPolicyPopupShown();
		Task<PrivacyPolicyUpdateInfo> QueryPrivacyPolicyUpdateInfo();
	}
}
