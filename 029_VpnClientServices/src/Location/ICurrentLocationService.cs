using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.Location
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
