/*
 * Builds a server action from a JSON string. Parse reads the "action_name" field and the "labels"
 * array, and turns each label token into text. It passes both to the private constructor, so Parse
 * is the only way to create an instance outside the class. Name always reports "ServerAction".
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
#pragma warning disable CS0659

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionServerAction: ICrfAction
    {
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "ServerAction";
            }
        }

        string _actionName;
        public string ActionName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _actionName;} [MethodImpl(MethodImplOptions.NoInlining)] set {_actionName = value;} }

        List<string> _labels;
        public List<string> Labels { [MethodImpl(MethodImplOptions.NoInlining)] get { return _labels; } [MethodImpl(MethodImplOptions.NoInlining)] set { _labels = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        CrfActionServerAction(string actionName, List<string> labels)
        {
            ActionName = actionName;
            Labels = labels;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CrfActionServerAction Parse(string json)
        {

            // Malformed JSON throws here. A missing "action_name" or "labels" property throws at
            // its ToString call below.
            dynamic jo = JObject.Parse(json);

            // The labels value is written back to JSON text and parsed again, so a value that is
            // not an array throws.
            JArray jlabels = JArray.Parse(jo.labels.ToString());
            var labels = new List<string>();

            foreach (var jlabel in jlabels)
            {
                // For ["a", 2] the list becomes "a" and "2".
                labels.Add(jlabel.ToString());
            }
            return new CrfActionServerAction(jo.action_name.ToString(), labels);
        }
    }
}
