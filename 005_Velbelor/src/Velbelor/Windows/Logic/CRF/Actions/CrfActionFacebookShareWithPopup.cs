/*
 * Builds a Facebook share action preceded by a popup from a two-element JSON array. Element 0
 * becomes the popup and element 1 the share action. The constructor is internal, so code outside
 * the assembly obtains instances through Parse.
 */
using Velbelor.Windows.Logic.CRF.Actions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
	public sealed class CrfActionFacebookShareWithPopup : ICrfAction
	{
		public string Name { get; } = "FacebookShareWithPopup";

		public CrfActionPopup Popup { get; set; }

		public CrfActionShareOnFacebook FacebookShare { get; set; }

		internal CrfActionFacebookShareWithPopup(CrfActionPopup popup, CrfActionShareOnFacebook facebookShare)
		{
			Popup = popup;
			FacebookShare = facebookShare;
		}

        public static CrfActionFacebookShareWithPopup Parse(string json)
        {
            var jarr = JArray.Parse(json);
            // Both nested parsers take strings, so each array element is serialized back to JSON
            // first.
            var popup = CrfActionPopup.Parse(jarr[0].ToString(), null);
            var facebookShare = CrfActionShareOnFacebook.Parse(jarr[1].ToString());
            return new CrfActionFacebookShareWithPopup(popup, facebookShare);
        }
	}
}
