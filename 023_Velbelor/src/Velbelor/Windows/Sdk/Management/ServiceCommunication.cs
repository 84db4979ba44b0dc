/*
 * Keeps at most one open management channel, created on first use by GetChannel and shared by
 * every caller until it faults or the object is disposed. GetChannel takes a channel from the
 * injected factory, opens it with OpenTimeout and subscribes to its Faulted event, then raises
 * Establish on a thread-pool task. On a fault the handler aborts the channel, clears the cache so
 * the next GetChannel builds a new one, and raises Drop. Dispose closes an open channel, aborting
 * it if the close fails, and makes later GetChannel calls throw ObjectDisposedException.
 */
namespace Velbelor.Windows.Sdk.Management
{
    internal sealed class ServiceCommunication : Velbelor.Windows.Sdk.Management.IServiceCommunication,
        System.IDisposable
    {
        private static readonly NLog.ILogger Logger;

        private static readonly System.TimeSpan OpenTimeout;

        private static readonly System.TimeSpan CloseTimeout;

        /// <summary>
        /// Guards _channel and _disposed; taken by IsEstablished, GetChannel, Dispose,
        /// ThrowIfDisposed and the fault handler.
        /// </summary>
        private readonly object _syncRoot;

        /// <summary>
        /// Cached open channel shared by all callers; null until the first GetChannel and again
        /// after a fault.
        /// </summary>
        private Velbelor.Windows.Rpc.IManagementChannel _channel;

        private bool _disposed;

        /// <summary>
        /// Backing delegate for Establish; _drop below backs Drop. Both are changed only by the
        /// lock-free event accessors, never under _syncRoot.
        /// </summary>
        private System.EventHandler _establish;

        private System.EventHandler _drop;

        private readonly GENGHBIHOCEGOOBGDFANCIALOEIDPNLDNOPC _channelFactory;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceCommunication(
            GENGHBIHOCEGOOBGDFANCIALOEIDPNLDNOPC channelFactory)
        {
            KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
            _syncRoot = new object();
            _channelFactory =
                PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG<
                    GENGHBIHOCEGOOBGDFANCIALOEIDPNLDNOPC>(
                    channelFactory,
                    OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3414));
        }

