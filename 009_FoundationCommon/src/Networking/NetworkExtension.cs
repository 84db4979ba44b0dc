using Foundation.Common.Data;
using Foundation.Common.Debugging;

namespace Foundation.Common.Networking;

using System.Net;

public static class NetworkExtension
{
    private static readonly IPAddress defaultDnsAddress;

    public static IPAddress DefaultDnsAddress => defaultDnsAddress;

    static NetworkExtension()
    {
        var quirks = Quirks.Instance.Get<string>(KnownQuirks.FactoryDnsAddress);

        defaultDnsAddress = new IPAddress(new byte[] { 8, 8, 8, 8 });

        if (quirks.Value == null)
        {
            return;
        }

        if (IPAddress.TryParse(quirks.Value, out var quirkAddress))
        {
            defaultDnsAddress = quirkAddress;
        }
    }

    public static bool TryGetPrimaryNetworkInterfaceIndex(out NetworkInterfaceIndex networkInterfaceIndex)
    {
        try
        {
            networkInterfaceIndex = RoutingTable.GetBestInterfaceForAddress(DefaultDnsAddress);
            return true;
        }
        catch (System.Net.NetworkInformation.NetworkInformationException)
        {
            // A lookup failure reported as NetworkInformationException yields Unknown and false
            // instead of propagating.
            networkInterfaceIndex = NetworkInterfaceIndex.Unknown;
            return false;
        }
    }
}
