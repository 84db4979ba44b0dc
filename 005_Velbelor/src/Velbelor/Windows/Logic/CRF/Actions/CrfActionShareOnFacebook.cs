/*
 * Builds a share-on-Facebook action from JSON. Parse reads the "text" field and hands it to the
 * private constructor. Name always returns "ShareOnFacebook".
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
#pragma warning disable CS0659

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionShareOnFacebook: ICrfAction
    {
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "ShareOnFacebook";
            }
        }

        string _text;
        public string Text { [MethodImpl(MethodImplOptions.NoInlining)] get { return _text;} [MethodImpl(MethodImplOptions.NoInlining)] set {_text = value;} }

        [MethodImpl(MethodImplOptions.NoInlining)]
        CrfActionShareOnFacebook(string text)
        {
            Text = text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CrfActionShareOnFacebook Parse(string json)
        {

            dynamic jo = JObject.Parse(json);

            // A numeric value such as 5 is stored as "5". A missing "text" property throws instead
            // of yielding null.
            return new CrfActionShareOnFacebook(jo.text.ToString());
        }
    }
}
