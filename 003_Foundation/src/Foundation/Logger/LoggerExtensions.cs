#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Logger
{
	/// <summary>
	/// Shorthand extension methods for <see cref="ILogger"/>.
	/// </summary>
	public static class LoggerExtensions
	{
		#region Debug

		/// <summary>
		/// Logs a debugging message.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(this ILogger logger, string format, params object[] args)
		{
			// A null format reaches the LogEntry constructor and throws ArgumentNullException
			// there, so every helper in this class fails the same way on a null message.
			logger.Log(new LogEntry(LogLevel.Debug, format, args));
		}

		/// <summary>
		/// Logs a debugging message.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(this ILogger logger, Exception exception, string format, params object[] args)
		{
			// The exception may be null; the entry then carries only the message and arguments.
			logger.Log(new LogEntry(exception, LogLevel.Debug, format, args));
		}

		#endregion

		#region Info

		/// <summary>
		/// Logs an informational message.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(this ILogger logger, string format, params object[] args)
		{
			// Calling this on a null logger throws NullReferenceException, because extension
			// methods do not guard their receiver.
			logger.Log(new LogEntry(LogLevel.Info, format, args));
		}

		/// <summary>
		/// Logs an informational message.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(this ILogger logger, Exception exception, string format, params object[] args)
		{
			logger.Log(new LogEntry(exception, LogLevel.Info, format, args));
		}

		#endregion

		#region Error

		/// <summary>
		/// Logs an error.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(this ILogger logger, string format, params object[] args)
		{
			// Args are passed unformatted; formatting is left to the ILogger implementation
			// receiving the entry.
			logger.Log(new LogEntry(LogLevel.Error, format, args));
		}

		/// <summary>
		/// Logs an error.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(this ILogger logger, Exception exception, string format, params object[] args)
		{
			// Passing the exception separately keeps it as a structured field on the entry instead
			// of text inside the message.
			logger.Log(new LogEntry(exception, LogLevel.Error, format, args));
		}

		#endregion

		#region Warn

		/// <summary>
		/// Logs an warning.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warn(this ILogger logger, string format, params object[] args)
		{
			// Each helper differs only in the fixed LogLevel it stamps on the entry.
			logger.Log(new LogEntry(LogLevel.Warn, format, args));
		}

		/// <summary>
		/// Logs an warning.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warn(this ILogger logger, Exception exception, string format, params object[] args)
		{
			logger.Log(new LogEntry(exception, LogLevel.Warn, format, args));
		}

		#endregion

		#region Fatal

		/// <summary>
		/// Logs a fatal error.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Fatal(this ILogger logger, string format, params object[] args)
		{
			// Fatal has no behaviour of its own here; any special handling depends on the logger
			// that receives the entry.
			logger.Log(new LogEntry(LogLevel.Fatal, format, args));
		}

		/// <summary>
		/// Logs a fatal error.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="format">The log message.</param>
		/// <param name="args">The message arguments.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Fatal(this ILogger logger, Exception exception, string format, params object[] args)
		{
			logger.Log(new LogEntry(exception, LogLevel.Fatal, format, args));
		}

		#endregion
	}
}
