using System.Net;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Coding;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web
{
    /// <summary>
    /// Execution report record to track down event representation in SD result.
    /// </summary>
    [EventMetadata("sd_report")]
    public interface IServiceDiscoveryReport : IMetaEvent<IServiceDiscoveryReport>
    {
        /// <summary>
        /// Reason for discovery process. Ex. Logon, Timer.
        /// </summary>
        string Reason { get; set; }

        /// <summary>
        /// Total time discovery took.
        /// </summary>
        [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
        [PropertyMetadata("duration_ms")]
        // ReSharper disable once IdentifierTypo
        TimeDuration Duration { get; set; }

        /// <summary>
        /// Return IP address of server who supplied the result.
        /// </summary>
        [ToString]
        IPAddress ServerIP { get; set; }

        /// <summary>
        /// Server port on which SD happened.
        /// </summary>
        Integer ServerPort { get; set; }

        /// <summary>
        /// Server who supplied the result.
        /// </summary>
        /// <remarks>
        /// This is executed only for web requests: it is impossible to supply this info only with websockets.
        /// </remarks>
        string ServerDomain { get; set; }

        /// <summary>
        /// Error code property.
        /// </summary>
        [PropertyMetadata("error")]
        string ErrorCode { get; set; }

        /// <summary>
        /// Error type property.
        /// </summary>
        [PropertyMetadata("error_code")]
        int ErrorCategory { get; set; }

        /// <summary>
        /// Store connection notes like location etc.
        /// </summary>
        DynamicBag Notes { get; set; }
    }
}
