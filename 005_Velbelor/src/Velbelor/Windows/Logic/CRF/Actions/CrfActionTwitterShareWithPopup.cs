/*
 * Pairs a popup action with a Twitter share action, both read from one two-element JSON array.
 * Parse turns each element back into JSON text and hands it to that action's own Parse method. The
 * result holds both parsed objects. Name reports CrfActionNames.TimeSlotAction.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionTwitterShareWithPopup : ICrfAction
    {
        private CrfActionPopup _popup;

        private CrfActionShareOnTwitter _twitterShare;

        public string Name => CrfActionNames.TimeSlotAction;

        public CrfActionPopup Popup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._popup;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._popup = value;
            }
        }

        public CrfActionShareOnTwitter TwitterShare
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._twitterShare;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._twitterShare = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal CrfActionTwitterShareWithPopup(CrfActionPopup popup, CrfActionShareOnTwitter twitterShare)
        {
            this.Popup = popup;
            this.TwitterShare = twitterShare;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CrfActionTwitterShareWithPopup Parse(string json)
        {
            // JArray.Parse throws unless the root of the text is a JSON array.
            JArray jArray = JArray.Parse(json);
            // Position carries the meaning here: element 0 must be the popup. Its text is passed
            // to CrfActionPopup.Parse with null as the second argument. An array with fewer than
            // two elements makes the indexer throw, and any elements past index 1 are ignored.
            CrfActionPopup popup = CrfActionPopup.Parse(jArray[0].ToString(), null);
            // Element 1 is re-serialized with ToString and parsed as the Twitter share.
            CrfActionShareOnTwitter twitterShare = CrfActionShareOnTwitter.Parse(jArray[1].ToString());
            CrfActionTwitterShareWithPopup result = new CrfActionTwitterShareWithPopup(popup, twitterShare);
            return result;
        }
    }
}
