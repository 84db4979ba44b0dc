/*
 * Declares an asynchronous query for privacy policy update info and a call that marks the privacy
 * policy popup as shown.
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
