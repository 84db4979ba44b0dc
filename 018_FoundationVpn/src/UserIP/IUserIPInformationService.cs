/*
 * Gives the current user IP information, with an event that passes the new value.
 */
using Foundation.Common;
using Foundation.Networking.Web;

namespace Foundation.Vpn.UserIP
{
	public interface IUserIPInformationService
	{
		event ValueEventHandler<IIPInformation> UserIPInformationChanged;
		
		IIPInformation UserIPInformation { get; }
	}
}
