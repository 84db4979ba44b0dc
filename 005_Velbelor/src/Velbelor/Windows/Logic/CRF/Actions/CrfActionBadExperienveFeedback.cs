/*
 * Builds a bad-experience feedback action from a two-element JSON array by pairing a popup action
 * with a send-email action.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
	public sealed class CrfActionBadExperienveFeedback : ICrfAction
	{
		public string Name { get; } = "BadExperienceFeedback";

		public CrfActionPopup Popup { get; set; }

		public CrfActionSendEmail SendEmail { get; set; }

		internal CrfActionBadExperienveFeedback(CrfActionPopup popup, CrfActionSendEmail sendEmail)
		{
			Popup = popup;
			SendEmail = sendEmail;
		}

		/// <summary>
		/// Index 0 must hold the popup and index 1 the email. Each element is turned back into JSON
		/// text for its own parser. An array shorter than two elements makes the indexer throw.
		/// </summary>
		public static CrfActionBadExperienveFeedback Parse(string json)
		{
			var jarr = JArray.Parse(json);
			var popup = CrfActionPopup.Parse(jarr[0].ToString(), null);
			var sendEmail = CrfActionSendEmail.Parse(jarr[1].ToString());
			return new CrfActionBadExperienveFeedback(popup, sendEmail);
		}
	}
}
