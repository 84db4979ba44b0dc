/*
 * Extension methods over NetworkInterface that classify an interface (up, loopback, tunnel),
 * expose its unicast, gateway and DHCP server addresses, and read its IPv4 or IPv6 properties.
 * Each method first hands its argument to Check.NotNull and then reads the interface directly. The
 * Try property methods check Supports before fetching, TryGetIndex builds on them to derive a
 * NetworkInterfaceIndex, and Match compares against that derived index.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.NetworkInformation;
using Foundation.Annotations;
using Foundation.Common.Networking;

namespace Foundation.Networking
{
    [PublicAPI]
    public static class NetworkInterfaceExtensions
    {
        public static bool IsUp(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.OperationalStatus == OperationalStatus.Up;
        }

        public static bool IsLoopback(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback;
        }

        public static bool IsTunnel(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return IsTunnel(networkInterface.NetworkInterfaceType, networkInterface.Description);
        }

        /// <summary>
        /// Static overload so the tunnel rule can be applied to a type and description pair without
        /// a live interface. Any one of the four conditions is enough, and string.Contains is
        /// ordinal and case-sensitive here. Example: type Tunnel with description "isatap.lan"
        /// gives false unless the text also contains "Tunnel", while type Ppp gives true whatever
        /// the description.
        /// </summary>
        public static bool IsTunnel(NetworkInterfaceType type, string description)
        {
            Check.NotNull(description, nameof(description));

            return (type == NetworkInterfaceType.Ppp)
                   || ((type == NetworkInterfaceType.Tunnel) && !description.Contains("isatap"))
                   || ((int) type == 53)
                   || description.Contains("Tunnel");
        }

        public static IEnumerable<UnicastIPAddressInformation> GetIpAddresses(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.GetIPProperties().UnicastAddresses;
        }

        public static IEnumerable<GatewayIPAddressInformation> GetGatewayAddresses(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.GetIPProperties().GatewayAddresses;
        }

        public static IEnumerable<IPAddress> GetDhcpServerAddresses(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.GetIPProperties().DhcpServerAddresses;
        }

        public static IPv4InterfaceProperties GetIPv4Properties(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.GetIPProperties().GetIPv4Properties();
        }

        public static bool TryGetIPv4Properties(this NetworkInterface networkInterface, [NotNullWhen(true)] out IPv4InterfaceProperties? properties)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            // Cleared up front so the out value is null on the false path, which is what
            // NotNullWhen(true) promises callers.
            properties = null;

            // Supports is checked first so protocol properties are only fetched when the interface
            // carries that protocol.
            if (networkInterface.Supports(NetworkInterfaceComponent.IPv4))
            {
                properties = networkInterface.GetIPv4Properties();

                return true;
            }

            return false;
        }

        public static IPv6InterfaceProperties GetIPv6Properties(this NetworkInterface networkInterface)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            return networkInterface.GetIPProperties().GetIPv6Properties();
        }

        public static bool TryGetIPv6Properties(this NetworkInterface networkInterface, [NotNullWhen(true)] out IPv6InterfaceProperties? properties)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            properties = null;

            if (networkInterface.Supports(NetworkInterfaceComponent.IPv6))
            {
                properties = networkInterface.GetIPv6Properties();

                return true;
            }

            return false;
        }

        public static bool TryGetIndex(this NetworkInterface networkInterface, out NetworkInterfaceIndex index)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            // Placeholder left in place when neither protocol is available; callers must go by the
            // returned bool, not this value.
            index = (NetworkInterfaceIndex) int.MaxValue;

            // IPv4 is tried first, so on a dual-stack interface the index comes from the IPv4
            // properties, and IPv6 is only consulted when IPv4 isn't supported.
            if (networkInterface.TryGetIPv4Properties(out var ipV4Properties))
            {
                index = (NetworkInterfaceIndex) ipV4Properties.Index;

                return true;
            }

            if (networkInterface.TryGetIPv6Properties(out var ipV6Properties))
            {
                index = (NetworkInterfaceIndex) ipV6Properties.Index;

                return true;
            }

            return false;
        }

        public static bool Match(this NetworkInterface networkInterface, NetworkInterfaceIndex index)
        {
            Check.NotNull(networkInterface, nameof(networkInterface));

            // Short-circuits so an interface with no obtainable index never matches, even when the
            // given index equals the int.MaxValue placeholder that TryGetIndex leaves behind.
            return networkInterface.TryGetIndex(out var otherIndex) && (otherIndex == index);
        }
    }
}
