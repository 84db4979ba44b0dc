/*
 * Lets separate processes signal each other through named, machine-wide manual-reset events. The
 * static Set methods open or create the event under a "Global\" name and signal it, while
 * IpcEventReceiver builds the same name, keeps its handle open and waits on it. Both sides must
 * call the same FormatEventName overload with the same inputs, or they open different events.
 * Manual reset means a signal stays set for every waiter until something resets it.
 */
namespace Foundation.Common.Ipc
{
    using Foundation.Annotations;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Security.AccessControl;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Common.Threading;

    public sealed class IpcEvent
    {
        public static bool Set(String processName, String commandName)
        {
            // The event starts unsignaled if this call creates it. The handle is closed right
            // after Set, so the signal survives only while another handle, such as a receiver's,
            // keeps the event open.
            var eventName = FormatEventName(processName, commandName);
            using (var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventName))
            {
                return waitHandle.Set();
            }

        }

        public static bool Set(String eventName)
        {
            using (var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, FormatEventName(eventName)))
            {
                return waitHandle.Set();
            }
        }

        internal static String FormatEventName(String processName, String commandName)
        {
            Check.NotEmpty(processName, nameof(processName));
            Check.NotEmpty(commandName, nameof(commandName));
            // For example, processName "Worker" and commandName "Stop" give
            // "Global\Worker-Stop-Event". The invariant culture keeps the name identical on every
            // machine locale.
            return String.Format(CultureInfo.InvariantCulture, @"Global\{0}-{1}-Event", processName, commandName);
        }

        internal static String FormatEventName(String eventName)
        {
            Check.NotEmpty(eventName, nameof(eventName));
            // For example, "Shutdown" gives "Global\Shutdown-Event".
            return String.Format(CultureInfo.InvariantCulture, @"Global\{0}-Event", eventName);
        }

        public IpcEvent()
        {
        }
    }

    public sealed class IpcEventReceiver : IDisposable
    {
        private readonly EventWaitHandle _eventWaitHandle;

        private IpcEventReceiver(String eventName) : base()
        {
            Check.NotEmpty(eventName, nameof(eventName));
            // The handle is held for the receiver's lifetime, which keeps the event and any
            // pending signal alive until Dispose.
            _eventWaitHandle = CreateEvent(eventName);
        }

        public static IpcEventReceiver CreateGlobal(String name)
        {
            return new IpcEventReceiver(IpcEvent.FormatEventName(name));
        }

        /// <summary>
        /// Uses the running executable's process name, so a sender calling IpcEvent.Set with that
        /// process name and command reaches it. All instances of the same executable share the
        /// event.
        /// </summary>
        public static IpcEventReceiver ForCurrentProcess(String commandName)
        {
            using (var currentProcess = Process.GetCurrentProcess())
            {
                return new IpcEventReceiver(IpcEvent.FormatEventName(currentProcess.ProcessName, commandName));
            }
        }

        public Boolean Set()
        {
            return _eventWaitHandle.Set();
        }

        public async Task<Boolean> WaitForEventAsync(CancellationToken cancellationToken)
        {
            return await _eventWaitHandle.WaitOneAsync(cancellationToken);
        }

        public void Dispose()
        {
            _eventWaitHandle.Dispose();
        }

        static EventWaitHandle CreateEvent(String name)
        {
            var eventSecurity = new EventWaitHandleSecurity();
            // Grants full control to the World SID, so processes running under other accounts can
            // open and signal the event.
            var rule = new EventWaitHandleAccessRule(
                new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                EventWaitHandleRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow);
            eventSecurity.AddAccessRule(rule);

            Boolean createdNew;
            // createdNew is ignored, so an event that already exists is simply opened. In that
            // case the security object supplied here is not applied to it.
            return new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew, eventSecurity);
        }
    }
}
