/*
 * Action that pairs a yes/no popup with a survey, built from a two-element JSON array: the popup
 * is taken from the first element and the survey from the second.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions {
    public sealed class CrfActionRespectfulSurvey : ICrfAction {
        public string Name {
            get { return "RESPECTFUL_SURVEY";}
        }

        public CrfActionPopup Popup { get; set; }
        public CrfActionSurvey Survey { get; set; }

        internal CrfActionRespectfulSurvey(CrfActionPopup popup, CrfActionSurvey survey) {
            Popup = popup;
            Survey = survey;
        }

        public static CrfActionRespectfulSurvey Parse(string json) {
            JArray o = JArray.Parse(json);
            // Each element is turned back into JSON text with ToString and parsed again by its own
            // type. An array with fewer than two elements makes the indexing throw.
            CrfActionPopup popup = CrfActionPopup.Parse(o[0].ToString(), CrfActionButtonTypes.YesNo);
            CrfActionSurvey survey = CrfActionSurvey.Parse(o[1].ToString());
            return new CrfActionRespectfulSurvey(popup, survey);
        }
    }
}
