/*
 * Adapter name, service name and connection status as strings; event notes and the client
 * configuration use this type.
 */
namespace Foundation.Vpn.Reporting
{
    public interface INetworkAdapterInfo
    {
        string Name { get; set; }
        string ServiceName { get; set; }
        string ConnectionStatus { get; set; }
    }
}
