/*
 * Defines the contract for sending an analytics event described by one text string.
 */
namespace Velbelor.Windows.Logic.Analytics
{
    public interface IAnalyticService
    {
        void SendAnalytics(string description);
    }
}
