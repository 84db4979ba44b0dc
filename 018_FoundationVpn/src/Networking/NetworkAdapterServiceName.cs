namespace Foundation.Vpn.Networking
{
	/// <summary>
	/// Driver service names of the virtual adapters the engine opens its tunnel on.
	/// </summary>
	public static class NetworkAdapterServiceName
	{
		public const string Vpn = "Wintun";

		public const string WireGuardVpn = "WireGuard";
	}
}
