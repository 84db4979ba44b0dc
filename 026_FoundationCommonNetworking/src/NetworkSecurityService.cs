using System;
using Foundation.Common.Interop;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// A wireless network counts as safe when its connection has security enabled.
    /// </summary>
    internal sealed class NetworkSecurityService : INetworkSecurityService
    {
        public bool IsWirelessNetworkSafe(Guid adapterId) => UnsafeNativeMethods.IsWirelessNetworkSafe(adapterId);
    }
}
