using System;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Linking
{
    // Provides linking service.
    public interface ILinkingService
    {
        // Links device to user account.
        Task LinkDevice(string email, Action<string> trackingAction);

        // Unlinks device from user account.
        Task UnlinkDevice();
    }
}
