using System;
using System.Net;
using Foundation.Annotations;
using Foundation.Common.Interop;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// Represents an IPv4 or IPv6 route entry.
    /// </summary>
    public sealed class IPForwardRow
    {
        /// <summary>
        /// The local network interface identifier for the route.
        /// <para>
        /// Values for this member are 64-bit values that are guaranteed to remain constant while a network interface remains installed, 
        /// although the values can change if the network interface is removed and reinstalled. Values for this member will remain the 
        /// same across system restarts.
        /// </para>
        /// </summary>
        public long InterfaceLuid { get; internal set; }

        /// <summary>
        /// The local network interface index for the route.
        /// <para>
        /// This index value corresponds to the <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv4Interfaces().Index" /> 
        /// or <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv6Interfaces().Index" /> property.
        /// </para>
        /// </summary>
        public NetworkInterfaceIndex InterfaceIndex { get; internal set; }

        /// <summary>
        /// The destination IP address prefix.
        /// </summary>
        public IPNetworkPrefix DestinationPrefix { get; internal set; }

        /// <summary>
        /// The next hop IP address to which packets using the route are forwarded.
        /// </summary>
        public IPAddress NextHop { get; internal set; }

        /// <summary>
        /// Contains the length of the route prefix within a site prefix to which a route applies.
        /// </summary>
        /// <remarks>
        /// This member contains a value of 0xFF if the route does not apply to a site prefix. This member is used only for site-local IPv6 routes.
        /// </remarks>
        public byte SitePrefixLength { get; internal set; }

        /// <summary>
        /// The remaining length of time (in seconds) that the route is valid.
        /// </summary>
        /// <remarks>
        ///  To specify infinity, use <see cref="System.Threading.Timeout.InfiniteTimeSpan"/>.
        ///  
        /// This member is used only for IPv6 routes. 
        /// </remarks> 
        public TimeSpan ValidLifetime { get; internal set; }

        /// <summary>
        /// The remaining length of time (in seconds) that the route is preferred. When the preferred lifetime expires, the route is 
        /// considered deprecated.
        /// </summary>
        /// <remarks>
        /// To specify infinity, use <see cref="System.Threading.Timeout.InfiniteTimeSpan"/>. 
        /// 
        /// This member is used only for IPv6 routes. 
        /// </remarks> 
        public TimeSpan PreferredLifetime { get; internal set; }

        /// <summary>
        /// The protocol routing metric offset for the route, which is added to the interface metric offset for the interface.
        /// </summary>
        public int Metric { get; internal set; }

        /// <summary>
        /// The route protocol.
        /// </summary>
        public RouteProtocol Protocol { get; internal set; }

        /// <summary>
        /// Indicates whether the route is a local loopback route.
        /// </summary>
        public bool Loopback { get; internal set; }

        /// <summary>
        /// Indicates whether the route was auto-configured.
        /// </summary>
        public bool AutoConfigured { get; internal set; }

        /// <summary>
        /// Indicates whether the route is an address that has been published. Published addresses are included in DNS and SMLP.
        /// </summary>
        public bool Published { get; internal set; }

        /// <summary>
        /// Indicates whether the route has an infinite lifetime.
        /// </summary>
        public bool Immortal { get; internal set; }

        /// <summary>
        /// Indicates how long (in milliseconds) ago the route was added to the table. 
        /// </summary>
        public TimeSpan Age { get; internal set; }

        /// <summary>
        /// Origin for the route. 
        /// </summary>
        public RouteOrigin Origin { get; internal set; }

        /// <summary>
        /// Every property has an internal setter, so only code in this assembly can fill a row; a
        /// caller outside it gets an empty route from this constructor. Until the properties are
        /// set, the values are the language defaults: InterfaceLuid and Metric are 0,
        /// DestinationPrefix and NextHop are null, ValidLifetime, PreferredLifetime and Age are
        /// TimeSpan.Zero rather than infinite, and Loopback, AutoConfigured, Published and Immortal
        /// are false. A zero lifetime here therefore does not mean the route has expired; it can
        /// also mean the row was never filled. SitePrefixLength starts at 0, not the 0xFF that
        /// marks a route without a site prefix, so a blank row does not read as "no site prefix".
        /// </summary>
        public IPForwardRow() { }
    }
}
