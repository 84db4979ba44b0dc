/*
 * Declares two parameterless support actions: sending an email and contacting support.
 */
namespace Velbelor.Windows.Services.Support
{
    public interface ISupportService
    {
        void SendEmail();

        void ContactSupport();
    }
}
