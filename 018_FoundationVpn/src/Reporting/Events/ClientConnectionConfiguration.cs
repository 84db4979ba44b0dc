/*
 * Holds JSON connection settings for a reporting event: domain bypass settings, adapter details
 * and the IP leak flag; the bypass settings start non-null.
 */
namespace Foundation.Vpn.Reporting.Events;

using Newtonsoft.Json;

public class ClientConnectionConfiguration
{
    public ClientConnectionConfiguration() => this.SmartVpn = new();

    [JsonProperty("smart_vpn")]
    public DomainBypassConfiguration SmartVpn { get; set; }

    [JsonProperty("network_adapter")]
    public NetworkAdapterInfo NetworkAdapter { get; set; }

    [JsonProperty("prevent_ip_leak")]
    public bool PreventIpLeak { get; set; }
}
