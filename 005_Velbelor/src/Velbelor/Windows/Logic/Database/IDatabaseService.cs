using System.Collections.Generic;

namespace Velbelor.Windows.Logic.Database
{
    public interface IDatabaseService
    {
        /// <summary>
        ///     創建 Database File
        /// </summary>
        bool CreateDatabase();

        /// <summary>
        ///     取得所有 Label
        /// </summary>
        IEnumerable<Label> GetAllLabels();

        /// <summary>
        ///     確認 Label 存在與否
        /// </summary>
        /// <param name="key">Label 名稱</param>
        bool IsLabelExists(string key);

        /// <summary>
        ///     更新 Label
        /// </summary>
        /// <param name="key">Label 名稱</param>
        /// <param name="value">將更新的 Key</param>
        /// <param name="temp">若為暫存，則不更新到 database</param>
        bool UpdateLabel(string key, string value, bool temp = false);

        /// <summary>
        ///     如果 key 不存在則新增 label
        /// </summary>
        /// <param name="key">Label 名稱</param>
        /// <param name="value">Label 的 Value</param>
        /// <param name="temp">若為暫存，則不更新到 database</param>
        bool AddLabelIfNotExists(string key, string value, bool temp = false);

        /// <summary>
        /// Runs raw SQL text, so callers must build the query themselves.
        /// </summary>
        bool ExecuteQuery(string query);

        void DeleteLabel(string key);

        string GetLabelValue(string key);


        /// <summary>
        ///     新增事件，用於 kill switch
        /// </summary>
        void AddEvent(string key);

        /// <summary>
        ///     刪除事件，kill switch
        /// </summary>
        void DeleteEvent(string key);


        /// <summary>
        ///     清除過期事件，kill switch
        /// </summary>
        void CleanupExpiredEvents();


        /// <summary>
        /// Rule methods are keyed by integer id, separate from the string keys used for labels and
        /// events.
        /// </summary>
        bool IsRuleExists(int ruleId);


        /// <summary>
        /// Increments the stored repeat count for the rule; GetRuleRepeatCount reads it back.
        /// </summary>
        void HitRuleRepeatCount(int ruleId);


        int GetRuleRepeatCount(int ruleId);

        /// <summary>
        ///     取得所有事件，kill switch
        /// </summary>
        IEnumerable<Event> GetAllEvents();
    }
}
