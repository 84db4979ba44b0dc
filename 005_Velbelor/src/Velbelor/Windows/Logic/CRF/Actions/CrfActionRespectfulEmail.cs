/*
 * Represents a composite client action made of three parts, a popup, a user email request and a
 * server action, and builds it from a JSON array. Parse reads the array by position, hands the
 * JSON text of each element to the matching part's own Parse, and passes the three results to the
 * internal constructor. Each part stays replaceable afterwards through its public setter.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionRespectfulEmail : ICrfAction
    {
        private CrfActionPopup popup;
        private CrfActionGetUserEmail getUserEmail;
        private CrfActionServerAction serverAction;

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The same looked-up string is returned for every instance, independent of the
                // parts it holds.
                return MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(784);
            }
        }

        public CrfActionPopup Popup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.popup;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.popup = value;
            }
        }

        public CrfActionGetUserEmail GetUserEmail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.getUserEmail;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.getUserEmail = value;
            }
        }

        public CrfActionServerAction ServerAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.serverAction;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.serverAction = value;
            }
        }

        /// <summary>
        /// Assigns through the property setters without checks, so null parts are stored as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal CrfActionRespectfulEmail(CrfActionPopup popup, CrfActionGetUserEmail getUserEmail, CrfActionServerAction serverAction)
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
            this.Popup = popup;
            this.GetUserEmail = getUserEmail;
            this.ServerAction = serverAction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CrfActionRespectfulEmail Parse(string json)
        {
            // Expects at least three elements in the order popup, email request, server action;
            // for example "[{…},{…},{…}]" puts the first object into the popup. Input that is not
            // an array makes JArray.Parse throw, fewer than three elements make the indexer throw,
            // and any extra elements are ignored.
            JArray jArray = JArray.Parse(json);
            // ToString re-serializes the element to JSON text, so each part parses its own slice
            // independently of the others.
            CrfActionPopup popup = CrfActionPopup.Parse(jArray[0].ToString(), null);
            CrfActionGetUserEmail getUserEmail = CrfActionGetUserEmail.Parse(jArray[1].ToString());
            CrfActionServerAction serverAction = CrfActionServerAction.Parse(jArray[2].ToString());
            return new CrfActionRespectfulEmail(popup, getUserEmail, serverAction);
        }
    }
}
