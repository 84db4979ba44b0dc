// Stand-in for the firewall modules' hidden-string table (ConstantStore): each call returns a placeholder made from its number, never the hidden text.
using Protection;

namespace Foundation.Vpn
{
	public static class ConstantStore
	{
		public const int RequestProBlockIpLeakFirewall = 1;

		public static readonly string Default = PlaceholderTable.For(0);

		public static string Get(int id) => PlaceholderTable.For(id);
	}
}
