/*
 * Contract for recording log entries of the three LogTypes, pruning old logs, reading back entries
 * from recent days and checking for an entry by text.
 */
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.Log
{
    public interface ILogService
    {
        void AddLog(string message, LogTypes type=LogTypes.Error);
        void AddLog(Log log);

        void ClearLogs(int logDaysToHold=10);

        IEnumerable<Log> GetLogs(int logDaysToReturn=1);

        bool IsLogExistsByName(string text);
    }

    public enum LogTypes:byte
    {
        Information=1,
        Security=2,
        Error=3
    }
}
