/*
 * Plain data holder for a user's account type, remaining premium time, recurring flag and
 * device-linking counts.
 */
namespace Velbelor.Windows.Logic.User
{
    public sealed class UserInfo
    {
        public UserTypes Type { get; set; }
        public int PremiumTimeLeft { get; set; }
        public bool Recurring { get; set; }
        public bool Linked { get; set; }
        public int NumberOfLinkedDevices { get; set; }
        public int MaxNumberOfDevices { get; set; }
    }
}
