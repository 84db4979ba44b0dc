namespace Foundation.Common.Networking
{
	/// <summary>
	/// Where a route came from (NL_ROUTE_ORIGIN).
	/// </summary>
	public enum RouteOrigin
	{
		Manual = 0,
		WellKnown = 1,
		Dhcp = 2,
		RouterAdvertisement = 3,
		SixToFour = 4,
	}
}
