/*
 * Declares the connection end events: a basic one built on IConnectionEvent and a detailed one
 * built on IDetailedConnectionEvent. Both add a Duration encoded as Unix milliseconds and byte
 * Traffic counts.
 */
namespace Foundation.Vpn.Reporting.Events {
    using System;
    using System.Runtime.Serialization;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Data.Coding;
    using Foundation.Common.Data.Declarative;
    using Foundation.Common.Tracking;
    using Foundation.Common.Tracking.Declarative;

    [EventMetadata("connection_end", "vpn")]
    public interface IConnectionEnd : IMetaEvent<IConnectionEnd>, ICloneable<IConnectionEnd>, ISerializable, IConnectionEvent {
        [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
        TimeSpan Duration { get; set; }

        IConnectionTraffic Traffic { get; set; }
    }

    /// <summary>
    /// Unlike IConnectionStartDetailed, this does not extend its basic event, so it declares
    /// Duration and Traffic itself.
    /// </summary>
    [EventMetadata("connection_end_detailed", "vpn")]
    public interface IConnectionEndDetailed : IMetaEvent<IConnectionEndDetailed>, ICloneable<IConnectionEndDetailed>, ISerializable, IDetailedConnectionEvent {
        [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
        TimeSpan Duration { get; set; }

        IConnectionTraffic Traffic { get; set; }
    }
}
