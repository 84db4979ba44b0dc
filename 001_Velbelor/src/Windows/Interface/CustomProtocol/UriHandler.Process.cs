using System;
using Velbelor.Windows.Interface.Startup;

namespace Velbelor.Windows.Interface.CustomProtocol
{
	public sealed partial class UriHandler
	{
		/// <summary>
		/// Hands the start's link to the running copy, or waits for this copy's handler.
		/// </summary>
		public static void Process( Uri uri ) => ProtocolUriProcessor.Process( uri );
	}
}
