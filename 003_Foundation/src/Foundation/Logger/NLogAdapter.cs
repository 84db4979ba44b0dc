#region Using Directives

using System;
using System.Runtime.CompilerServices;
using NLog;

#endregion

namespace Foundation.Logger
{
	/// <summary>
	/// An <see cref="NLog"/> based <see cref="ILogger"/> implementation.
	/// </summary>
	public class NLogAdapter : ILogger
	{
		private readonly NLog.ILogger nlogger;

		/// <summary>
		/// Initializes a new instance of the <see cref="NLogAdapter"/> class.
		/// </summary>
		/// <param name="type">The type to log under logging sinks.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NLogAdapter(Type type)
		{
			// A null type, possible only through direct construction, falls back to the logger
			// name "Default".
			var name = (type != null ? type.FullName : null) ?? "Default";
			var logger = NLog.LogManager.GetLogger(name);

			nlogger = logger;
		}

		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Log(LogEntry entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			var level = GetNLogLevel(entry.Level);
			// Message and args are handed to NLog unformatted, so NLog does the formatting.
			nlogger.Log(level, entry.Exception, entry.Message, entry.Args);
		}

		/// <summary>
		/// Gets the NLog level.
		/// </summary>
		/// <param name="o">The log level.</param>
		/// <returns>NLog.LogLevel.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static NLog.LogLevel GetNLogLevel(LogLevel o)
		{
			switch (o)
			{
				case LogLevel.Debug:
					return NLog.LogLevel.Debug;
				case LogLevel.Error:
					return NLog.LogLevel.Error;
				case LogLevel.Fatal:
					return NLog.LogLevel.Fatal;
				case LogLevel.Info:
					return NLog.LogLevel.Info;
				case LogLevel.Warn:
					return NLog.LogLevel.Warn;
				// Any value outside the five known levels is logged at Debug instead of throwing.
				default:
					return NLog.LogLevel.Debug;
			}
		}
	}
}
