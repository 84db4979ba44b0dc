/*
 * Reports the life of a VPN connection as tracking events. An attempt event is sent when a
 * connection succeeds, fails or is canceled. A status event is sent once the link has run 30
 * seconds, or earlier if it ends first, and a session end plus a summary are sent on disconnect.
 * Each report method and the timer callback take a one-slot semaphore, so they run one at a time.
 * The nested PersistedState holds the attempt data, domains, traffic counts and a flag state, and
 * it is saved to local storage after most steps so the next constructor can close out a session
 * that a process exit cut off.
 */
using System;
using System.Threading.Tasks;
using Velbelor.Windows.Interface;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using System.Threading;
using System.Linq;
using Velbelor.Windows.Common;
using Velbelor.Windows.Interface.ReportingEvents;
using NLog;
using Foundation.Common.Data;
using System.Collections.Immutable;
using Foundation.Common.Serialization;
using System.Runtime.Serialization;
using Velbelor.Windows.Interface.Common;
using Foundation.Vpn.VelbeLor.Gpr;
using System.Text;
using Foundation.Vpn.VelbeLor;

namespace ConnectionReporting
{
    internal partial class ConnectionReporter
    {
        /// <summary>
        /// Opened by ReportConnected from the attempt event and reused for the end and summary
        /// events. It is null until then, and TrackSessionEndAsync builds one itself when it closes
        /// a session stored by an earlier process.
        /// </summary>
        private ConnectionSessionEvent sessionEvent;
        /// <summary>
        /// One-shot timer: it is disarmed at creation, armed for 30 seconds on connect, and
        /// disarmed whenever a status event is sent.
        /// </summary>
        private Timer statusTimer;
        /// <summary>
        /// Rebuilt from stored state by CreateAttemptEvent before each attempt event is sent, so
        /// earlier values on it do not carry over.
        /// </summary>
        private ConnectionAttemptEvent attemptEvent;
        private readonly PersistedState persistedState;
        /// <summary>
        /// Count 1, max 1: it serializes the async report methods and the timer callback, which
        /// could otherwise interleave at their awaits.
        /// </summary>
        private readonly SemaphoreSlim semaphore;
        
        public ConnectionReporter()
        {
            // Both the semaphore and the timer must exist before FinishPreviousSession runs. The
            // report methods it calls wait on the semaphore, and TrackConnectionStatusAsync stops
            // the timer.
            semaphore = new SemaphoreSlim(1, 1);
            CreateTimer();
            // Falls back to the shared default instance, already reset to None, when nothing is
            // stored or the stored text cannot be read.
            persistedState = PersistedState.Get();
            if(persistedState.ReportingState != ReportingStates.None)
            {
                // Local storage still holds a session that was running when the process ended, so
                // it is reported once here; that report resets the state when it finishes.
                FinishPreviousSession();
            }
            else
            {
                // Runs only when nothing is stored to report. The report methods are async void and
                // may still be awaiting, so the fields they read must not be cleared here while
                // they run.
                persistedState.Reset();
            }
        }

        /// <summary>
        /// Closes out a session left by an earlier process: a stored Connecting state is reported
        /// as canceled and a stored Connected state as disconnected. The attempt event is rebuilt
        /// first so that the status and session events have a base. Its finish time is now, not the
        /// moment the process ended.
        /// </summary>
        private void FinishPreviousSession()
        {
            CreateAttemptEvent();
            if (persistedState.ReportingState.HasFlag(ReportingStates.Connecting))
            {
                // These async void calls are not awaited, so the constructor can return before the
                // report is sent.
                ReportCanceled(StringUtil.Decode(10710), StringUtil.Decode(10728));
            }
            else if (persistedState.ReportingState.HasFlag(ReportingStates.Connected))
            {
                ReportDisconnected(StringUtil.Decode(10710), StringUtil.Decode(10728));
            }
        }

