namespace Velbelor.Windows.Services.Support
{
	/// <summary>
	/// Support service.
	/// </summary>
	public interface ISupportService
	{
		/// <summary>
		/// Launches default email client.
		/// </summary>
		void SendEmail();

		/// <summary>
		/// Contact the support for WT in the browser.
		/// </summary>
		void ContactSupport();
	}
}
