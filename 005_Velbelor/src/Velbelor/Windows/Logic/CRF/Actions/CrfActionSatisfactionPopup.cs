/*
 * Action that combines a popup, an email action and a rate-us action. Parse reads the popup from
 * element 0 of a JSON array and the email from element 1, then creates the rate-us action itself.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions {
    public sealed class CrfActionSatisfactionPopup : ICrfAction {
        public string Name {
            get { return "SATISFACTION_POPUP";}
        }

        public CrfActionPopup Popup { get; set; }
        public CrfActionSendEmail SendEmail { get; set; }
        public CrfActionRateUs RateUs { get; set; }

        internal CrfActionSatisfactionPopup(CrfActionPopup popup, CrfActionSendEmail sendEmail, CrfActionRateUs rateUs) {
            Popup = popup;
            SendEmail = sendEmail;
            RateUs = rateUs;
        }

        public static CrfActionSatisfactionPopup Parse(string json) {
            JArray o = JArray.Parse(json);
            // No button type is passed here, unlike the respectful survey, which asks for YesNo.
            CrfActionPopup popup = CrfActionPopup.Parse(o[0].ToString(), null);
            CrfActionSendEmail sendEmail = CrfActionSendEmail.Parse(o[1].ToString());
            // The rate-us action is created here and not read from the array, so any further array
            // elements are ignored.
            CrfActionRateUs rateUs = new CrfActionRateUs();
            return new CrfActionSatisfactionPopup(popup, sendEmail, rateUs);
        }
    }
}
