/*
 * Holds a rule's condition string, action and repeat limit, and answers both of its checks through
 * the database service obtained when the rule is built. Callers set Id, Condition and Repeat
 * before calling either check.
 */
using System;
using Velbelor.Windows.Logic.CRF.Actions;
using Foundation.Vpn.VelbeLor.Database;
using Foundation.Vpn.VelbeLor.Services;

namespace Velbelor.Windows.Logic.CRF
{
    public sealed class CrfRule
    {
        private readonly IDatabaseService _databaseService;

        public CrfRule()
        {
            _databaseService = ServiceFactory.GetDatabaseService();
        }

        public int Id { get; set; }

        public string Condition { get; set; }

        public ICrfAction Action { get; set; }

        public Type ActionType { get; set; }

        public int Repeat { get; set; }

        public bool IsConditionMatch()
        {
            // The whole Condition string goes to ExecuteQuery, and its boolean result is the
            // match.
            return _databaseService.ExecuteQuery(Condition);
        }

        public bool IsMaxExecutionExceeded()
        {
            // Uses >=, so with Repeat 3 the rule counts as exhausted once the stored count for its
            // Id reaches 3.
            return _databaseService.GetRuleRepeatCount(Id) >= Repeat;
        }
    }
}
