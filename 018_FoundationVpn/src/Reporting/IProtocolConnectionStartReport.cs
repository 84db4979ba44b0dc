/*
 * Lets a protocol append server details from attempt info to a VpnConnectionEventsBuilder.
 */
using Foundation.Common.Networking;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.Reporting
{
	public interface IProtocolConnectionStartReport
	{
		void AppendWithServerInfo(VpnConnectionEventsBuilder builder, IVpnConnectionAttemptInfo connectionAttemptInfo);
	}
}
