/*
 * Parses a JSON array and uses only its first object, which must hold the popup fields, a url and
 * a buttons object. The yes and no labels become the popup's two buttons, in that order, in place
 * of the OK default. The url is stored as a plain string.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionPopupOpenUrl : ICrfAction
    {
        public string Name { get { return "popup_event_openurl"; } }

        public CrfActionPopup Popup { get; set; }
        public string Url { get; set; }

        public CrfActionPopupOpenUrl(CrfActionPopup popup, string url)
        {
            Popup = popup;
            Url = url;
        }

        public static CrfActionPopupOpenUrl Parse(string json)
        {
            var a = JArray.Parse(json);
            var buttonsObject = a[0].Value<JObject>("buttons");
            // A missing yes_button or no_button key gives a null label rather than an exception.
            // Both buttons get an empty second argument.
            var yesButton = new CrfActionButton(buttonsObject.Value<string>("yes_button"), string.Empty);
            var noButton = new CrfActionButton(buttonsObject.Value<string>("no_button"), string.Empty);
            var buttons = new List<CrfActionButton>
            {
                yesButton,
                noButton
            };

            // The first element is written back to text and parsed again, so it must also carry
            // character_png, Title and Body.
            var popup = CrfActionPopup.Parse(a[0].ToString(), buttons);
            // Unlike CrfActionOpenUrl, the url is not checked or converted to a Uri here.
            var url = a[0].Value<string>("url");

            return new CrfActionPopupOpenUrl(popup, url);
        }
    }
}
