/*
 * Tracks the GDPR notice with one query asking whether it was shown and one call marking it shown.
 */
namespace Velbelor.Windows.Services.DynamicSpace
{
    public interface IGdprService
    {
        bool WasGdprNoticeShown();
        void SetGdprNoticeShown();
    }
}
