/*
 * Declares Initialize and Teardown lifecycle calls and a settable flag for reconnecting after
 * resume.
 */
namespace Velbelor.Windows.Services.Power
{
    public interface IPowerModeService
    {
        bool ReconnectAfterResume { get; set; }

        void Initialize();

        void Teardown();
    }
}
