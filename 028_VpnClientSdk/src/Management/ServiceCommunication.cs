/*
 * Keeps at most one open management channel, created on first request and shared until it faults
 * or the object is disposed. GetChannel creates and opens the channel through the injected factory
 * under _channelLock, then raises Establish on a thread-pool task. A Faulted handler aborts the
 * channel and clears it, so the next GetChannel builds a fresh one, and then raises Drop. Dispose
 * closes an opened channel, aborting it if closing fails, and after that GetChannel throws
 * ObjectDisposedException.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using NLog;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    internal sealed class ServiceCommunication : IServiceCommunication, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan OpenCommunicationTimeout = TimeSpan.FromSeconds(500);
        private static readonly TimeSpan CloseCommunicationTimeout = TimeSpan.FromSeconds(50);

        /// <summary>
        /// Null both before the first GetChannel and after a fault, and IsEstablished reports
        /// exactly that.
        /// </summary>
        private IManagementChannel _channel;
        private bool _isDisposed;
        /// <summary>
        /// Guards _channel and _isDisposed together, so a fault clearing the channel cannot
        /// interleave with creation or disposal.
        /// </summary>
        private readonly object _channelLock = new object();

        public ServiceCommunication([NotNull] IChannelFactory channelFactory)
        {
            ChannelFactory = Check.NotNull(channelFactory, nameof(channelFactory));
        }

        public event EventHandler Establish;
        public event EventHandler Drop;

        private IChannelFactory ChannelFactory { get; }

        public bool IsEstablished
        {
            get
            {
                lock (_channelLock)
                {
                    return _channel != null;
                }
            }
        }

        public IManagementChannel GetChannel()
        {
            Logger.Trace(nameof(GetChannel));

            lock (_channelLock)
            {
                // The lock is reentrant, so the nested lock inside ThrowIfDisposed does not block
                // here.
                ThrowIfDisposed();

                if (_channel == null)
                {
                    // If opening throws, the exception leaves before assignment and _channel stays
                    // null, so the next call tries again.
                    _channel = CreateChannel();
                    // Establish runs on a thread-pool task, so its handlers never execute while
                    // _channelLock is held.
                    Task.Run(() => EventHandlerExtensions.SafeInvoke(Establish, this, EventArgs.Empty));
                }

                return _channel;
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Logger.Trace(nameof(Dispose));

            lock (_channelLock)
            {
                if (_isDisposed)
                    return;

                if (_channel is ICommunicationObject communicationObject)
                {
                    // Unsubscribing first keeps a fault raised during Close from reaching
                    // HandleCommunicationObjectFaulted and raising Drop on an object being
                    // disposed.
                    communicationObject.Faulted -= HandleCommunicationObjectFaulted;

                    if (communicationObject.State == CommunicationState.Opened)
                    {
                        try
                        {
                            communicationObject.Close(CloseCommunicationTimeout);
                        }
                        catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                        {
                            // Close can fail with these when the other side is gone; Abort then
                            // tears the channel down without waiting.
                            communicationObject.Abort();
                        }
                    }

                    _channel = null;
                }

                _isDisposed = true;
            }
        }

        #endregion

        private IManagementChannel CreateChannel()
        {
            var result = ChannelFactory.Create();

            if (result is ICommunicationObject communicationObject)
            {
                try
                {
                    communicationObject.Open(OpenCommunicationTimeout);
                    // Faulted is hooked only after Open succeeds; a failed open is logged and
                    // rethrown to GetChannel.
                    communicationObject.Faulted += HandleCommunicationObjectFaulted;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to create a channel.", nameof(CreateChannel));
                    throw;
                }
            }

            return result;
        }

        private void HandleCommunicationObjectFaulted(object sender, EventArgs e)
        {
            Logger.Trace(nameof(HandleCommunicationObjectFaulted));

            // A faulted WCF object cannot be closed gracefully, so it is aborted.
            if (sender is ICommunicationObject communicationObject)
                communicationObject.Abort();

            lock (_channelLock)
            {
                _channel = null;
            }

            // Drop is raised after the lock is released, on the thread that raised Faulted.
            EventHandlerExtensions.SafeInvoke(Drop, this, EventArgs.Empty);
        }

        private void ThrowIfDisposed()
        {
            lock (_channelLock)
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(nameof(ServiceCommunication));
            }
        }
    }
}
