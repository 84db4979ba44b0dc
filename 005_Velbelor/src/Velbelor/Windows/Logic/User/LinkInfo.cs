/*
 * Holds a user's identifier with counts of linked devices and their allowed maximum.
 */
namespace Velbelor.Windows.Logic.User
{
    public sealed class LinkInfo
    {

        public int MaxNumberOfDevicesLinked { get; set; }

        public int NumberOfDevicesLinked { get; set; }

        public string UserId { get; set; }

    }
}
