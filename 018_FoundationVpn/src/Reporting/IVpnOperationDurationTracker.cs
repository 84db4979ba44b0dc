/*
 * Records operation starts by name; Complete returns a sequence of operation and duration pairs.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Vpn.Reporting
{
	public interface IVpnOperationDurationTracker
	{
		void TrackOperationStart(string operation);
		IEnumerable<(string operation, TimeSpan duration)> Complete();
	}
}