        public event System.EventHandler Establish
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add
            {
                System.EventHandler original;
                System.EventHandler current = _establish;
                do
                {
                    original = current;
                    System.EventHandler
                        combined = (System.EventHandler) System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _establish,
                        combined, original);
                } while ((object) current != original);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove
            {
                System.EventHandler original;
                System.EventHandler current = _establish;
                do
                {
                    // Same loop as add; Delegate.Remove returns the list unchanged when value is
                    // not in it and null when the last handler is removed.
                    original = current;
                    System.EventHandler
                        removed = (System.EventHandler) System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _establish,
                        removed, original);
                } while ((object) current != original);
            }
        }

        public event System.EventHandler Drop
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add
            {
                System.EventHandler original;
                System.EventHandler current = _drop;
                do
                {
                    // Same compare-and-swap retry as for Establish, applied to _drop.
                    original = current;
                    System.EventHandler
                        combined = (System.EventHandler) System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _drop,
                        combined, original);
                } while ((object) current != original);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove
            {
                System.EventHandler original;
                System.EventHandler current = _drop;
                do
                {
                    original = current;
                    System.EventHandler
                        removed = (System.EventHandler) System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _drop,
                        removed, original);
                } while ((object) current != original);
            }
        }

        private GENGHBIHOCEGOOBGDFANCIALOEIDPNLDNOPC ChannelFactory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _channelFactory;
            }
        }

        public bool IsEstablished
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                lock (_syncRoot)
                {
                    // Read under the lock so it agrees with GetChannel, Dispose and the fault
                    // handler, though the answer can be stale once the lock is released.
                    return _channel != null;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Velbelor.Windows.Rpc.IManagementChannel GetChannel()
        {
            Logger.Trace(
                OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                    3446));
            lock (_syncRoot)
            {
                // ThrowIfDisposed locks _syncRoot again; Monitor locks are reentrant, so the
                // nested lock does not block this thread.
                ThrowIfDisposed();
                if (_channel == null)
                {
                    // If opening fails, CreateChannel rethrows, _channel stays null and Establish
                    // is not raised, so the next call tries again.
                    _channel = CreateChannel();
                    // Establish is raised on the thread pool so GetChannel returns without waiting
                    // for handlers; a handler that calls GetChannel waits for this lock and then
                    // gets the same cached channel.
                    System.Threading.Tasks.Task.Run(
                        new System.Action(
                            RaiseEstablish));
                }

                return _channel;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Logger.Trace(
                OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                    2094));
            lock (_syncRoot)
            {
                // A second Dispose returns here without touching the channel.
                if (_disposed)
                {
                    return;
                }
                if (_channel is
                    System.ServiceModel.ICommunicationObject communicationObject)
                {
                    // Unsubscribed first so the fault handler no longer clears _channel or raises
                    // Drop for this channel while it is shut down.
                    communicationObject.Faulted -= HandleCommunicationObjectFaulted;
                    // Only an Opened channel is closed; in any other state it is just dropped from
                    // the field.
                    if (communicationObject.State == System.ServiceModel.CommunicationState.Opened)
                    {
                        try
                        {
                            communicationObject.Close(CloseTimeout);
                        }
                        catch (System.Exception e) when (e is System.ServiceModel.CommunicationException ||
                                                  e is System.TimeoutException)
                        {
                            // A close that fails with a communication or timeout error falls back
                            // to Abort; any other exception leaves Dispose before _disposed is
                            // set.
                            communicationObject.Abort();
                        }
                    }

                    _channel = null;
                }

                _disposed = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Velbelor.Windows.Rpc.IManagementChannel CreateChannel()
        {
            Velbelor.Windows.Rpc.IManagementChannel managementChannel =
                ChannelFactory.LDKKONNPECFLFEGOANAKMKALHDMBKAMHMIPO();
            if (managementChannel is System.ServiceModel.ICommunicationObject communicationObject)
            {
                try
                {
                    // Open blocks for up to OpenTimeout; Faulted is subscribed only after a
                    // successful open, so a channel that never opened is not tracked by the
                    // handler.
                    communicationObject.Open(OpenTimeout);
                    communicationObject.Faulted += HandleCommunicationObjectFaulted;
                }
                catch (System.Exception ex)
                {
                    Logger.Error(ex,
                        (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture,
                        OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG
                            .FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                                3470),
                        OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG
                            .FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                                3538));
                    // The error is logged and rethrown unchanged, so GetChannel's caller sees the
                    // original exception and stack trace.
                    throw;
                }
            }

            return managementChannel;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleCommunicationObjectFaulted(
            object sender,
            System.EventArgs e)
        {
            Logger.Trace(
                OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                    3568));
            if (sender is System.ServiceModel.ICommunicationObject communicationObject)
            {
                // A faulted communication object cannot be closed, only aborted, which releases
                // its resources.
                communicationObject.Abort();
            }

            lock (_syncRoot)
            {
                // Clearing the cache makes the next GetChannel build and open a fresh channel.
                _channel = null;
            }

            // Drop is raised outside the lock, on the thread that raised Faulted.
            Foundation.Common.EventHandlerExtensions.SafeInvoke(_drop, this,
                System.EventArgs.Empty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ThrowIfDisposed()
        {
            lock (_syncRoot)
            {
                if (_disposed)
                {
                    throw new System.ObjectDisposedException(
                        OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                            3636));
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ServiceCommunication()
        {
            KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
            Logger = NLog.LogManager.GetCurrentClassLogger();
            // Opening may wait up to 500 seconds, and a graceful close up to 50 seconds before
            // Dispose falls back to Abort.
            OpenTimeout = System.TimeSpan.FromSeconds(500.0);
            CloseTimeout = System.TimeSpan.FromSeconds(50.0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RaiseEstablish()
        {
            // _establish is read when the task runs, so handlers subscribed after GetChannel but
            // before this point are also called.
            Foundation.Common.EventHandlerExtensions.SafeInvoke(_establish, this,
                System.EventArgs.Empty);
        }
    }
}
