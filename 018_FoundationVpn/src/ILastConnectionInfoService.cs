/*
 * Exposes read-only details of the most recent connection attempt: its id, location, address,
 * server name and protocol. The backend mode is nullable, so it may be absent.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace Foundation.Vpn
{
    public interface ILastConnectionInfoService
    {
        Guid LastConnectionAttemptId { get; }
        VpnLocation LastConnectionLocation { get; }
        IPAddress LastConnectionLocationAddress { get; }
        string LastConnectionServerName { get; }
        VpnBackendMode? LastConnectionBackendMode { get; }
        string LastConnectionProtocol { get; }
    }
}
