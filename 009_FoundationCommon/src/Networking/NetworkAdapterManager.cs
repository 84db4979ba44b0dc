/*
 * Finds network adapters through WMI queries and switches them on or off. The static constructor
 * registers a factory with WmiClassFactory that builds each NetworkAdapter through
 * NetworkAdapterBuilder; it runs before any member of this class is first used. Lookups by
 * interface index or service name build a WMI condition and pass it to GetNetworkAdapter, which
 * returns the first match. WMI, COM and IO failures are logged and become empty results, while
 * other exceptions are wrapped in NetworkAdapterException. The enable and disable helpers run
 * synchronously and return completed tasks.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Diagnostics;
using Foundation.Common.Extensions;
using Foundation.Common.Instrumentation;
using JetBrains.Annotations;
using NLog;
using WmiConditionBuilder = Foundation.Common.Instrumentation.WmiConditionBuilder;

#endregion

namespace Foundation.Common.Networking;

[PublicAPI]
public static class NetworkAdapterManager {
    private static readonly ILogger logger;

    static NetworkAdapterManager() {
        logger = LogManager.GetCurrentClassLogger();
        WmiClassFactory<NetworkAdapter>.RegisterTypeFactory(c => {
            var builder = new NetworkAdapterBuilder(c);
            return builder.Build();
        });
    }

    /// <summary>
    /// Only an adapter whose Disabled is exactly false comes back unchanged; any other value tries
    /// Enable. If that fails, the adapter passed in is returned, so callers must check Disabled on
    /// the result to know whether it worked.
    /// </summary>
    public static Task<NetworkAdapter> EnsureNetworkAdapterEnabled(NetworkAdapter networkAdapter) {
        Check.NotNull(networkAdapter, nameof(networkAdapter));
        if (networkAdapter.Disabled is false) {
            return Task.FromResult(networkAdapter);
        }

        try {
            return Task.FromResult(networkAdapter.Enable());
        } catch (ManagementException e) {
            logger.Error(e, "Enabling network adapter {0} has been failed.", networkAdapter.Name);
        } catch (COMException e) {
            logger.Error(e, "Enabling network adapter {0} has been failed.", networkAdapter.Name);
        } catch (Exception e) {
            // Unexpected exceptions go to ExceptionPolicy before logging, but they are still
            // swallowed like the two expected types above.
            ExceptionPolicy.ReportException(e);
            logger.Error(e, "Enabling network adapter {0} has been failed.", networkAdapter.Name);
        }

        return Task.FromResult(networkAdapter);
    }

    /// <summary>
    /// Mirrors EnsureNetworkAdapterEnabled: only Disabled exactly true returns early, and on
    /// failure the adapter passed in is returned unchanged.
    /// </summary>
    public static Task<NetworkAdapter> EnsureNetworkAdapterDisabled(NetworkAdapter networkAdapter) {
        Check.NotNull(networkAdapter, nameof(networkAdapter));
        if (networkAdapter.Disabled is true) {
            return Task.FromResult(networkAdapter);
        }

        try {
            return Task.FromResult(networkAdapter.Disable());
        } catch (ManagementException e) {
            logger.Error(e, "Disabling network adapter {0} has been failed.", networkAdapter.Name);
        } catch (COMException e) {
            logger.Error(e, "Disabling network adapter {0} has been failed.", networkAdapter.Name);
        } catch (Exception e) {
            ExceptionPolicy.ReportException(e);
            logger.Error(e, "Disabling network adapter {0} has been failed.", networkAdapter.Name);
        }

        return Task.FromResult(networkAdapter);
    }

    /// <summary>
    /// Streams adapters as the searcher yields them. The token is passed to the searcher and also
    /// checked before each yield, so cancellation stops at the next item. Unlike the other queries,
    /// it does no exception handling, so WMI errors reach the caller.
    /// </summary>
    public static async IAsyncEnumerable<NetworkAdapter> EnumerateNetworkAdapters([EnumeratorCancellation] CancellationToken token = default) {
        await using var networkAdapterSearcher = new AsyncManagementObjectSearcher<NetworkAdapter>();
        await foreach (var adapter in networkAdapterSearcher.Get(token).ConfigureAwait(false)) {
            token.ThrowIfCancellationRequested();
            yield return adapter;
        }
    }

    /// <summary>
    /// Runs an unfiltered query and applies the predicate in process. A predicate that throws a
    /// type outside the filtered catch is wrapped in NetworkAdapterException.
    /// </summary>
    public static async Task<IEnumerable<NetworkAdapter>> EnumerateNetworkAdapters(NetworkAdapterPredicate networkAdapterPredicate) {
        Check.NotNull(networkAdapterPredicate, nameof(networkAdapterPredicate));
        try {
            await using var networkAdapterSearcher = new AsyncManagementObjectSearcher<NetworkAdapter>();
            var networkAdapters = new List<NetworkAdapter>();
            await foreach (var networkAdapter in networkAdapterSearcher.Get().ConfigureAwait(false)) {
                if (networkAdapterPredicate(networkAdapter)) {
                    networkAdapters.Add(networkAdapter);
                }
            }

            return networkAdapters.ToReadOnlyCollection();
        } catch (Exception e) when (e is ManagementException or ExternalException or IOException) {
            logger.Error(e, "WMI request to enumerate network adapters has been failed.");
            return Enumerable.Empty<NetworkAdapter>();
        } catch (Exception e) {
            throw new NetworkAdapterException("WMI request to enumerate network adapters has been failed.", e);
        }
    }

    /// <summary>
    /// For index 7 the builder makes a condition matching InterfaceIndex equal to 7, and the first
    /// adapter found is returned.
    /// </summary>
    public static async Task<NetworkAdapter> GetNetworkAdapter(NetworkInterfaceIndex index) {
        var condition = new WmiConditionBuilder()
            .Where("InterfaceIndex", WmiConditionBuilder.Operator.Equal, index)
            .Build();
        return await GetNetworkAdapter(condition).ConfigureAwait(false);
    }

    public static async Task<NetworkAdapter> GetNetworkAdapter(string condition = null) {
        try {
            await using var networkAdapterSearcher = new AsyncManagementObjectSearcher<NetworkAdapter>(condition);
            // Returning inside the loop takes only the first result; await using still disposes
            // the searcher on this early exit.
            await foreach (var networkAdapter in networkAdapterSearcher.Get().ConfigureAwait(false)) {
                return networkAdapter;
            }

            // A query with no match yields NetworkAdapter.EmptyAdapter rather than null, and WMI
            // failures below do the same.
            return NetworkAdapter.EmptyAdapter;
        } catch (Exception e) when (e is ManagementException or ExternalException or IOException) {
            logger.Error(e, "WMI request to enumerate network adapters has been failed.");
            return NetworkAdapter.EmptyAdapter;
        } catch (Exception e) {
            throw new NetworkAdapterException("WMI request to enumerate network adapters has been failed.", e);
        }
    }

    public static async Task<NetworkAdapter> GetNetworkAdapterByServiceName(string serviceName) {
        // Check.NotEmpty guards serviceName before it is placed in the WMI condition.
        Check.NotEmpty(serviceName, nameof(serviceName));

        var condition = new WmiConditionBuilder()
            .Where("ServiceName", WmiConditionBuilder.Operator.Equal, serviceName)
            .Build();
        return await GetNetworkAdapter(condition).ConfigureAwait(false);
    }

    /// <summary>
    /// Collects every adapter matching the optional condition, with the same error handling as the
    /// predicate overload.
    /// </summary>
    private static async Task<IEnumerable<NetworkAdapter>> GetNetworkAdapters(string condition = null) {
        try {
            await using var networkAdapterSearcher = new AsyncManagementObjectSearcher<NetworkAdapter>(condition);
            var networkAdapters = new List<NetworkAdapter>();
            await foreach (var networkAdapter in networkAdapterSearcher.Get().ConfigureAwait(false)) {
                networkAdapters.Add(networkAdapter);
            }

            return networkAdapters.ToReadOnlyCollection();
        } catch (Exception e) when (e is ManagementException or ExternalException or IOException) {
            logger.Error(e, "WMI request to enumerate network adapters has been failed.");
            return Enumerable.Empty<NetworkAdapter>();
        } catch (Exception e) {
            throw new NetworkAdapterException("WMI request to enumerate network adapters has been failed.", e);
        }
    }

    #region Nested types

    /// <summary>
    /// Used by EnumerateNetworkAdapters to choose which adapters go into the result.
    /// </summary>
    public delegate bool NetworkAdapterPredicate(NetworkAdapter networkAdapter);

    #endregion
}
