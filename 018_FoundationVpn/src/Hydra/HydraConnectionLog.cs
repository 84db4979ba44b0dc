/*
 * Adapts a Hydra ConnectionInfo into a VpnConnectionLog by flattening its connected and failed
 * host lists into one log entry per host address. Both enumerators are lazy iterators, so the
 * wrapped source is read again each time they are enumerated. A host with no addresses still
 * yields one placeholder entry. Every entry uses the fixed port, and ToString defers to the
 * source.
 */
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.Hydra
{
    internal sealed class HydraConnectionLog : VpnConnectionLog
    {
        /// <summary>
        /// Every entry built here reports this port, whatever the address.
        /// </summary>
        private const int Port = 443;

        private readonly ConnectionInfo source;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HydraConnectionLog(ConnectionInfo source)
        {
            this.source = source;
        }

        private ConnectionInfo Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.source;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<VpnConnectionLogEntry> EnumerateConnectedEntries()
        {
            foreach (var connected in this.Source.Connected)
            {
                // A null or empty address list still yields exactly one entry, so the host is not
                // dropped. It uses IPAddress.Any, repeats the host error code as the state, and
                // sets the detail to 0.
                if (connected.Addresses == null || connected.Addresses.Count == 0)
                {
                    yield return new VpnConnectionLogEntry(
                        connected.HostName,
                        (int)connected.Error,
                        IPAddress.Any,
                        Port,
                        (int)connected.Error,
                        0);
                    continue;
                }

                // Yields one entry per address, with the host-level error repeated and the
                // per-address state and detail. For example, a host with three addresses yields
                // three entries.
                foreach (var address in connected.Addresses)
                {
                    yield return new VpnConnectionLogEntry(
                        connected.HostName,
                        (int)connected.Error,
                        address.Address,
                        Port,
                        (int)address.State,
                        address.ErrorDetail);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<VpnConnectionLogEntry> EnumerateFailedEntries()
        {
            foreach (var failed in this.Source.Failed)
            {
                // Works like the connected branch: a host with no addresses still produces one
                // placeholder entry.
                if (failed.Addresses == null || failed.Addresses.Count == 0)
                {
                    yield return new VpnConnectionLogEntry(failed.HostName, (int)failed.Error, IPAddress.Any, Port, (int)failed.Error, 0);
                    continue;
                }

                foreach (var address in failed.Addresses)
                    yield return new VpnConnectionLogEntry(failed.HostName, (int)failed.Error, address.Address, Port, (int)address.State, address.ErrorDetail);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // The text form comes entirely from the wrapped source.
            return this.Source.ToString();
        }
    }
}
