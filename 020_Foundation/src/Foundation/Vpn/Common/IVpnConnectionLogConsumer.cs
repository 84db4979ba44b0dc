/*
 * Takes connection log entries one by one; Complete marks the end.
 */
namespace Foundation.Vpn.Common
{
    public interface IVpnConnectionLogConsumer
    {
        void AddEntry(VpnConnectionLogEntry entry);
        void Complete();
    }
}
