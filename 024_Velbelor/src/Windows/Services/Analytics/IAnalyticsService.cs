/*
 * Declares one call that records a screen view by its screen name.
 */
namespace Velbelor.Windows.Services.Analytics
{
    public interface IAnalyticsService
    {
        void ScreenView(string screenName);
    }
}
