/*
 * Base for VPN connections backed by a tunnel provider, turning the tunnel's error and
 * process-exit notifications into a single Broken event. The constructor subscribes to both
 * notifications and Dispose removes them, after which TunnelProvider is null. A lock-guarded
 * one-shot flag means at most one Broken event comes from those notifications over the
 * connection's lifetime. Derived classes supply the connection info and the logger, and may raise
 * Broken themselves through InvokeBroken.
 */
namespace Foundation.Vpn.Partner
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Networking;
    using NLog;
    using UnifiedSDK.Core.Model.Enums;
    using UnifiedSDK.Tunnel.Model.Common;
    using UnifiedSDK.Tunnel.Model.Tunnel;

    public abstract class PartnerConnection : IVpnConnection, IAsyncDisposable, IDisposable
    {
        private readonly object locker = new object();
        private ITunnelNotifications notifications;
        /// <summary>
        /// Set by the first CanBreakConnection call and never reset, so every later exit or error
        /// notification is ignored.
        /// </summary>
        private bool isBrokenSent;
        private bool isDisposed;

        public abstract IVpnConnectionInfo Info { get; }

        protected PartnerConnection(
            ITunnelProvider tunnelProvider,
            ITunnelNotifications notifications)
        {
            Check.NotNull(tunnelProvider, nameof(tunnelProvider));
            Check.NotNull(notifications, nameof(notifications));

            this.TunnelProvider = tunnelProvider;
            this.notifications = notifications;

            this.notifications.ErrorOccurred += this.ErrorOccurred;
            this.notifications.Exited += this.HostOnExited;
        }

        public event EventHandler<ConnectionBrokenEventArgs> Broken;

        public ITunnelProvider TunnelProvider { get; private set; }

        protected abstract ILogger Logger { get; }

        public virtual async Task DisconnectAsync(Reason reason)
        {
            try
            {
                if (this.TunnelProvider != null)
                {
                    this.Logger.Trace(CultureInfo.InvariantCulture, "Disconnecting Tunnel.", "PartnerConnection");
                    // The flag passed is true unless the reason's trigger is
                    // TunnelForceKilledByCore; a null reason also yields true.
                    await this.TunnelProvider.StopTunnelAsync(reason?.Trigger != Reason.ReasonTrigger.TunnelForceKilledByCore)
                        .ConfigureAwait(false);
                    this.Logger.Trace(CultureInfo.InvariantCulture, "Disconnected Tunnel.", "PartnerConnection");
                }
                else
                {
                    this.Logger.Trace(CultureInfo.InvariantCulture, "Tunnel provider is null.", "PartnerConnection");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including from the tunnel provider, reaches callers as a
                // VpnException holding the original as its inner exception.
                throw new VpnException(ex.Message, ex);
            }
        }

        public ValueTask DisposeAsync()
        {
            this.Dispose();
            GC.SuppressFinalize(this);
            return default;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing, so Dispose and DisposeAsync can both be called.
            if (this.isDisposed)
            {
                return;
            }

            {
                if (disposing)
                {
                    this.TunnelProvider = null;
                    // Detaches through a local copy after clearing the field, so handlers come off
                    // the instance that was subscribed.
                    var host = this.notifications;
                    this.notifications = null;
                    if (host != null)
                    {
                        host.Exited -= this.HostOnExited;
                        host.ErrorOccurred -= this.ErrorOccurred;
                    }
                }

                // Marked disposed even when disposing is false, though then nothing is detached.
                this.isDisposed = true;
            }
        }

        protected void InvokeBroken(object sender, ConnectionBrokenEventArgs e)
        {
            var handler = this.Broken;
            handler?.Invoke(sender, e);
        }

        private void HostOnExited(object sender, ProcessExitEventArgs e)
        {
            this.Logger.Trace("TunnelNotifications Process Exit Event. ExitCode: {1}.", "PartnerConnection", e.ExitCode);
            // CanBreakConnection runs before the exit code check, so an exit with code 0 raises
            // nothing yet still consumes the one-shot flag.
            if (!this.CanBreakConnection() || e.ExitCode == 0)
            {
                return;
            }

            var message = string.Format(
                CultureInfo.InvariantCulture,
                "Tunnel Process Exited.ExitCode: {0}",
                e.ExitCode);

            this.InvokeBroken(
                this,
                new ConnectionBrokenEventArgs(
                    isBroken: true,
                    message: message));

        }

        private void ErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            this.Logger.Trace("TunnelNotifications Process Error Occurred Event. ErrorMessage: {1},ErrorCode:{2}.", "PartnerConnection", e.Error);

            if (!this.CanBreakConnection())
            {
                return;
            }

            var message = string.Format("Tunnel Process Error Occurred.ErrorMessage: {0},ErrorCode:{1}", e.Message, e.Error);

            // Broken is raised for any error; only its isBroken value depends on the error kind.
            this.InvokeBroken(
                this,
                new ConnectionBrokenEventArgs(
                    this.IsBrokenAlert(e.Error),
                    message: message));
        }

        /// <summary>
        /// Permission denied or revoked and stops by the user or the system give false, marking an
        /// expected stop rather than a fault; every other error gives true.
        /// </summary>
        private bool IsBrokenAlert(OperationalError error)
        {
            switch (error)
            {
                case OperationalError.VpnPermissionDenied:
                case OperationalError.VpnPermissionRevoked:
                case OperationalError.VpnStoppedByUser:
                case OperationalError.VpnStoppedBySystem:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Test-and-set under the lock, so two notifications racing on different threads cannot
        /// both raise Broken.
        /// </summary>
        private bool CanBreakConnection()
        {
            lock (this.locker)
            {
                if (this.isBrokenSent)
                {
                    return false;
                }

                this.isBrokenSent = true;
                return true;
            }
        }
    }
}
