/*
 * Answers a yes-or-no safety question about a wireless adapter identified by its Guid.
 */
using System;
namespace Foundation.Common.Networking
{
    public interface INetworkSecurityService
    {
        bool IsWirelessNetworkSafe(System.Guid adapterId);
    }
}
