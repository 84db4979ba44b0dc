/*
 * Declares device ID retrieval, email sending and removal, and device unlinking for the user.
 */
using Velbelor.Windows.Common.Entities;

namespace Velbelor.Windows.Logic.User
{
    public interface IUserService
    {
        void GetDeviceId(bool autoSaveToSettings = true);

        void SendUserEmail(string emailAddress);

        void RemoveEmail();

        void UnlinkTheDevice();
    }
}
