/*
 * Lists the machine's network interfaces. If the system query throws NetworkInformationException,
 * it logs the error and returns an empty sequence, so callers can enumerate the result without
 * handling that failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using NLog;

namespace Foundation.Common.Networking
{
    internal sealed class NetworkInterfaceCatalog : INetworkInterfaceCatalog
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NetworkInterface> GetAllNetworkInterfaces()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (NetworkInformationException e)
            {
                Log.Error(e, "Failed to get all network interfaces.");
                // Only NetworkInformationException is caught, so other exceptions still reach the
                // caller.
                return Enumerable.Empty<NetworkInterface>();
            }
        }
    }
}
