/*
 * Internal reporting for a connection attempt. IConnectionReport is disposable and opens a start
 * report for a reason. Each With and For method returns a start report, so calls can be chained.
 * Established returns an IConnectionEndReport for the connection's end, while Failed and Canceled
 * return nothing.
 */
using System;
using System.Collections.Generic;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Vpn.Common;
using JetBrains.Annotations;

namespace Foundation.Vpn.Reporting
{
	internal interface IConnectionReport: IDisposable
	{
		IConnectionStartReport BeginConnectionStartReport(Reason reason);
	}

	internal interface IConnectionStartReport
	{
		IConnectionStartReport WithConnectionLog(IConnectionLog connectionLog);
		IConnectionStartReport ForProtocol(string protocol);
		IConnectionStartReport WithOptions(VpnOptions options);
		IConnectionStartReport WithSupportedAdapters(IReadOnlyCollection<NetworkAdapter> supportedNetworkAdapters);
		IConnectionStartReport WithAdapter(NetworkAdapter networkAdapter);
		IConnectionStartReport ForConnection(IVpnConnectionAttemptInfo connectionAttemptInfo);
		IConnectionStartReport WithOperationMeter(IVpnOperationDurationTracker meter);
		IConnectionEndReport Established(IVpnConnectionInfo connectionInfo);
		IConnectionStartReport ForAttempt(Guid attemptId);
		void Failed(Exception exception);
		void Canceled(bool unexpected);
	}
}
