/*
 * Represents a CRF action named change_character that holds one character string. Parse builds it
 * from JSON text by reading the top-level character property through a dynamic JObject and turning
 * its value into a string.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionChangeChararcter:ICrfAction
    {
        public string Name
        {
            get
            {
                return "change_character";
            }
        }

        public string Character 
        {
            get;
            set;
        }
        public CrfActionChangeChararcter(string character)
        {
            Character=character;
        }

        public static CrfActionChangeChararcter Parse(string json)
        {
            dynamic obj=JObject.Parse(json);

            return new CrfActionChangeChararcter(obj.character.ToString());
        }
    }
}
