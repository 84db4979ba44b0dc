using Foundation.Common;

namespace Foundation.Vpn
{
	/// <summary>
	/// Specialization of connection reason for service discovery.
	/// </summary>
	public static class ServiceDiscoveryReason
	{
		/// <summary>
		/// Connection reason for virtual location change.
		/// </summary>
		public static readonly Reason VirtualLocationChange = new("Virtual location change", default(Reason.ReasonTrigger));
	}
}
