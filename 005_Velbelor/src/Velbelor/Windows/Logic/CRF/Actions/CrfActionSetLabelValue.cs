using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionSetLabelValue : ICrfAction
	{
		public string Name => "SetLabelValue";
		public string LabelName { get; set; }
		public string LabelValue { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CrfActionSetLabelValue(string labelName, string labelValue)
		{
			LabelName = labelName;
			LabelValue = labelValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CrfActionSetLabelValue Parse(string json)
		{
			// Every key read below must be present; a missing one is null, and calling ToString on
			// it throws at run time.
			dynamic o = JObject.Parse(json);
			return new CrfActionSetLabelValue(
				o.labelName.ToString(),
				o.followhandler.ToString()
			);
		}
	}
}
