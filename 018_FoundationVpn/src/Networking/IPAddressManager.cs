/*
 * Picks a free IPv4 host address inside a network and orders IPAddress values by their bytes. The
 * search starts at a given prefix length and widens the network one bit at a time until some
 * usable address is neither in the caller's set nor the network's last usable address. The netmask
 * overload turns the mask into a prefix length and hands off to the prefix overload. The comparer
 * puts nulls first and throws when the address families differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Foundation.Annotations;

namespace Foundation.Vpn.Networking
{
    public static class IPAddressManager
    {
        /// <summary>
        /// Implements IPAddress comparer to sort ip addresses.
        /// </summary>
        public static IComparer<IPAddress> IPAddressComparer => new Comparer();

        /// <summary>
        /// Tries prefix lengths from startCidr downward, so each round doubles the range searched.
        /// The loop stops once TryToNetmask rejects the value. Within each prefix, the usable
        /// addresses are scanned in order and the first one not in localAddresses is returned. For
        /// example, if every candidate under /30 is taken, the next round tries /29 from the same
        /// networkAddress.
        /// </summary>
        public static bool TryGetFirstAvailableLocalAddress(IPAddress networkAddress,
                                                            byte startCidr,
                                                            ISet<IPAddress> localAddresses,
                                                            out (IPAddress localAddress, IPAddress broadcastAddress, IPAddress netmask) result)
        {
            Check.NotNull(networkAddress, nameof(networkAddress));
            Check.NotNull(localAddresses, nameof(localAddresses));

            // An out parameter must be set on every return path, so a false result leaves all
            // three tuple items at their defaults.
            result = (default, default, default);

            for (var cidr = startCidr; IPNetwork.TryToNetmask(cidr, AddressFamily.InterNetwork, out var netMask); cidr--)
            {
                var ipNetwork = IPNetwork.Parse(networkAddress, netMask);

                // The value named broadcastAddress is the network's LastUsable address. It is
                // skipped as a candidate and returned as the second tuple item.
                var broadcastAddress = ipNetwork.LastUsable;
                foreach (var ipAddress in ipNetwork.ListIPAddress(FilterEnum.Usable))
                {
                    if (!localAddresses.Contains(ipAddress) && !broadcastAddress.Equals(ipAddress))
                    {
                        result = (ipAddress, broadcastAddress, netMask);
                        return true;
                    }
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// A mask that TryToCidr cannot turn into a prefix length makes this return false without
        /// searching.
        /// </summary>
        public static bool TryGetFirstAvailableLocalAddress(IPAddress networkAddress,
                                                            IPAddress startNetMask,
                                                            ISet<IPAddress> localAddresses,
                                                            out (IPAddress localAddress, IPAddress broadcastAddress, IPAddress netmask) result)
        {
            Check.NotNull(networkAddress, nameof(networkAddress));
            Check.NotNull(startNetMask, nameof(startNetMask));
            Check.NotNull(localAddresses, nameof(localAddresses));
            
            result = (default, default, default);
            
            if (!IPNetwork.TryToCidr(startNetMask, out var cidr))
            {
                return false;
            }
            
            return TryGetFirstAvailableLocalAddress(networkAddress, cidr.Value, localAddresses, out result);
        }

        /// <summary>
        /// Implements both the generic and the non-generic comparer interface, so it works with
        /// typed and untyped sorting APIs.
        /// </summary>
        private sealed class Comparer : IComparer<IPAddress>, IComparer
        {
            public int Compare(IPAddress xIpAddress, IPAddress yIpAddress)
            {
                if (ReferenceEquals(xIpAddress, yIpAddress))
                {
                    return 0;
                }
                
                if (yIpAddress is null)
                {
                    return 1;
                }
                
                if (xIpAddress is null)
                {
                    return -1;
                }
                
                // Equal families give byte arrays of the same length, so indexing yByte with
                // xByte's length stays in range.
                if (xIpAddress.AddressFamily == yIpAddress.AddressFamily)
                {
                    var xByte = xIpAddress.GetAddressBytes();
                    var yByte = yIpAddress.GetAddressBytes();
                    
                    for (var i = 0; i < xByte.Length; i++)
                    {
                        var val = xByte[i].CompareTo(yByte[i]);
                        if (val != 0)
                        {
                            return val;
                        }
                    }
                }
                else
                {
                    // IPv4 and IPv6 values are incomparable
                    throw new ArgumentException("IP Addresses have different address family.");
                }
                
                return 0;
            }
            
            /// <summary>
            /// Uses the same null ordering as the typed overload and then delegates when both
            /// arguments are IPAddress. Any other pair throws ArgumentException.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }
                
                if (y is null)
                {
                    return 1;
                }
                
                if (x is null)
                {
                    return -1;
                }
                
                if (x is IPAddress xIpAddress)
                {
                    if (y is IPAddress yIpAddress)
                    {
                        return Compare(xIpAddress, yIpAddress);
                    }
                }
                
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Expected type is {0}", nameof(IPAddress)));
            }
        }
    }
}
