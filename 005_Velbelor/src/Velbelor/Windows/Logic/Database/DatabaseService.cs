/*
 * Provides the program's persistence layer over an Entity Framework context: string labels keyed
 * by name, timestamped key events, per-rule repeat counters and a queue of binary-serialized
 * GprEvent objects. Every method opens its own short-lived VelbelorContext on
 * Utility.DatabaseConnectionString and disposes it before returning, so no entity is tracked
 * between calls. Most methods take the shared _lockMe lock first. Because C# locks are reentrant
 * on the same thread, a locked method can call another locked helper such as IsLabelExists or
 * RemoveEventInternal, which opens a second context, without deadlocking.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Velbelor.Windows.Common;
using Velbelor.Windows.Common.GPR;
using Velbelor.Windows.Logic.Configuration;

namespace Velbelor.Windows.Logic.Database
{
    public sealed class DatabaseService : IDatabaseService, IGprDatabaseService
    {
        #region Constructors

        /// <summary>
        /// Passing null as the initializer turns off Entity Framework's automatic database
        /// initialization for VelbelorContext. Schema setup is then left to CreateDatabase and its
        /// raw SQL.
        /// </summary>
        public DatabaseService()
        {
            System.Data.Entity.Database.SetInitializer<VelbelorContext>(null);
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Builds one CREATE TABLE IF NOT EXISTS statement for the Label table and runs it. The
        /// method returns true only when the provider reports 0 from ExecuteSqlCommand. It creates
        /// no other table and does not take _lockMe.
        /// </summary>
        public bool CreateDatabase()
        {
            using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
            {
                var cm = "CREATE TABLE IF NOT EXISTS [Label] (";
                var k2 = "[Id] integer  NOT NULL PRIMARY KEY,";
                var k4 = "[Key] nvarchar(512)  NULL,";
                var k6 = "[Value] nvarchar(512)  NULL,";
                var k8 = "[Temp] bit  NOT NULL)";

                var result = context.Database.ExecuteSqlCommand(cm + k2 + k4 + k6 + k8);
                return result == 0;
            }
        }

        /// <summary>
        /// Copies every label row into a list while the context is still open. The caller gets
        /// materialized objects that stay usable after the context is disposed.
        /// </summary>
        public IEnumerable<Label> GetAllLabels()
        {
            var result = default(List<Label>);
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    result = context.Labels.ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// Tests for a row whose non-null Key equals the given key. UpdateLabel,
        /// AddLabelIfNotExists, DeleteLabel and GetLabelValue all call it while already holding the
        /// lock.
        /// </summary>
        public bool IsLabelExists(string key)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    return context.Labels.Any(e => e.Key != null && e.Key.Equals(key));
                }
            }
        }

        /// <summary>
        /// Returns false, and writes nothing, when no label has the key. Otherwise it overwrites
        /// both Value and Temp, so leaving temp out resets Temp to false. Single throws if two rows
        /// share the key; AddLabelIfNotExists keeps keys unique for rows added through this class.
        /// </summary>
        public bool UpdateLabel(string key, string value, bool temp = false)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (!IsLabelExists(key)) return false;

                    var label = context.Labels.Single(e => e.Key != null && e.Key.Equals(key));
                    label.Value = value;
                    label.Temp = temp;
                    context.SaveChanges();
                    return true;
                }
            }
        }

        /// <summary>
        /// Inserts a new label only when the key is absent and reports whether it inserted. The
        /// existence check and the insert both run under the same lock, so two callers in this
        /// process cannot both add the same key.
        /// </summary>
        public bool AddLabelIfNotExists(string key, string value, bool temp = false)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (IsLabelExists(key)) return false;

                    var l = context.Labels.Create();
                    l.Key = key;
                    l.Value = value;
                    l.Temp = temp;
                    context.Labels.Add(l);
                    context.SaveChanges();
                    return true;
                }
            }
        }

        /// <summary>
        /// Runs arbitrary SQL that is expected to return integers. The method returns true only if
        /// a first row exists and its value is above 0; for example, a count query yielding 3 gives
        /// true and one yielding 0 gives false. Any exception, including a query whose result can't
        /// map to int, is swallowed and yields false.
        /// </summary>
        public bool ExecuteQuery(string query)
        {
            var result = false;

            try
            {
                lock (_lockMe)
                {
                    using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                    {
                        var value = context.Database.SqlQuery<int>(query);
                        if (value.Any())
                        {
                            result = value.First() > 0;
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Does nothing when the key is missing; otherwise it removes the single matching label.
        /// </summary>
        public void DeleteLabel(string key)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (!IsLabelExists(key)) return;

                    var l = context.Labels.Single(e => e.Key != null && e.Key.Equals(key));
                    context.Labels.Remove(l);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the key is absent. When the row exists, its stored Value is
        /// returned as-is, which may itself be null.
        /// </summary>
        public string GetLabelValue(string key)
        {
            var result = string.Empty;
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (!IsLabelExists(key)) return string.Empty;

                    result = context.Labels.Single(e => e.Key != null && e.Key.Equals(key)).Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Always inserts a new row stamped with the current UTC time, even when events with the
        /// same key already exist. Several events can therefore share one key.
        /// </summary>
        public void AddEvent(string key)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var dbEvent = context.Events.Create();
                    dbEvent.Created = DateTime.UtcNow;
                    dbEvent.Key = key;
                    context.Events.Add(dbEvent);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Removes every event row carrying the key, not just one, in a single SaveChanges.
        /// </summary>
        public void DeleteEvent(string key)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (!IsEventExists(key)) return;

                    var events = context.Events.Where(e => e.Key != null && e.Key.Equals(key));
                    context.Events.RemoveRange(events);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Reads the expiration period from configuration when parsing succeeds, otherwise keeps
        /// the built-in default. An event is removed once its age in seconds is strictly greater
        /// than that period: with the default, an event created 90000 seconds ago is removed and
        /// one created 80000 seconds ago is kept. Rows are loaded with ToList first, and each is
        /// deleted through RemoveEventInternal in its own context.
        /// </summary>
        public void CleanupExpiredEvents()
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    // Get events expiration period in seconds
                    var expirationPeriod = 84100;
                    var configuration = ConfigurationManager.GetInstance().ParseConfiguration();
                    if (configuration != null)
                    {
                        expirationPeriod = configuration.EventExpirationPeriod;
                    }

                    foreach (var ev in context.Events.ToList())
                    {
                        if (DateTime.UtcNow.Subtract(ev.Created).TotalSeconds > expirationPeriod)
                        {
                            RemoveEventInternal(ev.Id);
                        }
                    }
                }
            }
        }

        // get events rows
        public IEnumerable<Event> GetAllEvents()
        {
            var result = default(List<Event>);
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    result = context.Events.ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether a rule counter row exists for the id.
        /// </summary>
        public bool IsRuleExists(int ruleId)
        {
            var result = false;

            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    result = context.Rules.Any(e => e.Id == ruleId);
                }
            }

            return result;
        }

        /// <summary>
        /// Acts as an upsert. An existing counter is incremented, for example from 4 to 5. A
        /// missing rule gets a new row with the caller's id and a count of 1.
        /// </summary>
        public void HitRuleRepeatCount(int ruleId)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (IsRuleExists(ruleId))
                    {
                        var rule = context.Rules.Single(e => e.Id == ruleId);
                        rule.RepeatCount = rule.RepeatCount + 1;
                        context.SaveChanges();
                        return;
                    }

                    var r = context.Rules.Create();
                    r.Id = ruleId;
                    r.RepeatCount = 1;
                    context.Rules.Add(r);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns 0 for a rule that has no row, so 'never hit' and 'missing' look the same to
        /// callers.
        /// </summary>
        public int GetRuleRepeatCount(int ruleId)
        {
            var repeatCount = 0;
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    if (context.Rules.Any(e => e.Id == ruleId))
                    {
                        repeatCount = context.Rules.Single(e => e.Id == ruleId).RepeatCount;
                    }
                }
            }

            return repeatCount;
        }

        /// <summary>
        /// Serializes the event with BinaryFormatter into memory, then copies the bytes into the
        /// row's Data. If serialization throws, the method returns before anything is added, so the
        /// event is dropped silently. The stream is rewound before reading because writing leaves
        /// its position at the end.
        /// </summary>
        public void InsertEvent(GprEvent ev)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var dbEvent = context.DbGprEvents.Create();

                    using (var stream = new MemoryStream())
                    {
                        try
                        {
                            var formatter = new BinaryFormatter();
                            formatter.Serialize(stream, ev);
                        }
                        catch
                        {
                            return;
                        }

                        var length = stream.Length;
                        dbEvent.Data = new byte[length];
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Read(dbEvent.Data, 0, (int) length);
                    }

                    context.DbGprEvents.Add(dbEvent);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Reads the first GprEvent row the query returns and deserializes its Data. The method
        /// returns null when the table is empty, when deserialization throws, or when the result is
        /// not a GprEvent. The row stays in the table; RemoveOldestEvent deletes it in a separate
        /// call.
        /// </summary>
        public GprEvent GetOldestEvent()
        {
            using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
            {
                var eventRow = context.DbGprEvents.FirstOrDefault();
                if (eventRow == null) return null;

                var formatter = new BinaryFormatter();
                using (var stream = new MemoryStream(eventRow.Data))
                {
                    try
                    {
                        var ev = formatter.Deserialize(stream) as GprEvent;
                        return ev;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the row that FirstOrDefault returns, the same query GetOldestEvent uses, and
        /// does nothing when the table is empty.
        /// </summary>
        public void RemoveOldestEvent()
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var eventRow = context.DbGprEvents.FirstOrDefault();
                    if (eventRow == null) return;

                    context.DbGprEvents.Remove(eventRow);
                    context.SaveChanges();
                }
            }
        }

        public int GetEventsCount()
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    return context.DbGprEvents.Count();
                }
            }
        }

        /// <summary>
        /// Computes how many rows exceed eventsToKeep and removes that many taken from the front of
        /// the query. For example, with 10 rows and eventsToKeep 3, dropCount is 7 and seven rows
        /// go. When the count is at or below the limit, nothing changes.
        /// </summary>
        public void DropOldEvents(int eventsToKeep)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var count = context.DbGprEvents.Count();
                    var dropCount = count - eventsToKeep;
                    if (dropCount <= 0) return;

                    var oldEvents = context.DbGprEvents.Take(dropCount);
                    context.DbGprEvents.RemoveRange(oldEvents);
                    context.SaveChanges();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Same key test as IsLabelExists, applied to the Events table; DeleteEvent calls it while
        /// holding the lock.
        /// </summary>
        public bool IsEventExists(string key)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    return context.Events.Any(e => e.Key != null && e.Key.Equals(key));
                }
            }
        }

        /// <summary>
        /// Deletes one event by primary key; Single throws if the id no longer exists.
        /// CleanupExpiredEvents calls it while already holding the lock.
        /// </summary>
        private void RemoveEventInternal(int id)
        {
            lock (_lockMe)
            {
                using (var context = new VelbelorContext(Utility.DatabaseConnectionString))
                {
                    var ev = context.Events.Single(e => e.Id == id);
                    context.Events.Remove(ev);
                    context.SaveChanges();
                }
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Guards every method here except CreateDatabase and GetOldestEvent.
        /// </summary>
        private readonly object _lockMe = new object();

        #endregion
    }
}
