namespace Foundation.Vpn.Internal
{
	/// <summary>
	/// Names of the timed steps of a connect that the duration tracker reports.
	/// </summary>
	internal static class KnownPerformanceCounters
	{
		public const string PrepareVpnConnection = nameof(PrepareVpnConnection);

		public const string EstablishVpnConnection = nameof(EstablishVpnConnection);
	}
}