        /// <summary>
        /// Copies the stored attempt fields, error code and error text onto a new event, with the
        /// finish time set to now. After a Reset the code is Success and the text is empty.
        /// </summary>
        private void CreateAttemptEvent()
        {
            attemptEvent = new ConnectionAttemptEvent()
            {
                InitiatedAtUtc = persistedState.InitiatedAtUtc,
                RequestedCountry = persistedState.RequestedCountry,
                Reason = persistedState.Reason,
                Notes = persistedState.Notes
            };
            attemptEvent.SetFinishedAtUtc(DateTime.UtcNow);
            attemptEvent.ErrorCode = persistedState.ErrorCode;
            attemptEvent.Error = persistedState.Error;
        }

        private void CreateTimer()
        {
            // Both due time and period are Infinite, so the callback does not run until
            // StartTimer.
            statusTimer = new Timer(OnTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        private void StartTimer()
        {
            // The Infinite period makes this a single firing 30 seconds out. A second call moves
            // that time instead of adding a firing.
            statusTimer.Change(TimeSpan.FromSeconds(30), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Records the time, country, reason and notes and saves them, so a process exit before the
        /// outcome is reported as canceled on the next start. Nothing is sent here; the attempt
        /// event goes out with the outcome.
        /// </summary>
        public async void ReportConnecting(string country, string reason, string notes = null)
        {
            await semaphore.WaitAsync();
            try
            {
                attemptEvent = new ConnectionAttemptEvent();

                persistedState.InitiatedAtUtc = DateTime.UtcNow;
                persistedState.RequestedCountry = country;
                persistedState.Reason = reason;
                persistedState.Notes = notes;
                // Assigned outright, so flags left from an earlier session are dropped.
                persistedState.ReportingState = ReportingStates.Connecting;
                persistedState.Save();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// The error goes into stored state first because TrackAttemptAsync builds the attempt
        /// event from stored fields, not from its arguments. The reset to None comes only after
        /// both events have been sent.
        /// </summary>
        public async void ReportConnectionFailed(string reason)
        {
            await semaphore.WaitAsync();
            try
            {
                persistedState.ErrorCode = ConnectionAttemptError.Connection;
                persistedState.Error = reason;
                await TrackAttemptAsync();
                // Also sends a status event for the failed attempt. Its save marks the state
                // Connected|StatusReported until the Reset below.
                await TrackConnectionStatusAsync();
                persistedState.Reset();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Same sequence as ReportConnectionFailed but with the Canceled code.
        /// FinishPreviousSession also uses it for an attempt that a process exit interrupted.
        /// </summary>
        public async void ReportCanceled(string reason, string notes = null)
        {
            await semaphore.WaitAsync();
            try
            {
                persistedState.ErrorCode = ConnectionAttemptError.Canceled;
                persistedState.Error = reason;
                await TrackAttemptAsync();
                await TrackConnectionStatusAsync();
                persistedState.Reset();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// From Connecting, it sends the attempt event, restarts InitiatedAtUtc as the session
        /// start, arms the status timer and opens the session event. From exactly Connected, with
        /// no other flag, it sends a status event at once and sets Connected|StatusPending again.
        /// Any other state, such as Connected|StatusReported, is left unchanged.
        /// </summary>
        public async void ReportConnected(ConnectionInfo info)
        {
            await semaphore.WaitAsync();
            try
            {
                if (persistedState.ReportingState.HasFlag(ReportingStates.Connecting))
                {
                    // Domains are stored before TrackAttemptAsync because it takes the server IP
                    // from the first connected domain.
                    persistedState.SetDomains(info);
                    await TrackAttemptAsync();
                    persistedState.InitiatedAtUtc = DateTime.UtcNow;
                    StartTimer();
                    // Built from the attempt event just sent, so the session carries its fields.
                    sessionEvent = new ConnectionSessionEvent(attemptEvent);

                    // StatusPending lets the timer callback send the status event.
                    // TrackConnectionStatusAsync replaces it with StatusReported.
                    persistedState.ReportingState = ReportingStates.Connected | ReportingStates.StatusPending;
                    persistedState.Save();
                }
                else if (persistedState.ReportingState == ReportingStates.Connected)
                {
                    await TrackConnectionStatusAsync();
                    persistedState.ReportingState = ReportingStates.Connected | ReportingStates.StatusPending;
                    persistedState.Save();
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Closes a session. It sends a status event first if none was sent for this connection,
        /// then the session end and the summary, and then resets stored state to None.
        /// </summary>
        public async void ReportDisconnected(string reason, string notes = null)
        {
            await semaphore.WaitAsync();
            try
            {
                // Example: a disconnect 10 seconds after connecting finds Connected|StatusPending,
                // so the status event goes out here instead of from the timer, and
                // TrackConnectionStatusAsync disarms the timer.
                if (persistedState.ReportingState.HasFlag(ReportingStates.Connected) && 
                    !persistedState.ReportingState.HasFlag(ReportingStates.StatusReported))
                {
                    await TrackConnectionStatusAsync();
                }
                await TrackSessionEndAsync(reason, notes);
                await TrackSessionSummaryAsync();
                persistedState.Reset();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// When no session was opened in this process, as when a stored session is finished at
        /// start-up, a session event is built from attemptEvent.
        /// </summary>
        async Task TrackSessionEndAsync(string reason, string notes)
        {
            if(sessionEvent == null)
            {
                sessionEvent = new ConnectionSessionEvent(attemptEvent);
            }
            sessionEvent.SetFinishedAtUtc(DateTime.UtcNow);
            // The reason is set only while the code is Success, so the reason that ReportVpnError
            // wrote on a failed session is kept.
            if(sessionEvent.ErrorCode == ConnectionAttemptError.Success)
            {
                sessionEvent.Reason = reason;
            }
            sessionEvent.Notes = notes;
            await GprHelpers.TrackEventAsync(sessionEvent);
        }

        /// <summary>
        /// Sends the summary with the stored domains, the traffic counters and the current VPN
        /// status. It then sets the session error code back to Success, so if the same session
        /// event is ended again its reason is overwritten as for a success.
        /// </summary>
        async Task TrackSessionSummaryAsync()
        {
            var status = await VpnStatus.GetAsync();
            SessionSummaryEvent summaryEvt = new SessionSummaryEvent(sessionEvent, persistedState.ConnectedDomains, persistedState.FailedDomains);
            // Traffic is whatever was last given to UpdateStatistics or stored from a previous
            // run, or zero after a Reset.
            summaryEvt.SetTraffic(new TrafficInfo(persistedState.BytesReceived, persistedState.BytesSent));
            summaryEvt.SetStatusDetails(status.GetDetails());
            summaryEvt.Notes = status;

            await GprHelpers.TrackEventAsync(summaryEvt);

            if (sessionEvent.ErrorCode != ConnectionAttemptError.Success)
            {
                sessionEvent.ErrorCode = ConnectionAttemptError.Success;
            }
        }

        private void StopTimer()
        {
            // -1 is Timeout.Infinite for both due time and period, which disarms the timer.
            statusTimer.Change(-1, -1);
        }

        /// <summary>
        /// Stops the timer and then sends the status with the stored domains and current VPN
        /// status. The Connected|StatusReported state saved at the end makes a timer callback
        /// already waiting on the semaphore skip its send, and keeps ReportDisconnected from
        /// sending the status again.
        /// </summary>
        async Task TrackConnectionStatusAsync()
        {
            StopTimer();
            var status = await VpnStatus.GetAsync();
            ConnectionStatusEvent communicationEvt = new ConnectionStatusEvent(attemptEvent, persistedState.ConnectedDomains, persistedState.FailedDomains);
            communicationEvt.SetStatusDetails(status.GetDetails());
            communicationEvt.Notes = status;

            await GprHelpers.TrackEventAsync(communicationEvt);

            persistedState.ReportingState = ReportingStates.Connected | ReportingStates.StatusReported;
            persistedState.Save();
        }

        /// <summary>
        /// Runs on a thread-pool thread and takes the semaphore, so it runs one at a time with the
        /// report methods.
        /// </summary>
        private async void OnTimerElapsed(object state)
        {
            await semaphore.WaitAsync();
            try
            {
                // Only StatusPending leads to a send. Once a status was reported or the state was
                // reset, a late firing does nothing.
                if (persistedState.ReportingState.HasFlag(ReportingStates.StatusPending))
                {
                    await TrackConnectionStatusAsync();
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged here so that none leaves this async void callback.
                LogManager.GetCurrentClassLogger().Error(exc, "Timed status report failed.");
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Runs without the semaphore and does not save. The counters reach storage with the next
        /// Save made by another step.
        /// </summary>
        public void UpdateStatistics(VpnStatistics stat)
        {
            persistedState.BytesReceived = stat.BytesReceived;
            persistedState.BytesSent = stat.BytesSent;
        }

        /// <summary>
        /// Records the error, sends an error event, and then saves the state as None so a restart
        /// finds nothing to finish. The other stored fields stay as they are until the next Reset.
        /// </summary>
        public async void ReportVpnError(OperationalError vpnError)
        {
            await semaphore.WaitAsync();
            try
            {
                // An exact Connecting check: the error is put on the pending attempt. In every
                // other state it goes on sessionEvent, when a connection was reported
                // in this process.
                if(persistedState.ReportingState == ReportingStates.Connecting)
                {
                    persistedState.Error = vpnError.ToString();
                    persistedState.ErrorCode = ConnectionAttemptError.Connection;
                }
                else if (sessionEvent != null)
                {
                    sessionEvent.Error = vpnError.ToString();
                    sessionEvent.ErrorCode = ConnectionAttemptError.Connection;
                    sessionEvent.Reason = StringUtil.Decode(10710);
                }

                await TrackVpnErrorAsync(vpnError);

                persistedState.ReportingState = ReportingStates.None;
                persistedState.Save();
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Sends a named event with two entries, the error text and a fixed number. Its name and
        /// keys come from StringUtil.Decode.
        /// </summary>
        static async Task TrackVpnErrorAsync(OperationalError error)
        {
            var additionalInfo = ImmutableDictionary.CreateBuilder<string, object>();
            additionalInfo[StringUtil.Decode(8412)] = error.ToString();
            additionalInfo[StringUtil.Decode(10448)] = 2;

            await GprHelpers.TrackEventAsync(StringUtil.Decode(1124), additionalInfo.ToImmutable());
        }

        /// <summary>
        /// Rebuilds attemptEvent from stored state and sends it. The server IP is taken from the
        /// first connected domain, or from a fixed fallback string when no domain is stored.
        /// </summary>
        async Task TrackAttemptAsync()
        {
            CreateAttemptEvent();
            if (persistedState.ConnectedDomains.Any())
            {
                attemptEvent.ServerIp = persistedState.ConnectedDomains.FirstOrDefault()?.IpAddress;
            }
            else
            {
                attemptEvent.ServerIp = StringUtil.Decode(10938);
            }
            await GprHelpers.TrackEventAsync(attemptEvent);
        }

        /// <summary>
        /// Record of the current attempt or session, stored as Base64 of UTF-8 JSON under one fixed
        /// key. The data members are the properties, each backed by a private field below.
        /// </summary>
        [DataContract]
        class PersistedState
        {
            private static readonly ILogger Logger;
            /// <summary>
            /// Returned by Get when loading fails. It is created once and shared, so each failed
            /// Get returns the same object.
            /// </summary>
            private static readonly Lazy<PersistedState> DefaultInstance;

            private ReportingStates reportingState;
            private long bytesReceived;
            private long bytesSent;
            private DomainRecord[] connectedDomains;
            private DomainRecord[] failedDomains;
            private string requestedCountry;
            private string reason;
            private string notes;
            private DateTime initiatedAtUtc;
            private ConnectionAttemptError errorCode;
            private string error;

            static PersistedState()
            {
                Logger = LogManager.GetCurrentClassLogger();
                DefaultInstance = new Lazy<PersistedState>(CreateDefault);
            }
            
            /// <summary>
            /// Reset also saves, so the first use of the default writes a None state to storage.
            /// </summary>
            private static PersistedState CreateDefault()
            {
                PersistedState result = new PersistedState();
                result.Reset();
                return result;
            }

            /// <summary>
            /// Returns null when the key is absent, or when reading, Base64 decoding or JSON
            /// parsing throws, so Get then falls back to the default.
            /// </summary>
            private static PersistedState Load()
            {
                object value;
                try
                {
                    if (!Utility.GetDataStorage().TryRead(StringUtil.Decode(20030), typeof(string), out value))
                    {
                        return null;
                    }
                    byte[] input = Convert.FromBase64String((string)value);
                    return ObjectFormatter.FromJson<PersistedState>(Encoding.UTF8.GetString(input));
                }
                catch
                {
                    return null;
                }
            }
            
            /// <summary>
            /// Sets state to None, counters to zero, domains to empty arrays, strings to empty and
            /// InitiatedAtUtc to now, then saves at once. Empty arrays instead of null keep the
            /// Any() call in TrackAttemptAsync working.
            /// </summary>
            public void Reset() {
                ReportingState = ReportingStates.None;
                BytesReceived = 0;
                BytesSent = 0;
                ConnectedDomains = new DomainRecord[0];
                FailedDomains = new DomainRecord[0];
                RequestedCountry = string.Empty;
                Reason = string.Empty;
                Notes = string.Empty;
                InitiatedAtUtc = DateTime.UtcNow;
                ErrorCode = ConnectionAttemptError.Success;
                Error = string.Empty;
                Save();
            }

            public static PersistedState Get()
            {
                return Load() ?? GetDefault();
            }

            /// <summary>
            /// Only the storage write is inside the try. A failed write is logged and the in-memory
            /// state stays current, while serialization exceptions reach the caller.
            /// </summary>
            public void Save()
            {
                string text = ObjectFormatter.ToJson(this);
                string s = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
                IDataStorage dataStorage = Utility.GetDataStorage();
                try
                {
                    dataStorage.Write(StringUtil.Decode(20030), s);
                }
                catch (Exception exc)
                {
                    Logger.Error(exc, StringUtil.Decode(20062));
                }
            }

            /// <summary>
            /// Converts each connected and failed entry to a DomainRecord. It does not save; the
            /// caller does that.
            /// </summary>
            public void SetDomains(ConnectionInfo info)
            {
                ConnectedDomains = info.Connected.Select(x => new DomainRecord(x)).ToArray();
                FailedDomains = info.Failed.Select(x => new DomainRecord(x)).ToArray();
            }

            static PersistedState GetDefault()
            {
                return DefaultInstance.Value;
            }

            /// <summary>
            /// A flag set: the code combines Connected with StatusPending or StatusReported and
            /// tests it with either HasFlag or exact equality.
            /// </summary>
            [DataMember]
            public ReportingStates ReportingState {
                get
                {
                    return reportingState;
                }
                set
                {
                    reportingState = value;
                }
            }

            [DataMember]
            public long BytesReceived {
                get
                {
                    return bytesReceived;
                }
                set
                {
                    bytesReceived = value;
                }
            }

            [DataMember]
            public long BytesSent {
                get
                {
                    return bytesSent;
                }
                set
                {
                    bytesSent = value;
                }
            }

            [DataMember]
            public DomainRecord[] ConnectedDomains {
                get
                {
                    return connectedDomains;
                }
                set
                {
                    connectedDomains = value;
                }
            }

            [DataMember]
            public DomainRecord[] FailedDomains {
                get
                {
                    return failedDomains;
                }
                set
                {
                    failedDomains = value;
                }
            }

            [DataMember]
            public string RequestedCountry {
                get
                {
                    return requestedCountry;
                }
                set
                {
                    requestedCountry = value;
                }
            }

            [DataMember]
            public string Reason {
                get
                {
                    return reason;
                }
                set
                {
                    reason = value;
                }
            }

            [DataMember]
            public string Notes {
                get
                {
                    return notes;
                }
                set
                {
                    notes = value;
                }
            }

            /// <summary>
            /// Holds the attempt start from ReportConnecting, and then the session start once
            /// ReportConnected overwrites it.
            /// </summary>
            [DataMember]
            public DateTime InitiatedAtUtc {
                get
                {
                    return initiatedAtUtc;
                }
                set
                {
                    initiatedAtUtc = value;
                }
            }

            /// <summary>
            /// Success unless a failure, cancel or VPN error was recorded. CreateAttemptEvent
            /// copies it onto the attempt event.
            /// </summary>
            [DataMember]
            public ConnectionAttemptError ErrorCode {
                get
                {
                    return errorCode;
                }
                set
                {
                    errorCode = value;
                }
            }

            [DataMember]
            public string Error {
                get
                {
                    return error;
                }
                set
                {
                    error = value;
                }
            }
        }
    }
}
