/*
 * Settable latency check options: an enable flag, the ping and warmup ping counts, and the check
 * interval.
 */
using System;

namespace Foundation.Vpn.Latency
{
	public interface ILatencyCheckerParameters
	{
		bool IsEnabled { get; set; }
		int Pings { get; set; }
		int WarmupPings { get; set; }
		TimeSpan CheckInterval { get; set; }
	}
}
