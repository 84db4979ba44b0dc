/*
 * Declarative contracts for connection telemetry events. IConnectionEvent holds the fields that
 * start and end events share, and IDetailedConnectionEvent adds network availability and notes.
 * Interfaces marked with EventMetadata combine these with IMetaEvent, ICloneable and
 * ISerializable. Smaller contracts (configuration, details, durations, traffic, tests) nest inside
 * them as properties or collections. Attributes on properties attach short names such as caid or
 * error_code, and state encodings: ToString with a format, or ToUnixTime in milliseconds.
 */
namespace Foundation.Vpn.Reporting.Events {
    using System;
    using System.Net;
    using System.Runtime.Serialization;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Data.Coding;
    using Foundation.Common.Data.Declarative;
    using Foundation.Common.Tracking;
    using Foundation.Common.Tracking.Declarative;

    /// <summary>
    /// Client-side settings for a connection; IConnectionStart nests this under the
    /// client_connection_config name.
    /// </summary>
    public interface IClientConnectionConfiguration {
        IDomainBypassConfiguration BypassConfiguration { get; set; }

        IDomainRouteConfiguration RouteConfiguration { get; set; }

        INetworkAdapterInfo NetworkAdapter { get; set; }

        bool PreventIpLeak { get; set; }

        bool KillSwitch { get; set; }

        bool LocalNetworkAccess { get; set; }
    }

    /// <summary>
    /// Element type of IConnectionStartDetailed.Details. ProtocolError is tagged error, the same
    /// name that IConnectionEvent.ErrorCode uses, and ServerIP is marked ToString.
    /// </summary>
    public interface IConnectionDetails {
        string ServerDomain { get; set; }

        [ToString]
        IPAddress ServerIP { get; set; }

        int ServerPort { get; set; }

        IConnectionDurations Duration { get; set; }

        int ErrorCode { get; set; }

        string RouteId { get; set; }

        [PropertyMetadata("error")]
        Integer ProtocolError { get; set; }

        [PropertyMetadata("sni")]
        string SniDomain { get; set; }
    }

    /// <summary>
    /// A named operation with a duration encoded as Unix-time milliseconds.
    /// IDetailedConnectionEventNotes.Durations collects these, and
    /// IVpnOperationDurationTracker.Complete yields pairs of the same shape.
    /// </summary>
    public interface IConnectionDuration {
        string Operation { get; set; }

