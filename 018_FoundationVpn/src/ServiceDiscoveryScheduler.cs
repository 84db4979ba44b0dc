using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Sdk;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.Networking;

namespace Foundation.Vpn;

internal sealed class ServiceDiscoveryScheduler : IContainerScopeService, IAsyncDisposable, IDisposable
{
	private static readonly Reason ForceUpdateReason = new("Traffic diverted");

	private readonly IServiceDiscoveryEvents m_ServiceDiscoveryEvents;
	private readonly IServiceDiscoveryControls m_ServiceDiscoveryControls;
	private readonly INetworkStateAwareness m_NetworkStateAwareness;
	/// <summary>
	/// A concurrent bag because failures arrive on event threads while the queued refresh drains
	/// it; duplicates are kept and requested again.
	/// </summary>
	private readonly ConcurrentBag<SectionParametersQuery> m_SectionsToForceRefresh;
	private readonly TaskQueue m_TaskQueue;

	public ServiceDiscoveryScheduler(
		IServiceDiscoveryEvents serviceDiscoveryEvents,
		IServiceDiscoveryControls serviceDiscoveryControls,
		INetworkStateAwareness networkStateAwareness)
	{
		m_ServiceDiscoveryEvents = serviceDiscoveryEvents;
		m_ServiceDiscoveryControls = serviceDiscoveryControls;
		m_NetworkStateAwareness = networkStateAwareness;
		m_SectionsToForceRefresh = new ConcurrentBag<SectionParametersQuery>();
		m_TaskQueue = new TaskQueue();
	}

	public void Initialize()
	{
		// Failed sections are collected here until the next traffic diversion; nothing is
		// refreshed on failure alone.
		m_ServiceDiscoveryEvents.ConfigurationQueryFailed += OnConfigurationQueryFailed;
		m_NetworkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;
	}

	public async ValueTask DisposeAsync()
	{
		// The queue is drained or cancelled before unsubscribing, so a pending refresh cannot run
		// against a disposed scheduler.
		await m_TaskQueue
			.DisposeAsync()
			.ConfigureAwait(false);

		Dispose();
	}

	public void Dispose()
	{
		m_ServiceDiscoveryEvents.ConfigurationQueryFailed -= OnConfigurationQueryFailed;
		m_NetworkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
	}

	private void OnConfigurationQueryFailed(object _, ValueEventArgs<IReadOnlyCollection<SectionParametersQuery>> e)
	{
		foreach (var query in e.Value)
		{
			m_SectionsToForceRefresh.Add(query);
		}
	}

	private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
	{
		// Only the switch to diverted triggers a refresh; turning diversion off leaves the
		// collected sections waiting.
		if (e.Value)
		{
			// We need to schedule the request update, because the network state awareness
			// may already have a lock on its state and the request for new data will
			// take to long (until the timeout, which is way longer than desired)
			m_TaskQueue.Enqueue(QueueResfreshSectionsRequest);
		}
	}

	private async Task QueueResfreshSectionsRequest(CancellationToken cancellationToken)
	{
		// We wait a bit and then request a sections update. The reason is
		// that the current network state awareness is locking its properties
		// and the refresh confuses the API. So we just wait until the traffic
		// diversion is complete and then request an update.
		await Task.Delay(SdkDefaults.WaitAfterTrafficDiverted, cancellationToken)
			.ConfigureAwait(false);

		// Materializing empties the bag at this moment; failures reported afterwards wait for the
		// next diversion. An empty collection is still passed on.
		m_ServiceDiscoveryControls.RequestSectionsUpdate(GetSectionsToForceRefresh().ToReadOnlyCollection());
	}

	private IEnumerable<SectionParametersQuery> GetSectionsToForceRefresh()
	{
		while (m_SectionsToForceRefresh.TryTake(out var query))
		{
			// Each query is copied with the new reason, so the stored failure records are left
			// unchanged.
			yield return query with { Reason = ForceUpdateReason };
		}
	}
}
