/*
 * Action holding the subject, body and recipient of an email, read from a JSON object by Parse.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions {
    public sealed class CrfActionSendEmail : ICrfAction {
        public string Name {
            get { return "SEND_EMAIL";}
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public string To { get; set; }

        internal CrfActionSendEmail(string subject, string body, string to) {
            Subject = subject;
            Body = body;
            To = to;
        }

        public static CrfActionSendEmail Parse(string json) {
            dynamic o = JObject.Parse(json);
            // The object is accessed dynamically, so each of the subject, body and to keys must be
            // present. A missing key gives null, and calling ToString on it fails at run time.
            return new CrfActionSendEmail(o.subject.ToString(), o.body.ToString(), o.to.ToString());
        }
    }
}
