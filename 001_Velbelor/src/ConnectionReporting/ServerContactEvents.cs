/*
 * Builds the reporting events for a server-contact attempt. The request event records when the
 * HTTP request started and derives a contact duration from the base event's initiation time. The
 * contacted event copies that duration from the request and attaches the resolved and DHCP
 * addresses. Each event's Payload puts its own keys and then the base payload's entries into one
 * immutable dictionary, and DomainAddress is the serializable host-and-IP pair both events carry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Serialization;

using Foundation.Common;
using Foundation.ExtProc.Hydra;
using Velbelor.Windows.Interface.ReportingEvents;
using Foundation.Vpn.VelbeLor.Gpr;

namespace ConnectionReporting
{
    internal sealed class ServerContactedEvent : Velbelor.Windows.Interface.ReportingEvents.ConnectionEvent, IGprEvent
    {
        public ServerContactedEvent(ServerContactRequestEvent request, ICollection<DomainAddress> ipAddrs, ICollection<DomainAddress> dhipAddrs) 
            : base(request)
        {
            Guard.ThrowIfNullArgument(request, nameof(request));

            IpAddresses = Guard.VerifyArgumentNotNull(ipAddrs, nameof(ipAddrs));
            DhcpIpAddresses = Guard.VerifyArgumentNotNull(dhipAddrs, nameof(dhipAddrs));

            // The duration is read once here, so a later change to the request's HttpRequestStart
            // does not reach this event; only the setter can change it afterwards.
            ServerContactDuration = request.ServerContactDuration;
        }

        public ICollection<DomainAddress> IpAddresses { get; }
        public ICollection<DomainAddress> DhcpIpAddresses { get; }
        public long ServerContactDuration { get; set; }
        public double TcpConnectnDuration { get; set; }

        public override string EventName => nameof(ServerContactedEvent);

        public IDictionary<string, object> Payload
        {
            get
            {
                // Plain addresses come first and DHCP addresses follow in the single "Ips" array,
                // and every entry carries the same ServerContactDuration, so two addresses give
                // two entries with equal durations.
                var ipAddrs = IpAddresses.Select(ToIpAddressPayload) // Convert to gpr ipAddr payload
                        .Concat(DhcpIpAddresses.Select(ToDhcpIpAddressPayload)) // Convert to gpr Dhcp payload
                        .ToArray();

                var builder = ImmutableDictionary.CreateBuilder<string, object>();
                builder.Add("ServerContactDuration", ServerContactDuration);
                builder.Add("TcpConnectnDuration", TcpConnectnDuration);
                builder.Add("Ips", ipAddrs);
                // The event's own keys go in first, then the base payload's entries are added to
                // the same builder.
                builder.AddRange(base.Payload);

                return builder.ToImmutable();
            }
        }

        private IpAddressPayload ToIpAddressPayload(DomainAddress a)
        {
            return new IpAddressPayload(a, ServerContactDuration);
        }

        /// <summary>
        /// This builds the same payload as ToIpAddressPayload, so a DHCP entry can be told apart
        /// only by its place after the plain ones in the array.
        /// </summary>
        private IpAddressPayload ToDhcpIpAddressPayload(DomainAddress a)
        {
            return new IpAddressPayload(a, ServerContactDuration);
        }
    }

    internal sealed class ServerContactRequestEvent : Velbelor.Windows.Interface.ReportingEvents.ConnectionEvent, IGprEvent
    {
        public DateTime HttpRequestStart
        {
            get;
            set;
        }

        public long ServerContactDuration
        {
            // If HttpRequestStart was never set, it stays at DateTime.MinValue, and the
            // subtraction gives a large negative duration.
            get
            {
                // The contact time is measured from InitiatedAtUtc. For example,
                // a start at 10:00:00.000 with the HTTP request at 10:00:02.500 gives 2500 ms. The
                // cast drops any
                // fraction of a millisecond.
                return (long)(HttpRequestStart - InitiatedAtUtc).TotalMilliseconds;
            }
        }

        public override string EventName => nameof(ServerContactRequestEvent);

        public IDictionary<string, object> Payload
        {
            get
            {
                var builder = ImmutableDictionary.CreateBuilder<string, object>();
                builder.Add("ServerContactDuration", ServerContactDuration);
                builder.AddRange(base.Payload);

                return builder.ToImmutable();
            }
        }
    }

    [DataContract]
    internal class DomainAddress 
    {
        /// <summary>
        /// This constructor leaves HostName and IpAddress null until they are set.
        /// </summary>
        public DomainAddress()
        {
        }

        public DomainAddress(DomainInfo domainInfo)
        {
            Guard.ThrowIfNullArgument(domainInfo, nameof(domainInfo));

            HostName = domainInfo.HostName;
            IpAddress = domainInfo.Addresses.FirstOrDefault()?.ToString() ?? "0.0.0.0";
        }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string IpAddress { get; set; }
    }
}
