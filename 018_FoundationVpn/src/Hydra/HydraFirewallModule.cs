/*
 * Maintains a highest-priority firewall module whose filtering rules let Hydra's own traffic
 * through: specific sockets, every unicast address of one network adapter, and named process
 * paths. Each kind of permit keeps its own rule list behind its own lock. After any change,
 * UpdateDynamicRules snapshots all three lists, concatenates them into FilteringRules and asks the
 * shared context to apply them. Permit and forbid calls do nothing until OnInitialize sets the
 * initialized flag, and again after OnCleanup clears it, though the adapter and process permits
 * still return a disposable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;

using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.ExtProc;
using Foundation.Common;
using Foundation.Firewall.Context;
using Foundation.Firewall.Modules;
using Foundation.Firewall.Rules;
using NLog;

namespace Foundation.Vpn.Hydra {
	internal sealed class HydraFirewallModule : FirewallModuleBase, IHydraConsumeFirewallRules {
		private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

		private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;
		/// <summary>
		/// Only the keys matter: they are the set of permitted sockets from which
		/// RefreshSocketsDescriptors rebuilds every socket rule.
		/// </summary>
		private readonly ConcurrentDictionary<SocketInfo, bool> _permittedSockets = new ConcurrentDictionary<SocketInfo, bool>();
		private readonly object _permittedSocketsSync = new object();
		private readonly object _permitAdaptersSync = new object();
		private readonly object _permitProcessesSync = new object();
		private List<FilteringRule> _permittedSocketsDescriptors = new List<FilteringRule>();
		private List<FilteringRule> _permitAdaptersDescriptors = new List<FilteringRule>();
		private List<FilteringRule> _permitProcessesDescriptors = new List<FilteringRule>();
		private bool _initialized;

		public HydraFirewallModule(INetworkInterfaceCatalog networkInterfaceCatalog) {
			Check.NotNull(networkInterfaceCatalog, "networkInterfaceCatalog");

			_networkInterfaceCatalog = networkInterfaceCatalog;
		}

		public override FirewallModulePriority Priority {
			get { return FirewallModulePriority.Highest; }
		}

		public void PermitSocket(SocketInfo info) {
			if (_initialized) {
				var (localAddress, remoteAddress, protocolType) = info;
				Log.Trace(CultureInfo.InvariantCulture, "PermitSocket({0}, {1}, {2})", "Add", protocolType, localAddress, remoteAddress);

				// A socket already present is left as it is and only logged; the rules are rebuilt
				// and reapplied either way.
				if (!_permittedSockets.TryAdd(info, false)) {
					Log.Error(CultureInfo.InvariantCulture, "PermitSocket({0}, {1})", "Add");
				}

				RefreshSocketsDescriptors();
				UpdateDynamicRules();
			}
		}

		public void ForbidSocket(SocketInfo info) {
			if (_initialized) {
				var (localAddress, remoteAddress, protocolType) = info;
				Log.Trace(CultureInfo.InvariantCulture, "PermitSocket({0}, {1}, {2})", "Remove", protocolType, localAddress, remoteAddress);

				bool value;
				// Removing a socket that was never added just logs, then rebuilds the rules from
				// the remaining keys.
				if (!_permittedSockets.TryRemove(info, out value)) {
					Log.Error(CultureInfo.InvariantCulture, "PermitSocket({0}, {1})", "Remove");
				}

				RefreshSocketsDescriptors();
				UpdateDynamicRules();
			}
		}

		public IDisposable PermitNetworkAdapter(NetworkInterfaceIndex networkAdapterIndex) {
			if (_initialized) {
				lock (_permitAdaptersSync) {
					var networkAdapterIndexCopy = networkAdapterIndex;
					NetworkInterface networkInterface;
					// If the catalog does not know the index, the previous adapter rules stay and
					// are reapplied unchanged.
					if (_networkInterfaceCatalog.TryGetNetworkInterface(
						networkAdapterIndexCopy, out networkInterface)) {
						var permitAdaptersDescriptors = networkInterface
							.GetIpAddresses()
							.Select(unicast => unicast.Address)
							.Where(address => !address.IsAny())
							.Select(address => Context.CreateFilteringRule(
								"PermitNetworkAdapter_" + address.ToString())
								.WithAddressFamily(address.AddressFamily)
								.WithLocalIPAddress(address)
								.WithFilteringFlags(FilteringFlags.Sublayer)
								.Build())
							.ToList();

						// Assigning replaces rather than appends, so permitting a second adapter
						// drops the rules for the first.
						_permitAdaptersDescriptors = permitAdaptersDescriptors;
					}
				}

				UpdateDynamicRules();
			}

			// Disposing clears every adapter rule, not only this call's, and does not reapply the
			// rules itself; the change is picked up by the next UpdateDynamicRules.
			return Disposable.Create(UnpermitAdapters);
		}

		public IDisposable PermitProcess(string path) {
			if (_initialized) {
				lock (_permitProcessesSync) {
					var descriptor = Context
						.CreateFilteringRule("PermitProcess_" + path)
						.WithProcessName(path)
						.WithFilteringFlags(FilteringFlags.Sublayer)
						.Build();

					_permitProcessesDescriptors.Add(descriptor);
				}

				UpdateDynamicRules();
			}

			// Likewise, disposing clears all process rules and leaves reapplying to a later
			// update.
			return Disposable.Create(UnpermitProcesses);
		}

		protected override void OnInitialize() {
			_initialized = true;
		}

		protected override void OnCleanup() {
			_initialized = false;
		}

		private void UpdateDynamicRules() {
			IReadOnlyCollection<FilteringRule> permittedSockets;
			lock (_permittedSocketsSync) {
				// The socket list is taken as is because RefreshSocketsDescriptors swaps in a new
				// list; the adapter and process lists are copied because Add and Clear mutate them
				// in place.
				permittedSockets = _permittedSocketsDescriptors;
			}
			IReadOnlyCollection<FilteringRule> permittedAdapters;
			lock (_permitAdaptersSync) {
				permittedAdapters = _permitAdaptersDescriptors.ToArray();
			}
			IReadOnlyCollection<FilteringRule> permittedProcesses;
			lock (_permitProcessesSync) {
				permittedProcesses = _permitProcessesDescriptors.ToArray();
			}

			// Order is sockets, then adapters, then processes; for example, two sockets and one
			// process give a three-rule array.
			FilteringRules = permittedSockets
				.Concat(permittedAdapters)
				.Concat(permittedProcesses)
				.ToArray();

			Context.UpdateRules();
		}

		private void RefreshSocketsDescriptors() {
			lock (_permittedSocketsSync) {
				var sockets = _permittedSockets.Keys
					.Select(socket => Context
						.CreateFilteringRule("PermitSocket_" + socket.ToString())
						.WithProtocol(socket.ProtocolType)
						.WithAddressFamily(socket.LocalAddress.AddressFamily)
						.WithLocalIPAddress(socket.LocalAddress.Address)
						.WithLocalPort(socket.LocalAddress.Port)
						.WithRemoteIPAddress(socket.RemoteAddress.Address)
						.WithRemotePort(socket.RemoteAddress.Port)
						.WithFilteringFlags(FilteringFlags.Sublayer)
						.Build())
					.ToList();

				_permittedSocketsDescriptors = sockets;
			}
		}

		private void UnpermitAdapters() {
			lock (_permitAdaptersSync) {
				_permitAdaptersDescriptors.Clear();
			}
		}

		private void UnpermitProcesses() {
			lock (_permitProcessesSync) {
				_permitProcessesDescriptors.Clear();
			}
		}
	}
}
