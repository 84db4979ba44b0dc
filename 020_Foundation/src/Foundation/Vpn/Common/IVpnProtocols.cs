/*
 * Lists the names of the available protocols as plain strings.
 */
using System.Collections.Generic;

namespace Foundation.Vpn.Common
{
    public interface IVpnProtocols
    {
        IEnumerable<string> SupportedProtocols { get; }
    }
}
