/*
 * User email and device-linking operations, plus a link status enum.
 */
namespace Foundation.Vpn.VelbeLor.User
{
    public interface IUserService
    {
        void GetDeviceId(bool autoSaveToSettings = true);
        void SendUserEmail(string emailAddress);
        void RemoveEmail();
        void UnlinkTheDevice();
    }

    public enum DeviceLinkingStatus : byte
    {
        /// <summary>
        /// Starts at 1, so the others are 2 and 3; zero is unnamed.
        /// </summary>
        NotLinked = 1,
        WaitingConfirmation,
        Confirmed
    }
}
