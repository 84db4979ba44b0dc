using Foundation.Common;
using Foundation.Vpn.Common;

namespace Vpn.Client.Services.Location
{
	/// <summary>
	/// Location service.
	/// </summary>
	public interface ICurrentLocationService
	{
		/// <summary>
		/// Gets the current location.
		/// </summary>
		VpnLocation CurrentLocation { get; }

		/// <summary>
		/// Emits when <see cref="CurrentLocation" /> has changed.
		/// </summary>
		event ValueEventHandler<VpnLocation> CurrentLocationChanged;
	}
}
