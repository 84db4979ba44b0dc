/*
 * Holds an immutable pair: a required reason and an optional detail describing a connection
 * outcome. Instances are built only through the Create factories. A shared Empty instance holds
 * null for both values.
 */
namespace Foundation.Vpn.Common
{
	public sealed class ConnectionReportProperties
	{
		public static readonly ConnectionReportProperties Empty;

		private readonly string _reason;

		private readonly string _reasonDetail;

		private ConnectionReportProperties(string reason, string reasonDetail)
		{
			ProtectionRuntime.Loader.EnsureLoaded();
			_reason = reason;
			_reasonDetail = reasonDetail;
		}

		public string Reason => _reason;

		public string ReasonDetail => _reasonDetail;

		/// <summary>
		/// Rejects a null reason before construction, while reasonDetail may be null, so only Empty
		/// carries a null reason.
		/// </summary>
		public static ConnectionReportProperties Create(string reason, string reasonDetail)
		{
			ArgumentGuard.Check.NotNull(reason, ResourceStrings.Table.Get(248));
			return new ConnectionReportProperties(reason, reasonDetail);
		}

		public static ConnectionReportProperties Create(string reason)
		{
			return Create(reason, null);
		}

		static ConnectionReportProperties()
		{
			ProtectionRuntime.Loader.EnsureLoaded();
			Empty = new ConnectionReportProperties(null, null);
		}
	}
}
