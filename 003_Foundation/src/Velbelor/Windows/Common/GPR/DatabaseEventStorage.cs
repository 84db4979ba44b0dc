/*
 * Queues events in a database reached through IGprDatabaseService, with every database call made
 * under one shared lock. Peek, pop, push and count each forward to the database inside that lock.
 * A timer, restarted each time DropEventsInterval is set, periodically trims the database to
 * MaxEventsToStore under the same lock.
 */
using System.Threading;

namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Represents the storage facility that tries to store events on the storage
    /// shared between all the service instances (processes) that consume this service (shared library)
    /// </summary>
    public class DatabaseEventStorage : IEventStorage
    {
        private readonly IGprDatabaseService databaseService;
        private readonly object lockHandle;
        private int dropEventsInterval;
        private Timer timer;
        private int maxEventsToStore;

        public DatabaseEventStorage(IGprDatabaseService databaseService)
        {
            lockHandle = new object();
            dropEventsInterval = 1000 * 60;
            this.databaseService = databaseService;

            // Going through the property, not just the field, is what starts the drop timer; both
            // assignments give 60000 ms.
            DropEventsInterval = (int)System.TimeSpan.FromMinutes(1).TotalMilliseconds;
        }

        public int DropEventsInterval
        {
            get => dropEventsInterval;

            set
            {
                dropEventsInterval = value;
                InitiateDropEvents(dropEventsInterval);
            }
        }

        public int MaxEventsToStore
        {
            get => maxEventsToStore;
            set => maxEventsToStore = value;
        }

        public GprEvent PeekEvent()
        {
            GprEvent result;
            lock (lockHandle)
            {
                result = databaseService.GetOldestEvent();
            }
            return result;
        }

        public GprEvent PopEvent()
        {
            GprEvent result;
            lock (lockHandle)
            {
                // Reading and then removing inside one lock means no other call on this instance
                // can run between the two steps.
                result = databaseService.GetOldestEvent();
                databaseService.RemoveOldestEvent();
            }
            return result;
        }

        public void PushEvent(GprEvent gprEvent)
        {
            lock (lockHandle)
            {
                databaseService.InsertEvent(gprEvent);
            }
        }

        public int GetStoredEventsCount()
        {
            int result;
            lock (lockHandle)
            {
                result = databaseService.GetEventsCount();
            }
            return result;
        }

        private void InitiateDropEvents(int interval)
        {
            // The setter has already stored the interval, so this tests the new value; zero or
            // negative disposes any running timer and starts none.
            if (dropEventsInterval > 0)
            {
                timer?.Dispose();
                timer = new Timer(DropEventsThread, null, interval, interval);
            }
            else
            {
                try
                {
                    timer?.Dispose();
                }
                catch
                {
                }
            }
        }

        private void DropEventsThread(object _)
        {
            lock (lockHandle)
            {
                // MaxEventsToStore starts at 0, so each tick does nothing until a positive limit
                // is assigned.
                if (MaxEventsToStore > 0)
                {
                    databaseService.DropOldEvents(MaxEventsToStore);
                }
            }
        }
    }
}
