/*
 * Pairs a NeedToShow check with a Show call that takes notes.
 */
namespace Vpn.Client.Interface.Trial
{
    public interface ITrialController
    {
        bool NeedToShow();
        void Show(string notes);
    }
}
