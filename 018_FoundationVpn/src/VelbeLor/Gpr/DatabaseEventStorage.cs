/*
 * Implements IEventStorage by passing each call to IGprDatabaseService inside one shared lock, so
 * peeks, pops, inserts, counts and trimming never overlap. A System.Threading.Timer, rebuilt
 * whenever DropEventsInterval is set, calls DropOldEvents with MaxEventsToStore under that same
 * lock. An interval of zero or less disposes the timer and stops trimming.
 */
using System.Threading;

namespace Foundation.Vpn.VelbeLor.Gpr
{
    public class DatabaseEventStorage : IEventStorage
    {
        readonly IGprDatabaseService _databaseService;
        readonly object _dbLocker = new object();

        Timer _dropEventsTimer;

        int _dropEventsInterval = DefaultDropEventsInterval;

        const int DefaultDropEventsInterval = 60*1000;
        
        public DatabaseEventStorage(IGprDatabaseService databaseService)
        {
            _databaseService = databaseService;

            // Assigning through the property, not the field, is what creates the first timer, at
            // 60*1000 ms.
            DropEventsInterval = DefaultDropEventsInterval;
        }

        public int DropEventsInterval
        {
            get { return _dropEventsInterval; }
            set
            {
                _dropEventsInterval = value;
                ConfigureDropEventsTimer(_dropEventsInterval);
            }
        }

        public int MaxEventsToStore { get; set; }

        public GprEvent PeekEvent()
        {
            GprEvent ev;
            lock (_dbLocker)
            {
                ev = _databaseService.GetOldestEvent();
            }
            return ev;
        }

        /// <summary>
        /// Reading and removing inside one lock keeps another thread from removing the event
        /// between the two calls.
        /// </summary>
        public GprEvent PopEvent()
        {
            GprEvent ev;
            lock (_dbLocker)
            {
                ev = _databaseService.GetOldestEvent();
                _databaseService.RemoveOldestEvent();
            }
            return ev;
        }

        public void PushEvent(GprEvent gprEvent)
        {
            lock (_dbLocker)
            {
                _databaseService.InsertEvent(gprEvent);
            }
        }

        public int GetStoredEventsCount()
        {
            int count;
            lock (_dbLocker)
            {
                count = _databaseService.GetEventsCount();
            }
            return count;
        }

        void ConfigureDropEventsTimer(int duration)
        {
            if (_dropEventsInterval <= 0)
            {
                //stop timer if it is created
                try
                {
                    _dropEventsTimer?.Dispose();
                }
                catch
                {
                }
                return;
            }

            _dropEventsTimer?.Dispose();
            // The first tick comes after one interval, then repeats each interval on a thread-pool
            // thread, which is why the callback takes the lock.
            _dropEventsTimer = new Timer(
                _ =>
                {
                    lock (_dbLocker)
                    {
                        // MaxEventsToStore starts at 0, so ticks do nothing until a positive limit
                        // is set.
                        if (MaxEventsToStore > 0)
                        {
                            _databaseService.DropOldEvents(MaxEventsToStore);
                        }
                    }
                },
                null, duration, duration);
        }
    }
}
