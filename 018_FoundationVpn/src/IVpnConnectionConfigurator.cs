/*
 * Asynchronously adds settings to a VpnOptionsBuilder, given a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using NLog;

namespace Foundation.Vpn
{
	public interface IVpnConnectionConfigurator
	{
		ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token);
	}
}
