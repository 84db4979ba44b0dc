/*
 * Persistence calls behind DatabaseEventStorage: insert, read or remove the oldest, count, and
 * trim events.
 */
namespace Foundation.Vpn.VelbeLor.Gpr
{
    public interface IGprDatabaseService
    {
        void InsertEvent(GprEvent ev);
        GprEvent GetOldestEvent();
        void RemoveOldestEvent();
        int GetEventsCount();
        void DropOldEvents(int eventsToKeep);
    }
}
