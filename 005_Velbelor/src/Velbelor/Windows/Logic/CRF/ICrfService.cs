/*
 * Contract for parsing CRF rules from a JSON string, recording events and key-value labels, and
 * sending them, or a single server action, to the server.
 */
using System.Collections.Generic;
using Velbelor.Windows.Logic.CRF.Actions;

namespace Velbelor.Windows.Logic.CRF
{
    public interface ICrfService
    {
        ICollection<CrfRule> ParseRules(string json);
        void SendAllLabelsAndEventsToServer();
        void SendServerActionToServer(CrfActionServerAction action);
        void AddEvent(string key);
        void AddLabel(string key, string value, bool temp = false);
        void AddLabelIfNotExist(string key, string value, bool temp = false);
    }
}
