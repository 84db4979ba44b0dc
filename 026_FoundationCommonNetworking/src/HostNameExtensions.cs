using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// Resolves a host name to one IPv4 address, or null when the name is unknown.
    /// </summary>
    public static class HostNameExtensions
    {
        public static IPAddress GetHostIPAddress(this string host)
        {
            try
            {
                return Pick(Dns.GetHostAddresses(host));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        public static async Task<IPAddress> GetHostIPAddressAsync(this string host)
        {
            try
            {
                return Pick(await Dns.GetHostAddressesAsync(host).ConfigureAwait(false));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        // The default ping socket is IPv4, so an IPv4 address is the one that can be reached.
        private static IPAddress Pick(IPAddress[] addresses)
            => addresses.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork);
    }
}
