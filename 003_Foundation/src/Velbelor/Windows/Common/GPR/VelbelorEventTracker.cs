using Foundation.Common;
using Newtonsoft.Json;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Provides an API to track arbitrary event in the Google Analytics for Proxies system
    /// </summary>
    public class VelbelorEventTracker : IEventTracker
    {
        /// <summary>
        /// The logger used for tracing the GPR operations
        /// </summary>
        static Logger logger;

        /// <summary>
        /// Counts events since the last app-start event; reset to zero by that event and stamped
        /// onto every payload as a global property, so it is shared by all tracker instances.
        /// </summary>
        static long eventsSinceLastSession;

        /// <summary>
        /// Holds the globally setup properties like device id, country, test id, etc
        /// </summary>
        private static readonly IDictionary<string, object> any = new ConcurrentDictionary<string, object>();

        private readonly IEventStorage eventStorage;
        private readonly object @lock = new object();

        private int checkStorageInterval;
        private Timer timer;

        private string endpointUrl = Constants.EventTrackerEndpointProductionUrl;
        private string[] fallbackUrls = new string[]
        {
            Constants.EventTrackerFallbackUrlOne,
            Constants.EventTrackerFallbackUrlTwo,
            Constants.EventTrackerFallbackUrlThree
        };

        /// <summary>
        /// This flag is raised when the tracker decided not to store the events
        /// E.g. because of the storage capacity limitation
        /// </summary>
        private bool dropNotSentEvents;

        public VelbelorEventTracker(IEventStorage eventStorage, bool logEvents)
        {
            this.eventStorage = eventStorage;
            CheckStorageInterval = (int)TimeSpan.FromSeconds(30).TotalMilliseconds;
            ConfigureLogger(logEvents);
        }

        /// <summary>
        /// A primary endpoint that GPR uses for tracking future events
        /// </summary>
        public string EndpointUrl
        {
            get => endpointUrl;

            set => endpointUrl = value;
        }

        /// <summary>
        /// A set of fallback URLs that are used to try to submit an event
        /// if ever that event has not been submitted using the primary endpoint
        /// </summary>
        public string[] FallbackUrls
        {
            get => fallbackUrls;

            set => fallbackUrls = value;
        }

        /// <summary>
        /// Could be set to true if VPN service can not connect to the cloud by the proper reason
        /// i.e. the application host is restricted in accessing the web without preset proxy credentials
        /// </summary>
        public bool DropNotSentEvents
        {
            get => dropNotSentEvents;
            set => dropNotSentEvents = value;
        }

        public int CheckStorageInterval
        {
            get => checkStorageInterval;

            set
            {
                checkStorageInterval = value;
                InitiateCheckStorage(value);
            }
        }

        /// <summary>
        /// Tracks the event having the given name including the named payload
        /// </summary>
        /// <param name="eventName">The name of the event</param>
        /// <param name="payload">A dictionary of arbitrary payload items</param>
        public void Track(string eventName, IDictionary<string, object> payload)
        {
            SetupEventsSequence(eventName);

            // Builder.Add throws on a duplicate key, so a payload key that matches a global
            // property makes Track throw and the event is neither sent nor stored.
            var eventData = ImmutableDictionary.CreateBuilder<string, object>();

            foreach (var item in payload)
            {
                eventData.Add(item.Key, item.Value);
            }

            // Global properties are copied after the payload and include the sequence counter just
            // set by SetupEventsSequence, so each event carries the counter value of its own call.
            foreach (var item in any)
            {
                eventData.Add(item.Key, item.Value);
            }

            var gprEvent = new GprEvent(eventName, eventData);

            var eventWasTracked = TrackEvent(gprEvent);

            // Failed events are queued only when dropping is off; otherwise a send failure loses
            // the event.
            if (!eventWasTracked && !DropNotSentEvents)
            {
                // Shares the lock with the storage retry pass so a new failure is not pushed while
                // the queue is being drained.
                lock (@lock)
                {
                    eventStorage.PushEvent(gprEvent);
                }
            }
        }

        /// <summary>
        /// Atomically submit an event having the given name and payload to the GPR
        /// Useful for sending the events in the background
        /// </summary>
        /// <param name="eventName">The name of the event which going to be save in the GPR</param>
        /// <param name="payload">The payload of the event to be submitted</param>
        /// <returns>A task that keeps the progress of this operation</returns>
        public Task TrackAsync(string eventName, IDictionary<string, object> payload)
        {
            // Runs Track on a pool thread; exceptions from Track surface only through the returned
            // task.
            return Task.Factory.StartNew(() => Track(eventName, payload));
        }

        /// <summary>
        /// Updates the number of events tracked since the last application start
        /// </summary>
        /// <param name="eventName">The name of the event being tracked</param>
        private static void SetupEventsSequence(string eventName)
        {
            // The app-start event resets the counter to 0, so it is stamped with 0 and the next
            // event gets 1.
            if (string.Equals(eventName, Constants.AppStartTriggerName))
            {
                eventsSinceLastSession = 0;
            }
            else
            {
                eventsSinceLastSession++;
            }

            AddGlobalProperty(Constants.EventsSinceLastSessionKeyName, eventsSinceLastSession);
        }

        /// <summary>
        /// Static logger: each tracker constructed replaces it, and with logging enabled the file
        /// target and rule are added again per construction.
        /// </summary>
        private static void ConfigureLogger(bool logEvents)
        {
            if (logEvents)
            {
                var target = new FileTarget
                {
                    Name = "DefaultFileTarget",
                    FileName = Layout.FromString("${basedir}/trace.log"),
                    Layout = Layout.FromString("${longdate} ${level:uppercase=true:padding=-5} ${logger} - ${message}")
                };

                LogManager.Configuration.AddTarget(target);
                // Inserted first and marked Final so trace messages from this logger stop at the
                // file target and do not reach later rules.
                LogManager.Configuration.LoggingRules.Insert(0, new LoggingRule("DefaultPipeTarget", LogLevel.Trace,
                    LogLevel.Error,
                    target)
                {
                    Final = true
                });

                LogManager.ReconfigExistingLoggers();
                logger = LogManager.GetLogger("DefaultPipeTarget");
            }
            else
            {
                logger = LogManager.CreateNullLogger();
            }
        }

        private static void LogEvent(GprEvent _event)
        {
            var eventLog = new StringBuilder();
            eventLog.AppendLine($"Tracking GPR Event {_event.EventName}: ");

            foreach (var pair in _event.Payload.Keys)
            {
                eventLog.AppendLine($"\t t\"{pair}\":{JsonConvert.SerializeObject(_event.Payload[pair])}");
            }

            var message = eventLog.ToString();
            logger.Trace(message);
        }

        /// <summary>
        /// A positive interval restarts the timer with that period and first delay; zero or
        /// negative only stops it.
        /// </summary>
        private void InitiateCheckStorage(int interval)
        {
            if (interval > 0)
            {
                timer?.Dispose();
                timer = new Timer(CheckStorageThread, null, interval, interval);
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

        public static void AddGlobalProperty(string name, object value)
        {
            any[name] = value;
        }

        public static object GetGlobalProperty(string name)
        {
            return any.TryGetValue(name, out var val) ? val : null;
        }

        /// <summary>
        /// Tries the primary URL, then each fallback in order until one answers OK; any exception
        /// counts as not sent.
        /// </summary>
        private bool TrackEvent(GprEvent gprEvent)
        {
            LogEvent(gprEvent);

            var eventWasTracked = false;

            try
            {
                var eventJson = SerializeEvent(gprEvent);
                if (TryTrackingEventInternal(EndpointUrl, eventJson))
                {
                    eventWasTracked = true;
                }
                else if (FallbackUrls.Any(fallbackUrl => TryTrackingEventInternal(fallbackUrl, eventJson)))
                {
                    eventWasTracked = true;
                }
            }
            catch
            {
                // Just Catch
            }

            return eventWasTracked;
        }

        /// <summary>
        /// Attempt to track the given GPR event JSON data submitting it to the GPR
        /// Return if submission ended up with success
        /// </summary>
        /// <param name="trackingUrl">The URL the event is submitted to</param>
        /// <param name="eventJson">The event serialized as JSON</param>
        /// <returns>True if the server answered with OK</returns>
        private bool TryTrackingEventInternal(string trackingUrl, string eventJson)
        {
            var eventTracked = false;
            try
            {
                var eventBytes = Encoding.UTF8.GetBytes(eventJson);
                var request = WebRequest.Create(trackingUrl);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = eventBytes.Length;

                var stream = request.GetRequestStream();
                stream.Write(eventBytes, 0, eventBytes.Length);
                stream.Close();

                var response = (HttpWebResponse)request.GetResponse();
                // Only a 200 status counts as tracked; other success codes are treated as a
                // failure and the event is queued.
                eventTracked = response.StatusCode == HttpStatusCode.OK;
                response.Close();
            }
            catch
            {
            }

            return eventTracked;
        }

        private string SerializeEvent(GprEvent gprEvent)
        {
            return JsonConvert.SerializeObject(gprEvent);
        }

        /// <summary>
        /// Retries stored events oldest first and stops at the first failure so order is kept and
        /// the rest wait for the next tick.
        /// </summary>
        private void CheckStorageThread(object _)
        {
            lock (@lock)
            {
                // The count is read once, so events pushed by other processes during this pass
                // wait for the next tick.
                var count = eventStorage.GetStoredEventsCount();
                for (var i = 0; i < count; i++)
                {
                    var peeked = eventStorage.PeekEvent();
                    if (!TrackEvent(peeked))
                    {
                        break;
                    }

                    // Removed only after a successful send, so an event that fails stays at the
                    // head for the next retry.
                    eventStorage.PopEvent();
                }
            }
        }
    }
}
