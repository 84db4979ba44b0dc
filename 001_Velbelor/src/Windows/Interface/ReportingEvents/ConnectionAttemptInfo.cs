/*
 * Holds one server connection attempt in the shape sent in analytics events, with snake_case keys
 * from the DataMember names. The constructor fills in a successful attempt: empty error, code 0,
 * port 443, SNI "default" and route "0".
 */
using System.Runtime.Serialization;
using Foundation.Common;

namespace Velbelor.Windows.Interface.ReportingEvents
{
    [DataContract]
    internal sealed class ConnectionAttemptInfo
    {
        public ConnectionAttemptInfo(DomainInfoInternal domainInfo, long duration)
        {
            // A null domain info throws before any property is set.
            Guard.ThrowIfNullArgument(domainInfo, nameof(domainInfo));

            Error = string.Empty;
            ErrorCode = 0;
            ServerIp = domainInfo.IpAddress;
            SniDomain = "default";
            ServerPort = 443;
            ServerDomain = domainInfo.HostName;
            Duration = duration;
            RouteId = "0";
        }

        [DataMember(Name = "server_ip")]
        public string ServerIp { get; set; }

        [DataMember(Name = "server_port")]
        public int ServerPort { get; set; }

        [DataMember(Name = "error_code")]
        public int ErrorCode { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a duration of 0 is left out of the output.
        /// </summary>
        [DataMember(Name = "duration", EmitDefaultValue = false)]
        public long Duration { get; set; }

        [DataMember(Name = "error")]
        public string Error { get; set; }

        /// <summary>
        /// Only null is left out here, so the constructor's "0" is still written.
        /// </summary>
        [DataMember(Name = "route_id", EmitDefaultValue = false)]
        public string RouteId { get; set; }
    
        [DataMember(Name = "sni")]
        public string SniDomain { get; set; }

        [DataMember(Name = "server_domain")]
        public string ServerDomain { get; set; }


	}
}
