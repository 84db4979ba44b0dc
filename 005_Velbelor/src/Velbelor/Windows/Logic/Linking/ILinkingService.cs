/*
 * Declares asynchronous device linking and unlinking; unlinking reports its outcome as a bool.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Logic.Linking
{
    public interface ILinkingService
    {
        Task<LinkingResponse> TryLinkDevice();

        Task<bool> TryUnlinkDevice();
    }
}
