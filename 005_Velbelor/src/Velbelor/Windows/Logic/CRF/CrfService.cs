/*
 * CrfService turns a JSON array of rule definitions into CrfRule objects and passes event and
 * label writes to a database service. Each rule carries its condition, id, repeat count, a parsed
 * action object and that object's runtime type. The action parser is picked by the action's Id
 * string. The constructor loads settings once, and the two send methods read DeviceId from that
 * instance. Two events report NetworkResult values to subscribers.
 */
using System;
using System.Collections.Generic;
using Velbelor.Windows.Logic.CRF.Actions;
using Foundation.Vpn.VelbeLor.Database;
using Foundation.Vpn.VelbeLor.Logging;
using Foundation.Vpn.VelbeLor.Network;
using Foundation.Vpn.VelbeLor.Services;
using Foundation.Vpn.VelbeLor.Settings;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF
{
    public sealed class CrfService : ICrfService
    {
        /// <summary>
        /// Database service taken from ServiceFactory at construction. AddEvent and all label
        /// methods write through it.
        /// </summary>
        private readonly IDatabaseService _databaseService;
        /// <summary>
        /// Settings loaded once in the constructor. SendAllLabelsAndEventsToServer and
        /// SendServerActionToServer read DeviceId from this instance.
        /// </summary>
        private readonly Settings _settings;
        private readonly SettingsService _settingsService;


        public CrfService()
        {
            // _settingsService has to be built before LoadSettings is called on it, so these two
            // lines can't swap.
            _databaseService = ServiceFactory.GetDatabaseService();
            _settingsService = new SettingsService();
            _settings = _settingsService.LoadSettings();
        }

        /// <summary>
        /// Expects a JSON array of objects with Condition, Id, Repeat and Action keys, where Action
        /// holds Id and parameters. An empty array gives an empty list. A missing key makes
        /// ToString throw on the null token. A non-numeric Id or Repeat makes Convert.ToInt32 throw
        /// FormatException; for example "7" gives 7.
        /// </summary>
        public ICollection<CrfRule> ParseRules(string json)
        {
            var rules = new List<CrfRule>();

            var ruleJsons = JArray.Parse(json);
            foreach (var rule in ruleJsons)
            {
                var item = new CrfRule
                {
                    Condition = rule["Condition"].ToString(),
                    Id = Convert.ToInt32(rule["Id"].ToString()),
                    Repeat = Convert.ToInt32(rule["Repeat"].ToString())
                };

                // Declared dynamic so that action.Id and action.parameters are bound at runtime
                // against the JSON token's properties. If the rule has no Action key, the member
                // access below throws.
                dynamic action = rule["Action"];

                string name = action.Id;
                // The parameters token goes back to JSON text here, so every branch below
                // re-parses it with the format its parser expects.
                string parameters = action.parameters.ToString();

                // Names that match no case leave Action and ActionType at their defaults, and the
                // rule is still added.
                switch (name)
                {
                    // Branches in this style pass only the first element of the parameters array.
                    // For parameters [{"a":1},{"b":2}], the parser gets only {"a":1}. An empty
                    // array makes the [0] index throw.
                    case "ActionPopup":
                        // CrfActionPopup.Parse takes a second argument, and null is passed for it
                        // here.
                        var p1 = CrfActionPopup.Parse(JArray.Parse(parameters)[0].ToString(), null);
                        item.Action = p1;
                        item.ActionType = p1.GetType();
                        break;
                    case "ActionSurvey":
                        var p2 = CrfActionSurvey.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p2;
                        item.ActionType = p2.GetType();
                        break;
                    case "ActionServerAction":
                        var p3 = CrfActionServerAction.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p3;
                        item.ActionType = p3.GetType();
                        break;
                    case "ActionSetLabelValue":
                        var p4 = CrfActionSetLabelValue.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p4;
                        item.ActionType = p4.GetType();
                        break;
                    case "ActionShareOnTwitter":
                        var p5 = CrfActionShareOnTwitter.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p5;
                        item.ActionType = p5.GetType();
                        break;
                    case "ActionShareOnFacebook":
                        var p6 = CrfActionShareOnFacebook.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p6;
                        item.ActionType = p6.GetType();
                        break;
                    case "ActionSendEmail":
                        var p7 = CrfActionSendEmail.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p7;
                        item.ActionType = p7.GetType();
                        break;
                    case "ActionGetUserEmail":
                        var p8 = CrfActionGetUserEmail.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p8;
                        item.ActionType = p8.GetType();
                        break;
                    case "ActionOpenUrl":
                        var p9 = CrfActionOpenUrl.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p9;
                        item.ActionType = p9.GetType();
                        break;
                    case "ActionPopupSurvey":
                        var p10 = CrfActionPopupSurvey.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p10;
                        item.ActionType = p10.GetType();
                        break;
                    // Rate-us needs no parameters, so it is built directly and the parameters text
                    // is ignored.
                    case "ActionRateUs":
                        var p11 = new CrfActionRateUs();
                        item.Action = p11;
                        item.ActionType = p11.GetType();
                        break;
                    case "ActionChangeCharacter":
                        var p12 = CrfActionChangeCharacter.Parse(JArray.Parse(parameters)[0].ToString());
                        item.Action = p12;
                        item.ActionType = p12.GetType();
                        break;
                    case "ActionPopupRespectfulSurvey":
                        // From this branch on, each parser gets the whole parameters text, array
                        // brackets included, instead of its first element.
                        var p13 = CrfActionRespectfulSurvey.Parse(parameters);
                        item.Action = p13;
                        item.ActionType = p13.GetType();
                        break;
                    case "ActionPopupTwitterShare":
                        var p14 = CrfActionTwitterShareWithPopup.Parse(parameters);
                        item.Action = p14;
                        item.ActionType = p14.GetType();
                        break;
                    case "ActionPopupFacebookShare":
                        var p15 = CrfActionFacebookShareWithPopup.Parse(parameters);
                        item.Action = p15;
                        item.ActionType = p15.GetType();
                        break;
                    case "ActionPopupRespectfulEmail":
                        var p16 = CrfActionRespectfulEmail.Parse(parameters);
                        item.Action = p16;
                        item.ActionType = p16.GetType();
                        break;
                    case "ActionBadExperienceFeedback":
                        var p17 = CrfActionBadExperienveFeedback.Parse(parameters);
                        item.Action = p17;
                        item.ActionType = p17.GetType();
                        break;
                    case "ActionCheckSatisfaction":
                        var p18 = CrfActionSatisfactionPopup.Parse(parameters);
                        item.Action = p18;
                        item.ActionType = p18.GetType();
                        break;
                    case "ActionPopupOpenUrl":
                        var p19 = CrfActionPopupOpenUrl.Parse(parameters);
                        item.Action = p19;
                        item.ActionType = p19.GetType();
                        break;
                }

                // Added whatever the outcome of the switch, so the list has one entry per element
                // of the input array.
                rules.Add(item);
            }

            return rules;
        }

        public void SendAllLabelsAndEventsToServer()
        {
            // Returns at once when DeviceId is null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(_settings.DeviceId))
                return;
        }

        public void SendServerActionToServer(CrfActionServerAction action)
        {
            // Same DeviceId guard as in SendAllLabelsAndEventsToServer.
            if (string.IsNullOrWhiteSpace(_settings.DeviceId))
                return;
        }

        public void AddEvent(string key)
        {
            _databaseService.AddEvent(key);
        }

        /// <summary>
        /// Insert-or-update: if the key is absent the label is added, otherwise its value and temp
        /// flag are overwritten. For example, AddLabel("k","2") after AddLabel("k","1") goes
        /// through UpdateLabel.
        /// </summary>
        public void AddLabel(string key, string value, bool temp = false)
        {
            if (!_databaseService.IsLabelExists(key))
                _databaseService.AddLabelIfNotExists(key, value, temp);
            else
                _databaseService.UpdateLabel(key, value, temp);
        }

        /// <summary>
        /// Makes no existence check here. The call goes straight to the database's
        /// AddLabelIfNotExists, unlike AddLabel, which updates a key that already exists.
        /// </summary>
        public void AddLabelIfNotExist(string key, string value, bool temp = false)
        {
            _databaseService.AddLabelIfNotExists(key, value, temp);
        }

        #region Events

        /// <summary>
        /// Handlers get the NetworkResult passed to RaiseLabelsAndEventsSent.
        /// </summary>
        public event Action<NetworkResult> OnLabelsAndEventsSent;

        public event Action<NetworkResult> OnServerActionSent;

        /// <summary>
        /// The null-conditional invoke makes raising a no-op when no handler is attached, and it
        /// reads the delegate only once.
        /// </summary>
        private void RaiseLabelsAndEventsSent(NetworkResult result)
        {
            OnLabelsAndEventsSent?.Invoke(result);
        }

        /// <summary>
        /// Invokes OnServerActionSent with the given result in the same null-safe way.
        /// </summary>
        private void RaiseServerActionSent(NetworkResult result)
        {
            OnServerActionSent?.Invoke(result);
        }

        #endregion
    }
}
