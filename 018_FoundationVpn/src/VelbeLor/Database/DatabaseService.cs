/*
 * Stores and reads labels (key/value pairs with a Temp flag), timestamped events and per-rule
 * repeat counters through an Entity Framework context. Every public method opens a fresh context
 * on Utility.DatabaseConnectionString, does its work, and disposes it before returning. Calls are
 * serialised on one lock object. Several methods call other public methods while holding that
 * lock, which works because C# locks are re-entrant on the same thread. Existence checks run in
 * their own short-lived context before the calling method loads the row in its own context.
 */
using Foundation.Vpn.VelbeLor.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.VelbeLor.Database
{
    /// <summary>
    /// Database service
    /// </summary>
    public sealed class DatabaseService : IDatabaseService
    {
        // Sync object
        private readonly object _obj;

        /// <summary>
        /// Database service constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseService()
        {
            // Init object
            _obj = new object();

            // Set null initializer
            System.Data.Entity.Database.SetInitializer<VelbelorContext>(null);
        }

        /// <summary>
        /// Create database
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreateDatabase()
        {
            // The constructor disables the Entity Framework initializer, so the schema is never
            // created or migrated automatically and this explicit command is the only creation
            // step shown.
            using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
            {
                // ExecuteSqlCommand returns the number of rows affected, so the method reports
                // true only when the command affected zero rows.
                return _context.Database.ExecuteSqlCommand(StringMutator.EncodeString(6722)) == 0;
            }
        }

        /// <summary>
        /// Returns all label from databse
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Label> GetAllLabels()
        {
            IEnumerable<Label> labels = null;
            lock (_obj)
            {
                // The context is disposed at the end of the block, so the rows must be loaded
                // before then.
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // ToList loads the rows now; a deferred query returned unmaterialised would
                    // fail when enumerated after the context is disposed.
                    labels = _context.Labels.ToList();
                }
            }
            return labels;
        }

        /// <summary>
        /// Return true if label exists, false otherwise
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsLabelExists(string key)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // A row with a null key never matches, so asking for a null key always returns
                    // false.
                    return _context.Labels.Any(a => a.Key != null && a.Key.Equals(key));
                }
            }
        }

        /// <summary>
        /// Updates label, returns true in case of success and false otherwise
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateLabel(string key, string value, bool temp = false)
        {
            // The lock is taken again inside IsLabelExists; this works because the same thread may
            // re-enter a lock it already holds.
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // The existence check uses its own context, separate from the one used below
                    // to load and save the row.
                    if (IsLabelExists(key) == false)
                        return false;
                    // Single requires exactly one matching row, so duplicate keys in the table
                    // make this throw.
                    var label = _context.Labels.Single(a => a.Key != null && a.Key.Equals(key));

                    label.Value = value;
                    // The temp argument defaults to false, so updating a label without passing it
                    // clears a previously set Temp flag.
                    label.Temp = temp;
                    _context.SaveChanges();
                    // A missing key returns false above and is not created; AddLabelIfNotExists is
                    // the path that inserts.
                    return true;
                }
            }
        }

        /// <summary>
        /// Add label if not exists
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddLabelIfNotExists(string key, string value, bool temp = false)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // An existing key leaves the stored value untouched and returns false, so this
                    // never overwrites a label.
                    if (IsLabelExists(key) == true)
                        return false;

                    // Create builds the entity through the context's own set before it is filled
                    // in and added.
                    var newLabel = _context.Labels.Create();
                    newLabel.Key = key;
                    newLabel.Value = value;
                    newLabel.Temp = temp;

                    _context.Labels.Add(newLabel);
                    _context.SaveChanges();
                    return true;
                }
            }
        }

        /// <summary>
        /// Execute custom query against database. Requires one column int.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExecuteQuery(string query)
        {
            bool result = false;

            try
            {
                lock (_obj)
                {
                    using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                    {
                        // SqlQuery<int> maps the first column of each result row to an int, so the
                        // query must return a single integer column.
                        var data = _context.Database.SqlQuery<int>(query);

                        // Any and First each enumerate the raw query, so the SQL is sent to the
                        // database once for each of them.
                        if (data.Any())
                        {
                            // Only the first row counts. For example, a first value of 3 gives
                            // true, while 0 or a negative number gives false.
                            result = data.First() > 0;
                        }
                    }
                }
            }
            catch { }

            // No rows, or any exception (bad SQL, a non-integer column, a connection failure),
            // leaves the result at false.
            return result;
        }

        /// <summary>
        /// Deletes label if exists
        /// </summary>
        /// <param name="key"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteLabel(string key)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // A missing key is a silent no-op rather than an error.
                    if (IsLabelExists(key) == false)
                        return;

                    // As with UpdateLabel, a duplicate key would make Single throw here.
                    var label = _context.Labels.Single(a => a.Key != null && a.Key.Equals(key));
                    _context.Labels.Remove(label);
                    _context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Return value of label if exists otherwise empty string
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLabelValue(string key)
        {
            string result = string.Empty;
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // A missing label and a label whose stored value is empty give the same result
                    // to the caller.
                    if (IsLabelExists(key) == false)
                        return string.Empty;

                    // If the stored Value is null, null is returned rather than an empty string.
                    result = _context.Labels.Single(a => a.Key != null && a.Key.Equals(key)).Value;
                    return result;
                }
            }
        }

        /// <summary>
        /// Adds new event into database
        /// </summary>
        /// <param name="key"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEvent(string key)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var newEvent = _context.Events.Create();
                    // The timestamp is in UTC because CleanupExpiredEvents compares it against
                    // DateTime.UtcNow.
                    newEvent.Created = DateTime.UtcNow;
                    // Keys are not checked for uniqueness, so repeated calls with the same key add
                    // separate rows.
                    newEvent.Key = key;

                    _context.Events.Add(newEvent);

                    _context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Deletes event
        /// </summary>
        /// <param name="key"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteEvent(string key)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (IsEventExists(key) == false)
                        return;
                    // Unlike labels, several events may share a key, and every row with that key
                    // is removed.
                    var events = _context.Events.Where(a => a.Key != null && a.Key.Equals(key));

                    // RemoveRange enumerates the query, loading the matching rows, then marks them
                    // all deleted in one SaveChanges.
                    _context.Events.RemoveRange(events);
                    _context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Cleanups expired events
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CleanupExpiredEvents()
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // This default applies only when the configuration cannot be parsed to a
                    // non-null object.
                    int eventExpirationPeriodInSec = 84100;

                    // Try to get from configuration
                    Foundation.Vpn.VelbeLor.Configuration.VelbelorConfiguration cfg = Foundation.Vpn.VelbeLor.Configuration.ConfigurationManager.GetInstance().ParseConfiguration();
                    if (cfg != null)
                        eventExpirationPeriodInSec = cfg.EventExpirationPeriod;

                    // The list is loaded up front, so deletions made through other contexts inside
                    // the loop do not disturb the enumeration.
                    foreach (var evt in _context.Events.ToList())
                    {
                        // The age is measured against the current UTC time, to match how AddEvent
                        // stamps Created.
                        var diff = DateTime.UtcNow.Subtract(evt.Created);

                        // Only strictly older events go. With a period of 84100, an event 100000
                        // seconds old is deleted, while one exactly 84100 seconds old is kept.
                        // Each deletion opens its own context under the re-entrant lock.
                        if (diff.TotalSeconds > eventExpirationPeriodInSec)
                            DeleteEvent(evt.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Return all events
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Event> GetAllEvents()
        {
            IEnumerable<Event> evnts = null;
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // The events are loaded before the context is disposed, just as in
                    // GetAllLabels.
                    evnts = _context.Events.ToList();
                }
            }
            return evnts;
        }

        /// <summary>
        /// Return true if rule exists, false otherwise
        /// </summary>
        /// <param name="ruleId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRuleExists(int ruleId)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // Rules are matched by Id only, and the Id comes from the caller.
                    return _context.Rules.Any(a => a.Id == ruleId);
                }
            }
        }

        /// <summary>
        /// Hits rule count
        /// </summary>
        /// <param name="ruleId"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HitRuleRepeatCount(int ruleId)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // The first hit inserts a row with count 1 and later hits add one each time.
                    // For example, three calls for rule 7 leave its RepeatCount at 3.
                    if (IsRuleExists(ruleId))
                    {
                        // The increment is applied to the tracked entity and written back by
                        // SaveChanges in the same context.
                        _context.Rules.Single(a => a.Id == ruleId).RepeatCount += 1;
                        _context.SaveChanges();
                    }
                    else
                    {
                        // Create new
                        var newRule = _context.Rules.Create();
                        // The row's Id is set from the caller's ruleId, so the counter stays tied
                        // to that rule number.
                        newRule.Id = ruleId;
                        newRule.RepeatCount = 1;

                        _context.Rules.Add(newRule);
                        _context.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Return count of rule hit counter
        /// </summary>
        /// <param name="ruleId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetRuleRepeatCount(int ruleId)
        {
            int result = 0;
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // An unknown rule returns 0, the same value a caller would see before any hit.
                    if (_context.Rules.Any(a => a.Id == ruleId))
                    {
                        result = _context.Rules.Single(a => a.Id == ruleId).RepeatCount;
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Return true if event exists, false otherwise
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEventExists(string key)
        {
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // Like the label check, a null key never matches.
                    return _context.Events.Any(a => a.Key != null && a.Key.Equals(key));
                }
            }
        }

        /// <summary>
        /// Deletes event by id
        /// </summary>
        /// <param name="id"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteEvent(int id)
        {
            // This overload is private and used only by CleanupExpiredEvents while that method
            // already holds the lock.
            lock (_obj)
            {
                using (var _context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // Single throws if no event has this Id, for instance if another caller
                    // removed it after the cleanup list was loaded.
                    var evnt = _context.Events.Single(a => a.Id == id);

                    _context.Events.Remove(evnt);
                    _context.SaveChanges();
                }
            }
        }
    }
}
