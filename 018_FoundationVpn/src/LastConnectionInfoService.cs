/*
 * Records the attempt id and virtual location of the most recent VPN session start so other code
 * can read them later. The constructor only stores the event source. Values change only after
 * Initialize subscribes to SessionStarted, and Dispose removes that subscription.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Vpn;
using Foundation.Vpn.Networking;
using DualStackConnectionState = Foundation.Vpn.Networking.DualStackConnectionState;

namespace Foundation.Vpn;

/// <summary>
/// Service that caches the latest connection information.
/// </summary>
public class LastConnectionInfoService : ILastConnectionInfoService
{
	private readonly IVpnSessionEvents m_SessionEvents;
	private Guid m_LastConnectionAttemptId;
	private VpnLocation m_LastConnectionLocation;

	/// <summary>
	/// Initializes a new instance of the <see cref="LastConnectionInfoService"/> class.
	/// </summary>
	public LastConnectionInfoService(IVpnSessionEvents sessionEvents)
	{
		Check.NotNull(sessionEvents);
		m_SessionEvents = sessionEvents;
		// Until the first session starts, the location reads as VpnLocation.Any and the attempt id
		// stays at default(Guid).
		LastConnectionLocation = VpnLocation.Any;
	}

	public Guid LastConnectionAttemptId
	{
		get => m_LastConnectionAttemptId;
		private set => m_LastConnectionAttemptId = value;
	}

	public VpnLocation LastConnectionLocation
	{
		get => m_LastConnectionLocation;
		private set => m_LastConnectionLocation = value;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// Unsubscribes whatever the disposing flag is, so a direct Dispose call also detaches.
		m_SessionEvents.SessionStarted -= OnSessionStarted;
	}

	public void Initialize()
	{
		m_SessionEvents.SessionStarted += OnSessionStarted;
	}

	private void OnSessionStarted(object _, ValueEventArgs<IVpnConnectionInfo> e)
	{
		// Each session start overwrites both values together, so they always describe the same
		// attempt.
		LastConnectionAttemptId = e.Value.AttemptId;
		LastConnectionLocation = e.Value.VirtualLocation;
	}
}
