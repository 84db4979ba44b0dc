using Foundation.Common;

namespace Velbelor.Windows.Services.Bandwidth
{
	/// <summary>
	/// The state of limited/unlimited bandwidth limit.
	/// </summary>
	public enum BandwidthLimitState
	{
		Limited,
		Reached50Limit,
		Reached80Limit,
		Reached100Limit,
		Unlimited
	}

	/// <summary>
	/// Handles reading bandwidth limit state from UAPI and BandwidthNotifications from the vpn client.
	/// </summary>
	public interface IBandwidthService
	{
		/// <summary>Bandwidth limit state</summary>
		BandwidthLimitState BandwidthLimitState { get; }

		/// <summary>Emits when bandwidth limit state has changed.</summary>
		event ValueEventHandler<BandwidthLimitState> BandwidthLimitStateChanged;
	}
}
