/*
 * Takes connection log entries through AddEntry and has a separate Complete method.
 */
using NLog;

namespace Foundation.Vpn {
    public interface IVpnConnectionLogConsumer {
        void AddEntry(VpnConnectionLogEntry entry);

        void Complete();
    }
}
