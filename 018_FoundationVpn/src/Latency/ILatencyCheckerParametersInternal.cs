/*
 * Adds change events for the enable flag and the check interval to the latency parameters. The
 * interface has no access modifier, so it is internal.
 */
using System;
using JetBrains.Annotations;

namespace Foundation.Vpn.Latency
{
	using Foundation.Common;

	interface ILatencyCheckerParametersInternal : ILatencyCheckerParameters
	{
		event ValueEventHandler<bool> IsEnabledChanged;
		event ValueEventHandler<TimeSpan> CheckIntervalChanged;
	}
}
