/*
 * Tracker settings: whether unsent events are dropped, and a storage check interval.
 */
namespace Foundation.Vpn.VelbeLor.Gpr
{
    public interface IEventTrackerConfiguration
    {
        bool DropNotSentEvents { get; set; }

        int CheckStorageInterval { get; set; }
    }
}