        [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
        TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// Per-stage timings that IConnectionDetails holds as Duration, stored as Integer values rather
    /// than TimeSpan.
    /// </summary>
    public interface IConnectionDurations {
        Integer
            TlsHandshakeStarted { get; set; }

        Integer
            TcpHandshakeCompleted { get; set; }

        Integer
            TransportReady { get; set; }

        Integer
            TlsHandshakeCompleted { get; set; }

        Integer
            ClosedSuccessfully { get; set; }
    }

    /// <summary>
    /// Fields shared by start and end events: the attempt time as Unix milliseconds (catime) and
    /// the attempt id in the Guid D format (caid). The D format gives 32 hex digits in hyphenated
    /// groups, without braces. The rest are the reason, error category and code, requested
    /// location, protocol, server, session, backend and service discovery details.
    /// </summary>
    public interface IConnectionEvent {
        [ToUnixTime(Kind = UnixTimeKind.Milliseconds), PropertyMetadata("catime")]
        DateTimeOffset ConnectionAttemptTime { get; set; }

        [ToString("D"), PropertyMetadata("caid")]
        Guid ConnectionAttemptId { get; set; }

        string Reason { get; set; }

        string ReasonDetail { get; set; }

        [PropertyMetadata("error_code")]
        int ErrorCategory { get; set; }

        [PropertyMetadata("error")]
        string ErrorCode { get; set; }

        [PropertyMetadata("to_country")]
        string RequestedVirtualLocation { get; set; }

        string Protocol { get; set; }

        int ServerPort { get; set; }

        [ToString]
        IPAddress ServerIP { get; set; }

        string SessionId { get; set; }

        [PropertyMetadata("hydra_version")]
        string TunnelVersion { get; set; }

        [PropertyMetadata("unified_sd")]
        Bool UnifiedSD { get; set; }

        [PropertyMetadata("mode")]
        string BackendMode { get; set; }

        [PropertyMetadata("routes_source")]
        string RoutesSource { get; set; }

        [PropertyMetadata("api_content")]
        DynamicBag ServiceDiscoveryContent { get; set; }

        [PropertyMetadata("ucr_sd_source")]
        string ServiceDiscoverySource { get; set; }

        [PropertyMetadata("sd_in_tunnel")]
        int ServiceDiscoveryInTunnel { get; set; }

        [PropertyMetadata("server_name")]
        string ServerName { get; set; }
    }

    /// <summary>
    /// Start event named connection_start with vpn as its second argument. It adds an elapsed
    /// Duration as Unix milliseconds, plus the client configuration.
    /// </summary>
    [EventMetadata("connection_start", "vpn")]
    public interface IConnectionStart : IMetaEvent<IConnectionStart>, ICloneable<IConnectionStart>, ISerializable, IConnectionEvent {
        [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
        TimeSpan Duration { get; set; }

        [PropertyMetadata("client_connection_config")]
        IClientConnectionConfiguration ClientConnectionConfiguration { get; set; }
    }

    /// <summary>
    /// Extends both IConnectionStart and IDetailedConnectionEvent, which both derive from
    /// IConnectionEvent, so it has one set of shared fields. It adds a read-only Details
    /// collection.
    /// </summary>
    [EventMetadata("connection_start_detailed", "vpn")]
    public interface IConnectionStartDetailed : IMetaEvent<IConnectionStartDetailed>, ICloneable<IConnectionStartDetailed>, ISerializable, IConnectionStart, IDetailedConnectionEvent {
        IContractCollection<IConnectionDetails> Details { get; }
    }

    /// <summary>
    /// Byte counts in and out as longs; end events nest this as Traffic.
    /// </summary>
    public interface IConnectionTraffic {
        long BytesIn { get; set; }
        long BytesOut { get; set; }
    }

    /// <summary>
    /// NetworkAvailability is converted to double and written with the F2 format, so 0.5 becomes
    /// "0.50". The Notes object holds the attached collections.
    /// </summary>
    public interface IDetailedConnectionEvent : IConnectionEvent {
        [ToString("F2", ConvertTo = TypeCode.Double)]
        DoublePrecision
            NetworkAvailability { get; set; }

        IDetailedConnectionEventNotes Notes { get; set; }
    }

    /// <summary>
    /// Collections for detailed events. SupportedNetworkAdapters and NetworkAdapters share the
    /// INetworkAdapterInfo element type, and Durations holds named operation timings.
    /// </summary>
    public interface IDetailedConnectionEventNotes {
        IContractCollection<INetworkAvailabilityTest>
            NetworkAvailabilityTests { get; set; }

        IContractCollection<INetworkAdapterInfo>
            SupportedNetworkAdapters { get; set; }

        IContractCollection<INetworkAdapterInfo>
            NetworkAdapters { get; set; }

        IContractCollection<IConnectionDuration>
            Durations { get; set; }
    }

    /// <summary>
    /// Bypass settings: an enable flag, a domain count and an app count.
    /// </summary>
    public interface IDomainBypassConfiguration {
        bool BypassEnabled { get; set; }
        int BypassDomains { get; set; }
        int BypassApps { get; set; }
    }

    /// <summary>
    /// Same shape as the bypass configuration above, but for routing.
    /// </summary>
    public interface IDomainRouteConfiguration {
        bool RouteEnabled { get; set; }
        int RouteDomains { get; set; }
        int RouteApps { get; set; }
    }

    /// <summary>
    /// One availability test: its type, its result, and the URL written as a string.
    /// </summary>
    public interface INetworkAvailabilityTest {
        string Type { get; set; }
        string Result { get; set; }

        [ToString]
        Uri Url { get; set; }
    }

    /// <summary>
    /// Named ui_view with no second argument, unlike the vpn events in this file.
    /// </summary>
    [EventMetadata("ui_view")]
    public interface IUIViewEvent : IMetaEvent<IUIViewEvent>, ICloneable<IUIViewEvent>, ISerializable {
        string Notes { get; set; }
        string Placement { get; set; }
    }
}
