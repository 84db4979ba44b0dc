using System;
using Foundation.Common;

namespace Foundation.Vpn
{
	/// <summary>
	/// What one connection attempt reports about itself: why and when it started, its id, where its
	/// backend and routes came from.
	/// </summary>
	public sealed class VpnConnectionProperties
	{
		public ConnectionReportProperties ReportProperties { get; set; }
		public Guid ConnectionAttemptId { get; set; }
		public DateTimeOffset ConnectionAttemptTime { get; set; }
		public Reason Reason { get; set; }
		public VpnBackendMode BackendMode { get; set; }
		public VpnRoutesSource RoutesSource { get; set; }
	}
}
