namespace Velbelor.Windows.Services.Analytics
{
	/// <summary>
	/// Reports analytics hits.
	/// </summary>
	public interface IAnalyticsService
	{
		/// <summary>
		/// Returns at once; any failure is swallowed by the implementation.
		/// </summary>
		void ScreenView(string screenName);
	}
}
