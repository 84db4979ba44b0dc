using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionGetUserEmail : ICrfAction
	{
		public string Name => "GetUserEmail";
		public string Title { get; set; }
		public string Body { get; set; }
		public string LabelName { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CrfActionGetUserEmail(string title, string body, string labelName)
		{
			Title = title;
			Body = body;
			LabelName = labelName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CrfActionGetUserEmail Parse(string json)
		{
			// Throws if the text is not a JSON object, or if title, body or labelName is missing.
			dynamic o = JObject.Parse(json);
			// Arguments must stay in constructor order: title, body, labelName.
			return new CrfActionGetUserEmail(
				o.title.ToString(),
				o.body.ToString(),
				o.labelName.ToString()
			);
		}
	}
}
