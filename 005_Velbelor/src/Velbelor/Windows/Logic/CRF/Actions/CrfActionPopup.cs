/*
 * Holds a popup action with a character image, title, body and buttons, built from a JSON object.
 * When no buttons are passed, including through Parse's default, the shared OK set from
 * CrfActionButtonTypes is used instead.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionPopup : ICrfAction
    {
        public string Name { get { return "popup_event"; } }

        public string CharacterPng { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public ICollection<CrfActionButton> Buttons { get; set; }

        internal CrfActionPopup(string characterPng, string title, string body, ICollection<CrfActionButton> buttons = null)
        {
            // Replacing null here lets Parse pass its optional argument straight through.
            if (buttons == null)
            {
                buttons = CrfActionButtonTypes.OK;
            }

            CharacterPng = characterPng;
            Title = title;
            Body = body;
            Buttons = buttons;
        }

        public static CrfActionPopup Parse(string json, ICollection<CrfActionButton> buttons = null)
        {
            dynamic o = JObject.Parse(json);
            // Dynamic member lookup is case-sensitive, so the keys must be exactly Title and Body.
            // character_png must be an array, and only its first element is kept. A missing key
            // ends in an exception.
            return new CrfActionPopup(o.character_png[0].ToString(), o.Title.ToString(), o.Body.ToString(), buttons);
        }
    }
}
