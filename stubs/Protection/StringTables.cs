// Stand-in for the project's hidden-string tables (readable names): each call returns a placeholder made from its number, never the hidden text.
using Protection;

public static class StringTable
{
	public static readonly PlaceholderTable Instance = PlaceholderTable.Shared;
	public static string Get(int id) => PlaceholderTable.For(id);
}

public static class StringResources
{
	public static readonly PlaceholderTable Instance = PlaceholderTable.Shared, Table = PlaceholderTable.Shared;
	public static string Get(int id) => PlaceholderTable.For(id);
}

public static class ResourceStrings
{
	public static readonly PlaceholderTable Table = PlaceholderTable.Shared;
}

public static class ProtectedStrings
{
	public static string Get(int id) => PlaceholderTable.For(id);
}

public static class StringUtil
{
	public static string Decode(int id) => PlaceholderTable.For(id);
}

public static class WrappingFunctions
{
	public static string GetString(int id) => PlaceholderTable.For(id);
}

public static class StringMutator
{
	public static string EncodeString(int id) => PlaceholderTable.For(id);
}

public static class StringDecryptor
{
	public static readonly PlaceholderTable Instance = PlaceholderTable.Shared;
}

namespace Protection
{
	public static class StringDecoder
	{
		public static string Decode(int id) => PlaceholderTable.For(id);
	}
}

namespace Protection.Strings
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace EncodedStrings
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace StringData
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace StringSupport
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace Foundation.Text
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace Velbelor.Windows.Sdk.Resources
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace EncryptedStrings
{
	public static class StringStore
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace StringProtection
{
	public static class ProtectedStrings
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}

namespace StringPool
{
	public static class Strings
	{
		public static string itRyxKUh5p(int id) => PlaceholderTable.For(id);
	}
}

namespace VpnShell
{
	public static class VpnShellObfuscatedStrings
	{
		public static string GetString(int id) => PlaceholderTable.For(id);
	}
}

namespace Velbelor.Windows.Logic.CRF.Labels
{
	// Here, not global: the global name EncodedStrings is the namespace above.
	public static class EncodedStrings
	{
		public static string Decode(int id) => PlaceholderTable.For(id);
	}
}

namespace Foundation.Common.Data.Fusion
{
	// Here, not global: a global Resources would hide the parts' own Properties.Resources classes.
	public static class Resources
	{
		public static string REMOVE(int id) => PlaceholderTable.For(id);
	}
}

namespace Calnoren.Service.Protection
{
	public static class CStringifier
	{
		public static string Stringify(int id) => PlaceholderTable.For(id);
	}
}

// 004 names the table's namespace in a using (EncryptedStrings).
namespace EncryptedStrings
{
	public static class StringTable
	{
		public static string Get(int id) => PlaceholderTable.For(id);
	}
}
