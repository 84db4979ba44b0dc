/*
 * Contract for reading wireless adapter and connection information, either for all interfaces or
 * for one interface by its GUID.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Common.Networking
{
    public interface IWlanService
    {
        WlanAdapterInfo GetActiveWlanAdapterInfo();

        IEnumerable<WlanConnectionInfo> EnumerateWirelessConnectionInfo();

        Boolean TryQueryWirelessConnectionInfo(Guid interfaceGuid, out WlanConnectionInfo connectionInfo);
    }
}
