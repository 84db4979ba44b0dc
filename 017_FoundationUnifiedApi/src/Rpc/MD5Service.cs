using System.Security.Cryptography;
using System.Text;

namespace Foundation.UnifiedApi.Rpc
{
	/// <summary>
	/// Hashes names into the resource paths of the API requests.
	/// </summary>
	internal sealed class MD5Service
	{
		public static readonly MD5Service DefaultMD5Service = new MD5Service();

		/// <summary>
		/// The MD5 of the UTF-8 text, as lower-case hex.
		/// </summary>
		public string Hash(string text)
		{
			using (var md5 = MD5.Create())
			{
				var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				var sb = new StringBuilder(hash.Length * 2);
				foreach (var b in hash) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
