/*
 * Turns WMI instance creation, deletion and modification notifications for the class named by
 * ManagementClassMetadata into three .NET events that carry plain TClass values. The constructor
 * builds one query and hands it to three typed watchers. Their EventArrived callbacks unwrap each
 * event object and pass its instance or instances to the matching handler field. The static
 * constructor registers factories for the three event wrapper types before any instance exists.
 * Subscribers attach through lock-free accessors, Start and Stop drive all three watchers
 * together, and Dispose stops, detaches and disposes them.
 */
using System;
using System.Globalization;
using System.Management;
using System.Threading;
using Foundation.Common.Instrumentation.Events;

namespace Foundation.Common.Instrumentation {

    /// <summary>
    ///     Provides mechanism to subscribe for events for any WMI <see cref="ManagementObject" /> class for given
    ///     query. Class must be annotated by <see cref="WmiClassAttribute" />.
    /// </summary>
    /// <typeparam name="TClass">WMI class type.</typeparam>
    public sealed class ManagementObjectInstanceEvents<TClass> : IDisposable
        where TClass : class {

        /// <summary>
        /// Shared by every instance for the same TClass; only its ClassName is read here, to build
        /// the FROM clause.
        /// </summary>
        private static readonly ManagementClassCache<TClass> ManagementClassMetadata;

        /// <summary>
        /// One watcher per event kind, all built from the same scope, query and options; they live
        /// as long as this object and are disposed in Dispose.
        /// </summary>
        private readonly ManagementEventWatcher<InstanceCreationEvent<TClass>> ManagementEventWatcherCreate;
        private readonly ManagementEventWatcher<InstanceDeletionEvent<TClass>> ManagementEventWatcherDelete;
        private readonly ManagementEventWatcher<InstanceModificationEvent<TClass>> ManagementEventWatcherModify;

        /// <summary>
        /// Backing delegates for the three events, written only through Interlocked.CompareExchange
        /// in the accessors and read once per raise in the callbacks.
        /// </summary>
        private EventHandler<ValueEventArgs<TClass>> CreateEventHandler;
        private EventHandler<ValueEventArgs<TClass>> DeleteEventHandler;
        private EventHandler<ValueChangedEventArgs<TClass>> ModifyEventHandler;

        /// <summary>
        ///     Occurs when object instance is created.
        /// </summary>
        public event EventHandler<ValueEventArgs<TClass>> Create {
            // Lock-free subscribe: build a combined delegate from the last seen value and publish
            // it only if the field still holds that value. If another thread changed the field in
            // the meantime, CompareExchange returns the newer delegate, which becomes the next
            // comparand, and the loop retries, so no concurrent subscription is lost. Combining
            // with a null field yields value itself.
            add {
                var oldHandler = CreateEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueEventArgs<TClass>>) Delegate.Combine(comparand, value);

                    // Example: thread A reads H1 and builds H1+X while thread B publishes H1+Y;
                    // A's exchange returns H1+Y, which differs from H1, so A retries and builds
                    // H1+Y+X.
                    oldHandler = Interlocked.CompareExchange(ref CreateEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
            // Same retry loop with Delegate.Remove; removing a handler that is not subscribed
            // leaves the delegate unchanged, and removing the last one leaves the field null.
            remove {
                var oldHandler = CreateEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueEventArgs<TClass>>) Delegate.Remove(comparand, value);

                    oldHandler = Interlocked.CompareExchange(ref CreateEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///     Occurs when object instance is deleted.
        /// </summary>
        public event EventHandler<ValueEventArgs<TClass>> Delete {
            add {
                var oldHandler = DeleteEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueEventArgs<TClass>>) Delegate.Combine(comparand, value);

                    oldHandler = Interlocked.CompareExchange(ref DeleteEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
            remove {
                var oldHandler = DeleteEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueEventArgs<TClass>>) Delegate.Remove(comparand, value);

                    oldHandler = Interlocked.CompareExchange(ref DeleteEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///     Occurs when object instance is modified.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<TClass>> Modify {
            add {
                var oldHandler = ModifyEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueChangedEventArgs<TClass>>) Delegate.Combine(comparand, value);

                    oldHandler = Interlocked.CompareExchange(ref ModifyEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
            remove {
                var oldHandler = ModifyEventHandler;
                while (true) {
                    var comparand = oldHandler;
                    var newHandler = (EventHandler<ValueChangedEventArgs<TClass>>) Delegate.Remove(comparand, value);

                    oldHandler = Interlocked.CompareExchange(ref ModifyEventHandler, newHandler, comparand);
                    if (ReferenceEquals(oldHandler, comparand)) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per closed TClass before first use. Registering the three factories makes
        /// WmiClassFactory&lt;...&gt;.Create succeed for these event types instead of throwing
        /// NotSupportedException; because registration uses GetOrAdd, a factory already present for
        /// a type is kept.
        /// </summary>
        static ManagementObjectInstanceEvents() {
            ManagementClassMetadata = new ManagementClassCache<TClass>();
            WmiClassFactory<InstanceCreationEvent<TClass>>.RegisterTypeFactory(InstanceCreationEvent<TClass>.Create);
            WmiClassFactory<InstanceDeletionEvent<TClass>>.RegisterTypeFactory(InstanceDeletionEvent<TClass>.Create);
            WmiClassFactory<InstanceModificationEvent<TClass>>.RegisterTypeFactory(InstanceModificationEvent<TClass>.Create);
        }

        /// <summary>
        ///     Creates new instance of <see cref="ManagementObjectInstanceEvents{TClass}" />.
        /// </summary>
        /// <param name="scope">WMI namespace. Default is <c>root\cimv2</c></param>
        /// <param name="condition">Query condition. See WMI syntax for further details.</param>
        /// <param name="options">Specifies the additional options to be used when you are monitoring events</param>
        public ManagementObjectInstanceEvents(string scope = null, string condition = null, EventWatcherOptions options = null) {
            // Example: with ClassName Foo and condition "Name = 'x'" the query becomes SELECT *
            // FROM Foo WHERE Name = 'x'; a null, empty or whitespace-only condition leaves the
            // WHERE clause off.
            string query = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", ManagementClassMetadata.ClassName);
            if (!string.IsNullOrWhiteSpace(condition)) {
                query = string.Format(CultureInfo.InvariantCulture, "{0} WHERE {1}", query, condition);
            }

            // All three watchers receive the identical query string; scope and options are passed
            // through unchanged, including null.
            ManagementEventWatcherCreate = new ManagementEventWatcher<InstanceCreationEvent<TClass>>(scope, query, options);
            ManagementEventWatcherDelete = new ManagementEventWatcher<InstanceDeletionEvent<TClass>>(scope, query, options);
            ManagementEventWatcherModify = new ManagementEventWatcher<InstanceModificationEvent<TClass>>(scope, query, options);

            ManagementEventWatcherCreate.EventArrived += E_QueryResultCreate_EventArrived;
            ManagementEventWatcherDelete.EventArrived += E_QueryResultDelete_EventArrived;
            ManagementEventWatcherModify.EventArrived += E_QueryResultModify_EventArrived;
        }

        /// <summary>
        ///     Starts event monitoring. This method is idempotent.
        /// </summary>
        public void Start() {
            ManagementEventWatcherCreate.Start();
            ManagementEventWatcherDelete.Start();
            ManagementEventWatcherModify.Start();
        }

        /// <summary>
        ///     Stops event monitoring. This method is idempotent.
        /// </summary>
        public void Stop() {
            ManagementEventWatcherCreate.Stop();
            ManagementEventWatcherDelete.Stop();
            ManagementEventWatcherModify.Stop();
        }

        /// <inheritdoc />
        public void Dispose() {
            // Stops the watchers first, then detaches this object's callbacks, and only then
            // disposes the watchers, so the watchers no longer reference this instance's handlers
            // when they are released.
            Stop();

            ManagementEventWatcherCreate.EventArrived -= E_QueryResultCreate_EventArrived;
            ManagementEventWatcherDelete.EventArrived -= E_QueryResultDelete_EventArrived;
            ManagementEventWatcherModify.EventArrived -= E_QueryResultModify_EventArrived;

            ManagementEventWatcherCreate.Dispose();
            ManagementEventWatcherDelete.Dispose();
            ManagementEventWatcherModify.Dispose();
        }

        private void E_QueryResultCreate_EventArrived(object c, ValueEventArgs<InstanceCreationEvent<TClass>> e) {
            // The null-conditional call reads the handler field once, so a concurrent unsubscribe
            // that empties it cannot cause a null call; only TargetInstance is passed on, with
            // this object as sender.
            CreateEventHandler?.Invoke(this, ValueEventArgs.Create(e.Value.TargetInstance));
        }

        private void E_QueryResultDelete_EventArrived(object c, ValueEventArgs<InstanceDeletionEvent<TClass>> e) {
            DeleteEventHandler?.Invoke(this, ValueEventArgs.Create(e.Value.TargetInstance));
        }

        private void E_QueryResultModify_EventArrived(object c, ValueEventArgs<InstanceModificationEvent<TClass>> e) {
            // Passes PreviousInstance on as the old value and TargetInstance as the new one.
            ModifyEventHandler?.Invoke(this, ValueChangedEventArgs.Create(e.Value.PreviousInstance, e.Value.TargetInstance));
        }
    }
}
