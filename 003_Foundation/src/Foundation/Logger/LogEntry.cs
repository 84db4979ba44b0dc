#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Logger
{
	/// <summary>
	/// A log entry.
	/// </summary>
	public class LogEntry
	{
		private readonly Exception exception;
		private readonly LogLevel level;
		private readonly string message;
		private readonly object[] args;

		/// <summary>
		/// Gets the exception.
		/// </summary>
		/// <value>The exception.</value>
		public Exception Exception
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return exception;
			}
		}

		/// <summary>
		/// Gets the log level.
		/// </summary>
		/// <value>The log level.</value>
		public LogLevel Level
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return level;
			}
		}

		/// <summary>
		/// Gets the log message.
		/// </summary>
		/// <value>The message.</value>
		public string Message
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return message;
			}
		}

		/// <summary>
		/// Gets the supplementary message parameters.
		/// </summary>
		/// <value>The arguments.</value>
		public object[] Args
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return args;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogEntry"/> class.
		/// </summary>
		/// <param name="level">The log level.</param>
		/// <param name="message">The log message.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEntry(LogLevel level, string message)
			: this(null, level, message, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogEntry"/> class.
		/// </summary>
		/// <param name="level">The log level.</param>
		/// <param name="message">The log message.</param>
		/// <param name="args">The supplementary message parameters.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEntry(LogLevel level, string message, params object[] args)
			: this(null, level, message, args)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LogEntry"/> class.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="level">The log level.</param>
		/// <param name="message">The log message.</param>
		/// <param name="args">The supplementary parameters.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="message"/> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEntry(Exception exception, LogLevel level, string message, object[] args)
		{
			// Message is the only field checked; a null exception or null args array is accepted
			// and stored as is, so consumers must tolerate both.
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			this.level = level;
			// The args array is kept by reference, so later changes by the caller to its elements
			// show up when the entry is formatted.
			this.args = args;
			this.message = message;
			this.exception = exception;
		}
	}
}
