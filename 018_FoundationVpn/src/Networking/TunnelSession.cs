using System;

namespace Foundation.Vpn.Networking
{
	/// <summary>
	/// A session of a tunnel; its type names the values that belong to sessions, such as the reason
	/// the last one ended.
	/// </summary>
	internal sealed class TunnelSession<TConnection>
	{
	}

	internal static class TypeKeyExtensions
	{
		/// <summary>
		/// "TunnelSession.sessionTerminationReason" for a field of TunnelSession&lt;&gt;.
		/// </summary>
		public static string GetKeyName(this Type type, string name) => type.Name.Split('`')[0] + "." + name;
	}
}
