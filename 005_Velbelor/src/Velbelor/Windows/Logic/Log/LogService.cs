/*
 * Writes log entries to a per-day text file under the user's application data folder and prunes
 * older log files. The constructor fixes the path from the local date at construction time and
 * ensures the folder and file exist. AddLog serializes writes under a lock, and ClearLogs deletes
 * files by name order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Velbelor.Windows.Logic.Log
{
    public sealed class LogService:ILogService
    {
        private readonly string _logFilePath;
        private readonly object _loggerLocker=new object();

        public LogService()
        {
            // The yyyyMMdd stamp is year, month and day in fixed width, so name order matches date
            // order, which ClearLogs relies on.
            var logFileName="log" + DateTime.Now.ToString("yyyyMMdd") + ".log";

            _logFilePath=Path.Combine(Utility.UserAppDataFolder, Utility.AppName, "logs", logFileName);

            Directory.CreateDirectory(Path.GetDirectoryName(_logFilePath));

            if(!File.Exists(_logFilePath)) 
            {
                // Disposing releases the handle File.Create returns, so AddLog's reader and writer
                // can open the file later.
                File.Create(_logFilePath).Dispose();
            }
        }

        public void AddLog(string message, LogTypes type=LogTypes.Error) 
        {
            AddLog(new Log
            {
                CreatedOn=DateTime.UtcNow,
                LogId=Guid.NewGuid(),
                Message=message,
                Type=type
            });
        }

        public void AddLog(Log log) 
        {
            // Holding the lock across both the read and the rewrite keeps two calls on this
            // instance from interleaving and dropping an entry.
            lock(_loggerLocker) 
            {
                // Line format is the numeric type, a dash, an ISO 8601 round-trip timestamp, a
                // colon and the message, so an Error entry starts with 3-.
                var logText=string.Format("{0}-{1}: {2}", (byte)log.Type, log.CreatedOn.ToString("o"), log.Message);

                var logBuilder=new StringBuilder();

                using(StreamReader reader=new StreamReader(_logFilePath)) 
                {
                    logBuilder.Append(reader.ReadToEnd());
                }

                // A StreamWriter opened on a path overwrites the file, so the old text is written
                // back before the new line to act as an append.
                using(StreamWriter writer=new StreamWriter(_logFilePath)) 
                {
                    writer.Write(logBuilder.ToString());

                    writer.WriteLine(logText);
                }
            }
        }

        public void ClearLogs(int logDaysToHold=10)
        {
            if(logDaysToHold<=0)
            {
                throw new ArgumentException("logDaysToHold cannot be less than 1. At least one log file must be present at a time.");
            }

            // Newest names come first, so Skip keeps the logDaysToHold most recent: with 12 files
            // and the default 10, the 2 oldest are deleted.
            foreach(var file in new FileInfo(_logFilePath).Directory.GetFileSystemInfos("*.log")
                .OrderByDescending(k => { return k.Name; }).Skip(logDaysToHold))
            {
                try
                {
                    File.Delete(file.FullName);
                }
                catch
                {
                    //Let them stay.
                }
            }
        }
    }
}
