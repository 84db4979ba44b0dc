using System;
using Velbelor.Windows.Interface.Startup;

namespace Velbelor.Windows.Interface.CustomProtocol
{
	public sealed partial class UriHandler
	{
		/// <summary>
		/// Hands the start's link to the running copy, or waits for this copy's handler. A start
		/// without a link only takes the links' address when it is free: with a copy running, it goes
		/// on to the single-instance check, which signals that copy.
		/// </summary>
		public static void Process( Uri uri )
		{
			if( uri != null ) ProtocolUriProcessor.Process( uri );
			else Register();
		}
	}
}
