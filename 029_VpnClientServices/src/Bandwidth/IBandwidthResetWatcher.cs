using System;

namespace Velbelor.Windows.Services.Bandwidth
{
	/// <summary>
	/// Signals when the daily bandwidth has been reset.
	/// </summary>
	internal interface IBandwidthResetWatcher
	{
		/// <summary>
		/// Handlers here re-query the 24-hour usage; the event carries no data of its own.
		/// </summary>
		event EventHandler BandwidthReset;
	}
}
