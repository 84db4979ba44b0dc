/*
 * Creates an authorization string builder from VPN options and connection properties.
 */
namespace Foundation.Vpn.Identity
{
	public interface IAuthorizationStringBuilderFactory
	{
		IAuthorizationStringBuilder Create(VpnOptions options, VpnConnectionProperties properties);
	}
}
