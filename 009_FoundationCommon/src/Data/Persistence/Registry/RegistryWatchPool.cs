/*
 * Watches registry keys for changes and runs caller callbacks when they change, sharing one
 * background worker thread across all watched keys. Subscriptions are pooled by full key name, so
 * callers watching the same key share one Subscription and one native watch, each holding its own
 * SubscriptionHandle. When a watched key changes, Callback flags the Subscription for
 * re-registration, wakes the worker and runs every live handle's action. The worker re-arms
 * flagged watches, sleeps until shutdown or a wake, then removes and disposes Subscriptions whose
 * last handle was disposed. Failures from re-registration, the loop itself or a callback are
 * reported through the Error event rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Interop;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using NLog;

namespace Foundation.Common.Data.Persistence.Registry
{
    internal sealed partial class RegistryWatchPool : IRegistryWatchPool
    {
        #region Fields and Events

        /// <summary>
        /// The single background thread running Run; Dispose joins it before releasing the events
        /// it waits on.
        /// </summary>
        private readonly Thread workerThread;

        /// <summary>
        /// Stays signaled once set, so every later check in Run sees shutdown.
        /// </summary>
        private readonly ManualResetEvent shutdownEvent = new ManualResetEvent(false);
        /// <summary>
        /// Auto-reset, so each Set releases one WaitAny in Run and is then consumed.
        /// </summary>
        private readonly AutoResetEvent subscribedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Keyed by RegistryKey.Name, which lets GetOrAdd hand the same Subscription to every
        /// caller of one key.
        /// </summary>
        private readonly ConcurrentDictionary<string, Subscription> activeSubscriptionsByKey =
            new ConcurrentDictionary<string, Subscription>();

        private bool disposed;

        public event ErrorEventHandler Error;

        #endregion

        #region Constructors

        public RegistryWatchPool()
        {
            // As a background thread, it does not keep the process alive if Dispose is never
            // called.
            this.workerThread = new Thread(this.Run) { Name = "Foundation.Common.RegistryWatchPool", IsBackground = true };
            this.workerThread.Start();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns a handle whose Dispose stops onValueChanged from being called; the action runs
        /// on whatever thread delivers the change.
        /// </summary>
        public IDisposable SubscribeToChanges([NotNull] RegistryKey registryKey, [NotNull] Action onValueChanged)
        {
            IDisposable handle;
            do
            {
                // If a Subscription for this name already exists, the factory is not used and that
                // entry is returned, even if it is marked for cleanup.
                var subscription = this.activeSubscriptionsByKey.GetOrAdd(
                    registryKey.Name,
                    k => new Subscription(registryKey, this.OnError, this.subscribedEvent));

                // This wakes the worker so that its next pass includes the watch for a key added
                // after the worker's current snapshot.
                this.subscribedEvent.Set();
                // A null result means the entry was marked for cleanup after GetOrAdd returned it,
                // so the loop retries until the worker has removed it and GetOrAdd builds a fresh
                // Subscription.
                handle = subscription.Subscribe(onValueChanged);
            }
            while (handle == null);

            return handle;
        }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            // The flag only prevents a second Dispose from joining the thread and disposing the
            // events again.
            this.disposed = true;
            this.shutdownEvent.Set();
            // Blocks until Run sees the shutdown event and exits, so the events below are not
            // disposed while the worker waits on them.
            this.workerThread.Join();
            this.shutdownEvent.Dispose();
            this.subscribedEvent.Dispose();
        }

        #endregion

        #region Methods

        private void Run()
        {
            // A zero timeout only polls the shutdown event; the blocking wait is the WaitAny
            // further down.
            while (!this.shutdownEvent.WaitOne(0, true))
            {
                try
                {
                    // ConcurrentDictionary.Values is a snapshot. Keys added after this line are
                    // not re-registered until the next pass.
                    var activeSubscriptions = this.activeSubscriptionsByKey.Values;
                    
                    // The inner catch reports a failed re-registration and moves on, so one broken
                    // key does not stop the others from being re-armed.
                    foreach (var subscription in activeSubscriptions.Where(subscription => subscription.NeedsReRegister))
                    {
                        try
                        {
                            subscription.ReRegister();
                        }
                        catch (Exception e)
                        {
                            this.OnError(e);
                        }
                    }

                    // WaitAny accepts at most 64 handles, so the subscriptions wake this loop
                    // through the subscribed event rather than one handle each.
                    WaitHandle.WaitAny(new WaitHandle[] { this.shutdownEvent, this.subscribedEvent });

                    // Cleanup runs after the wait because Unsubscribe of the last handle sets the
                    // same event to wake this loop, and reads the current entries, as that wake may
                    // be for a key added after the snapshot. Entries are looked up by key, so each
                    // one is removed and disposed once.
                    foreach (var dummySubscription in
                        this.activeSubscriptionsByKey.Values.Where(subscription => subscription.NeedsCleanup))
                    {
                        // TryRemove succeeds only for the caller that actually removes the entry,
                        // so a Subscription is never disposed twice from here.
                        if (this.activeSubscriptionsByKey.TryRemove(
                            dummySubscription.Key,
                            out var removedSubscription))
                        {
                            removedSubscription.Dispose();
                        }
                    }
                }
                catch (Exception e)
                {
                    // The loop keeps running after reporting, so one failed pass does not end
                    // watching for every key.
                    this.OnError(e);
                }
            }
        }

        /// <summary>
        /// Runs on whichever thread hit the failure, the worker or the thread running Callback,
        /// since Subscriptions receive this method as their error sink.
        /// </summary>
        private void OnError([NotNull] Exception exception)
        {
            this.Error?.Invoke(this, new ErrorEventArgs(exception));
        }

        #endregion

        private sealed partial class Subscription : IDisposable
        {
            #region Static Fields

            private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

            #endregion

            #region Fields

            private readonly string key;
            private readonly Action<Exception> onError;
            /// <summary>
            /// Its Unregister in Dispose ends the wait that would otherwise invoke Callback again.
            /// </summary>
            private readonly RegisteredWaitHandle registeredWaitHandle;

            private readonly AutoResetEvent registryChangedEvent = new AutoResetEvent(false);
            private readonly AutoResetEvent needsReRegisterEvent = new AutoResetEvent(false);
            private readonly EventWaitHandle wakeEvent;
            private readonly SafeRegistryHandle registryHandle;

            private readonly List<SubscriptionHandle> subscriptionHandles = new List<SubscriptionHandle>();
            private readonly object subscriptionHandlesLock = new object();

            /// <summary>
            /// Set by Callback on a change and read by the worker through the volatile property,
            /// because the two run on different threads.
            /// </summary>
            private bool needsReRegister;
            private bool needsCleanup;

            public WaitHandle NeedsReRegisterEvent => this.needsReRegisterEvent;
            public string Key => this.key;

            public bool NeedsReRegister
            {
                get => Volatile.Read(ref this.needsReRegister);
                private set => Volatile.Write(ref this.needsReRegister, value);
            }
            /// <summary>
            /// Written only under subscriptionHandlesLock in Unsubscribe and read by Subscribe
            /// under the same lock; once true it is never cleared, so a marked Subscription stays
            /// retired.
            /// </summary>
            public bool NeedsCleanup
            {
                get => this.needsCleanup;
                private set => this.needsCleanup = value;
            }
            #endregion

            #region Public Methods and Operators

            public void Dispose()
            {
                Logger.Trace(CultureInfo.InvariantCulture, "Disposing subscription for key {Key}.", this.key);
                // Passing the event asks the runtime to signal it once unregistration is complete.
                this.registeredWaitHandle.Unregister(this.NeedsReRegisterEvent);
                this.registryHandle.Dispose();

                this.registryChangedEvent.Dispose();
                this.needsReRegisterEvent.Dispose();
            }

            #endregion

            #region Methods

            /// <summary>
            /// For example, "HKEY_CURRENT_USER\Software\App" gives the HKEY_CURRENT_USER root
            /// handle and the sub key "Software\App" on Windows, where the directory separator is a
            /// backslash.
            /// </summary>
            private static void ParseKeyName(string key, out IntPtr rootKey, out string subKey)
            {
                var keyParts = key.Split('\\');

                switch (keyParts[0])
                {
                    case "HKEY_CLASSES_ROOT":
                    case "HKCR":
                        rootKey = UnsafeNativeMethods.HKEY_CLASSES_ROOT;
                        break;
                    case "HKEY_CURRENT_USER":
                    case "HKCU":
                        rootKey = UnsafeNativeMethods.HKEY_CURRENT_USER;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                    case "HKLM":
                        rootKey = UnsafeNativeMethods.HKEY_LOCAL_MACHINE;
                        break;
                    case "HKEY_USERS":
                    case "HKU":
                        rootKey = UnsafeNativeMethods.HKEY_USERS;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                    case "HKCC":
                        rootKey = UnsafeNativeMethods.HKEY_CURRENT_CONFIG;
                        break;
                    default:
                        // The out parameter must be assigned before the throw, even though no
                        // caller sees the value.
                        rootKey = IntPtr.Zero;
                        throw new ArgumentException(
                            "Registry key " + keyParts[0] + " is unknown.",
                            nameof(key));
                }

                // Rejoins every part after the root; a bare root such as "HKCU" splits into one
                // part, so the count is zero and the sub key is empty.
                subKey = string.Join(
                    Path.DirectorySeparatorChar.ToString(),
                    keyParts,
                    1,
                    keyParts.Length - 1);
            }

            public IDisposable Subscribe([NotNull] Action action)
            {
                // The handle is created outside the lock; if the Subscription is already retired
                // it is dropped and never registered.
                var result = new SubscriptionHandle(action, this.Unsubscribe);
                lock (this.subscriptionHandlesLock)
                {
                    // A subscription already marked for cleanup accepts no new handles.
                    if (this.NeedsCleanup)
                    {
                        return null;
                    }

                    this.subscriptionHandles.Add(result);
                }

                return result;
            }

            private void Unsubscribe([NotNull] SubscriptionHandle subscription)
            {
                lock (this.subscriptionHandlesLock)
                {
                    // Remove returns false for a handle that is not in the list, so only the
                    // removal that empties the list marks cleanup and wakes the worker.
                    if (this.subscriptionHandles.Remove(subscription) && this.subscriptionHandles.IsEmpty())
                    {
                        this.NeedsCleanup = true;
                        this.wakeEvent.Set();
                    }
                }
            }

            /// <summary>
            /// Shaped as a wait-or-timer callback; it marks the watch for re-arming before
            /// notifying handles, so the worker can restore it while the actions run.
            /// </summary>
            private void Callback(object state, bool timeout)
            {
                Logger.Info(CultureInfo.InvariantCulture, "Registry {Key} changed.", this.key);
                this.NeedsReRegister = true;
                // A subscription marked for cleanup has already set the wake event in Unsubscribe
                // and will be removed. It is not woken again for re-registration.
                if (!this.NeedsCleanup)
                {
                    this.wakeEvent.Set();
                }

                SubscriptionHandle[] subscriptions;

                lock (this.subscriptionHandlesLock)
                {
                    // Copying under the lock and running the actions after releasing it means a
                    // handle disposed from inside its own action takes subscriptionHandlesLock
                    // without this lock already held.
                    subscriptions = this.subscriptionHandles.ToArray();
                }

                // Each action's exception goes to onError, so a failing callback does not keep
                // later handles from running.
                foreach (var subscriptionHandle in subscriptions)
                {
                    try
                    {
                        subscriptionHandle.Execute();
                    }
                    catch (Exception e)
                    {
                        this.onError(e);
                    }
                }
            }

            #endregion

            /// <summary>
            /// Runs one caller's action and removes itself from the owning Subscription when
            /// disposed; Dispose and Execute share one lock so they never overlap.
            /// </summary>
            private sealed class SubscriptionHandle : IDisposable
            {
                private readonly Action action;
                private readonly Action<SubscriptionHandle> onDispose;
                private readonly object thisLock;
                private bool disposed;

                public SubscriptionHandle([NotNull] Action action, [NotNull] Action<SubscriptionHandle> onDispose)
                {
                    Check.NotNull(action, nameof(action));
                    Check.NotNull(onDispose, nameof(onDispose));

                    this.action = action;
                    this.onDispose = onDispose;
                    this.thisLock = new object();
                }

                public void Dispose()
                {
                    // The unlocked check skips the lock for handles already disposed; the second
                    // check under the lock settles races between two Dispose calls.
                    if (this.disposed)
                    {
                        return;
                    }

                    lock (this.thisLock)
                    {
                        if (this.disposed)
                        {
                            return;
                        }

                        // disposed is set only after onDispose returns, so if it throws the handle
                        // stays live and a later Dispose tries again.
                        this.onDispose(this);
                        this.disposed = true;
                    }
                }

                public void Execute()
                {
                    if (this.disposed)
                    {
                        return;
                    }

                    // Holding the lock while the action runs makes a concurrent Dispose wait until
                    // the action finishes, so the action never starts after Dispose returns.
                    lock (this.thisLock)
                    {
                        if (this.disposed)
                        {
                            return;
                        }

                        // The lock is re-entrant, so an action that disposes its own handle
                        // completes the Dispose instead of deadlocking.
                        this.action();
                    }
                }
            }
        }
    }
}
