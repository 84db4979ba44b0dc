// Stand-in for the project's hidden-string tables (obfuscated names): each call returns a placeholder made from its number, never the hidden text.
using Protection;

namespace OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP
{
	public static class AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG
	{
		public static string FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(int id) => PlaceholderTable.For(id);
	}
}

namespace MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL
{
	public static class OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE
	{
		public static string DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(int id) => PlaceholderTable.For(id);
	}
}

namespace GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN
{
	public static class KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ
	{
		public static string IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(int id) => PlaceholderTable.For(id);
	}
}

namespace UY3BiEArlp6B4GPt9k
{
	public static class nCP5vtxT3QjsSeuiK3
	{
		public static string xuCtsHmOK(int id) => PlaceholderTable.For(id);
	}
}

namespace zXirxr2EBHsb2QfSMm
{
	public static class vL4iSbXrnKa9u9iMKX
	{
		public static string WvlHoVup1d(int id) => PlaceholderTable.For(id);
	}
}
