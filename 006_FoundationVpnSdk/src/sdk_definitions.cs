/*
 * Declares the internal contracts for the SDK layer: an instance that starts and stops the tunnel,
 * reports its state, lists locations and raises error and traffic events, plus a runner, an
 * availability check, a disposable terminator tied to a process id, and a connection configuration
 * with its provider. StartVpnAsync and GetLocationsAsync both take the configuration type that the
 * provider returns.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using UnifiedSDK.Core.Model.EventArgs;
using Foundation.Vpn.Reporting;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Sdk
{
    internal interface ISdkInstance
    {
        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        event EventHandler<TrafficChangedEventArgs> TrafficChanged;

        /// <summary>
        /// Needs a location and a duration tracker as well as the configuration, and completes with
        /// an IPEndPoint.
        /// </summary>
        Task<IPEndPoint> StartVpnAsync(ISdkConnectionConfiguration configuration, VpnLocation location, IVpnOperationDurationTracker durationTracker);

        Task StopVpnAsync();

        Task<SdkTunnelState> GetConnectionStateAsync();

        Task<IEnumerable<VpnLocation>> GetLocationsAsync(ISdkConnectionConfiguration configuration);
    }

    internal interface ISdkRunner
    {
        /// <summary>
        /// Returns a plain Task with no result, so a caller learns of failure only through the
        /// awaited task.
        /// </summary>
        Task EnsureRunningAsync();
    }

    internal interface ISdkAvailabilityProvider
    {
        bool GetIsAvailable();
    }

    internal interface ISdkServiceTerminator: IDisposable
    {
        int ProcessId { get; }
    }

    internal interface ISdkConnectionConfiguration
    {
        Uri Domain { get; }
        string DeviceHash { get; }
        Version ProductVersion { get; }
        NetworkInterface PrimaryNetworkInterface { get; }
    }

    internal interface ISdkConnectionConfigurationProvider
    {
        ISdkConnectionConfiguration GetConfiguration();
    }

    /// <summary>
    /// Returned by GetConnectionStateAsync; idle and disconnected are separate states.
    /// </summary>
    internal enum SdkTunnelState
    {
        TunnelIdle,
        TunnelConnecting,
        TunnelConnected,
        TunnelDisconnected
    }
}
