/*
 * Creates a change-character action from a JSON object whose character property holds the value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
	public sealed class CrfActionChangeCharacter : ICrfAction
	{
		public string Name { get; } = "ChangeCharacter";

		public string Character { get; set; }

		public CrfActionChangeCharacter(string character)
		{
			Character = character;
		}

		public static CrfActionChangeCharacter Parse(string json)
		{
			// The property is looked up by its exact name at runtime. If it is missing, the
			// ToString call throws.
			dynamic jobj = JObject.Parse(json);
			return new CrfActionChangeCharacter(jobj.character.ToString());
		}
	}
}
