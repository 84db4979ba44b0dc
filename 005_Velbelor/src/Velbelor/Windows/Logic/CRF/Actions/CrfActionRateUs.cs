/*
 * Action marker whose fixed name "RATE_US" is its only content.
 */
namespace Velbelor.Windows.Logic.CRF.Actions {
    public sealed class CrfActionRateUs : ICrfAction {
        public string Name {
            get { return "RATE_US";}
        }
    }
}
