// Stand-in for the project's hidden-string tables: returns a placeholder made from the string's number, never the hidden text.
using System.Globalization;

namespace Protection
{
	/// <summary>A string table whose every entry reads "$str:&lt;number&gt;".</summary>
	public sealed class PlaceholderTable
	{
		public static readonly PlaceholderTable Shared = new PlaceholderTable();

		public string Get(int id) => For(id);

		public static string For(int id) => "$str:" + id.ToString(CultureInfo.InvariantCulture);
	}
}
