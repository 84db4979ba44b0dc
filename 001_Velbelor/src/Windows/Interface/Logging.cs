using NLog;

namespace Foundation.Common.Diagnostics
{
	public static class Logging
	{
		/// <summary>
		/// Lets every logging rule write from <paramref name="level"/> up, for this run.
		/// </summary>
		public static void EnableLevelForAllRules( LogLevel level )
		{
			var configuration = LogManager.Configuration;
			if( configuration == null ) return;
			foreach( var rule in configuration.LoggingRules ) rule.EnableLoggingForLevels( level, LogLevel.Fatal );
			LogManager.ReconfigExistingLoggers();
		}
	}
}
