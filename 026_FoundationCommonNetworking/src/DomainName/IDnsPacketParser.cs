/*
 * Contract for turning raw DNS response bytes into a DnsResponse object.
 */
using System;
namespace Foundation.Common.Networking.DomainName
{
    public interface IDnsPacketParser
    {
        DnsResponse ParseResponse(System.ReadOnlySpan<byte> data);
    }
}
