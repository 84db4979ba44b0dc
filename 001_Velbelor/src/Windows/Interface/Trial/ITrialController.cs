/*
 * Contract pairing a NeedToShow check with Show, which takes a notes string.
 */
namespace Velbelor.Windows.Interface.Trial
{
    public interface ITrialController
    {
        bool NeedToShow();
        void Show(string notes);
    }
}
