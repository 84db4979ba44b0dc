#region Using Directives

using System;
using System.Linq;
using System.Runtime.CompilerServices;
using NLog;
using NLog.Config;
using NLog.Targets;

#endregion

namespace Foundation.Logger
{
	/// <summary>
	/// Creates and manages logger instances.
	/// </summary>
	public static class LogManager
	{
		/// <summary>
		/// Gets the logger.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>A fully configured logger instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="type"/> is <c>null</c>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ILogger GetLogger(Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			// A new adapter is built on every call; the adapters are not cached here.
			return new NLogAdapter(type);
		}

		#region Debug Logging

		/// <summary>
		/// Enables debug logging. Enabled changes are made to the existing configuration in-memory
		/// and do not alter the current configuration.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnableDebugLogging()
		{
			var rules = GetDebugLoggingRules();
			var rule = rules.Item1;
			var target = rules.Item2;

			// The Contains check keeps repeated enable calls from adding the file target more than
			// once to the rule.
			if (rule != null && target != null && !rule.Targets.Contains(target))
			{
				rule.Targets.Add(target);

				// Loggers already created keep their old routing until they are reconfigured, so
				// this call is what makes the change take effect immediately.
				NLog.LogManager.ReconfigExistingLoggers();
			}
		}

		/// <summary>
		/// Disables debug logging. Disables changes are made to the existing configuration in-memory
		/// and do not alter the current configuration.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DisableDebugLogging()
		{
			var rules = GetDebugLoggingRules();
			var rule = rules.Item1;
			var target = rules.Item2;

			// Remove is harmless when the target is absent, so no Contains check is needed;
			// loggers are still reconfigured in that case.
			if (rule != null && target != null)
			{
				rule.Targets.Remove(target);

				NLog.LogManager.ReconfigExistingLoggers();
			}
		}

		/// <summary>
		/// Gets the debug logging rules.
		/// </summary>
		/// <returns>The logging rules.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Tuple<LoggingRule, Target> GetDebugLoggingRules()
		{
			var configuration = NLog.LogManager.Configuration;

			// Picks the first rule whose levels include Debug; with no configuration or no such
			// rule both parts come back null and callers do nothing.
			var rule = configuration?.LoggingRules?.FirstOrDefault(o => o.Levels.Contains(NLog.LogLevel.Debug));
			// The target name "file" must match a target defined in the NLog configuration,
			// otherwise debug logging cannot be toggled.
			var target = configuration?.FindTargetByName("file");

			return Tuple.Create(rule, target);
		}

		#endregion
	}
}
