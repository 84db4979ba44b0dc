namespace Foundation.Logger
{
	/// <summary>
	/// Severity of a log entry.
	/// </summary>
	public enum LogLevel
	{
		Trace,
		Debug,
		Info,
		Warn,
		Error,
		Fatal
	}

	/// <summary>
	/// Writes log entries; LoggerExtensions gives the shorthand calls, NLogAdapter the NLog one.
	/// </summary>
	public interface ILogger
	{
		void Log(LogEntry entry);
	}
}
