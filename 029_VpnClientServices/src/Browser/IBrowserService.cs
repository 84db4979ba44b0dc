using System;

namespace Velbelor.Windows.Services.Browser
{
	/// <summary>
	/// Service for opening Web URI in browser.
	/// </summary>
	public interface IBrowserService
	{
		/// <summary>
		/// Opens the given address in the system browser.
		/// </summary>
		void OpenUrl(Uri url);
	}
}
