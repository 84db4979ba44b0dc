using System.Threading.Tasks;

namespace Vpn.Client.Services.PrivacyPolicyUpdate
{
	public interface IPrivacyPolicyUpdateService
	{
		/// <summary>
		/// Marks the popup shown so later queries can suppress it.
		/// </summary>
		void SetPrivacyPolicyPopupShown();
		Task<PrivacyPolicyUpdateInfo> QueryPrivacyPolicyUpdateInfo();
	}
}
