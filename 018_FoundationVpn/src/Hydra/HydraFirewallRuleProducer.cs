/*
 * Keeps firewall rules in step with the host's sockets. On construction it permits the virtual
 * adapter and the host's process image. It then permits each socket the host reports as created
 * and forbids each socket reported as closed. The set of tracked sockets is guarded by _syncRoot,
 * but the firewall calls run outside the lock. Dispose detaches the handlers, disposes the adapter
 * rule and forbids every socket still tracked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.ExtProc.Hydra;

namespace Foundation.Vpn.Hydra
{
    /// <summary>
    /// Produces firewall rules for <see cref="IHydraConsumeFirewallRules"/>.
    /// </summary>
    internal sealed class HydraFirewallRuleProducer : IDisposable
    {
        private readonly MelraDor _host;
        private readonly IHydraConsumeFirewallRules _fwRuleSet;
        /// <summary>
        /// Holds the disposable rules that Dispose releases; in this class only the adapter rule is
        /// added.
        /// </summary>
        private readonly List<IDisposable> _allowRules;
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Tracks the sockets currently permitted, so Dispose can forbid those the host never
        /// reported as closed; the HashSet ignores a duplicate creation report.
        /// </summary>
        private readonly HashSet<SocketInfo> _allowedSockets = new HashSet<SocketInfo>();

        public HydraFirewallRuleProducer([NotNull]MelraDor host, NetworkDeviceInfo networkDevice,
            [NotNull]IHydraConsumeFirewallRules firewallRules)
        {
            Check.NotNull(host, nameof(host));
            Check.NotNull(firewallRules, nameof(firewallRules));
            _host = host;
            _fwRuleSet = firewallRules;
            _allowRules = new List<IDisposable>();
            _host.SocketCreated += OnSocketCreated;
            _host.SocketClosed += OnSocketClosed;
            _allowRules.Add(_fwRuleSet.PermitNetworkAdapter((NetworkInterfaceIndex)networkDevice.VirtualAdapterIndex.Value));
            _fwRuleSet.PermitProcess(host.FullImageName);
        }

        public void Dispose()
        {
            // The handlers are detached first so that no new socket is permitted once cleanup has
            // begun.
            _host.SocketCreated -= OnSocketCreated;
            _host.SocketClosed -= OnSocketClosed;
            _allowRules.ForEach((disposable) => disposable.Dispose());
            SocketInfo[] sockets;
            lock (_syncRoot)
            {
                // use a temporary copy of the socket collection to prevent collision with
                // event handler
                sockets = _allowedSockets.ToArray();
            }
            // This reuses the close handler, so each leftover socket is removed from the set and
            // forbidden just as if the host had closed it.
            foreach (var s in sockets)
            {
                OnSocketClosed(this, new ValueEventArgs<SocketInfo>(s));
            }
        }

        private void OnSocketCreated(object b, ValueEventArgs<SocketInfo> e)
        {
            lock (_syncRoot)
            {
                _allowedSockets.Add(e.Value);
            }
            _fwRuleSet.PermitSocket(e.Value);
        }

        private void OnSocketClosed(object b, ValueEventArgs<SocketInfo> e)
        {
            lock (_syncRoot)
            {
                _allowedSockets.Remove(e.Value);
            }
            _fwRuleSet.ForbidSocket(e.Value);
        }
    }
}
