/*
 * Routes bandwidth-limit trace messages to an NLog logger for this class and writes them at Info
 * level. Tracing counts as on when NLog has Trace enabled for this logger, or when the assembly's
 * product version has build number 99. Each Trace overload checks that flag first and then passes
 * the format provider, format string and arguments to Logger.Info unchanged.
 */
using System;
using Foundation.Common.Extensions;
using NLog;
using ILogger = NLog.ILogger;

namespace Foundation.Vpn.BandwidthLimit
{
    public sealed class BandwidthLogger : IBandwidthLogger
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Evaluated once, when the type is first used, so the result stays fixed for the life of
        /// the process.
        /// </summary>
        private static readonly bool IsTestMode = typeof(BandwidthLogger).Assembly.GetProductVersion().Build == 99;
        public bool IsTraceEnabled => IsTestMode || Logger.IsTraceEnabled;

        /// <summary>
        /// Gated on the Trace level but written at Info, so NLog's Info rules decide where the text
        /// goes. When tracing is off, nothing is formatted.
        /// </summary>
        public void Trace(string message)
        {
            if (IsTraceEnabled)
                Logger.Info(message);
        }

        public void Trace(IFormatProvider formatProvider, string formatMessage, string argument)
        {
            if (IsTraceEnabled)
                Logger.Info(formatProvider, formatMessage, argument);
        }
        
        /// <summary>
        /// The one-, two- and three-argument generic overloads map to the matching Logger.Info
        /// overloads, so callers need no argument array.
        /// </summary>
        public void Trace<T>(IFormatProvider formatProvider, string formatMessage, T arg)
        {
            if (IsTraceEnabled)
                Logger.Info(formatProvider, formatMessage, arg);
        }
        
        public void Trace<T1, T2>(IFormatProvider formatProvider, string formatMessage, T1 arg1, T2 arg2)
        {
            if (IsTraceEnabled)
                Logger.Info(formatProvider, formatMessage, arg1, arg2);
        }
        
        public void Trace<T1, T2, T3>(IFormatProvider formatProvider, string formatMessage, T1 arg1, T2 arg2, T3 arg3)
        {
            if (IsTraceEnabled)
                Logger.Info(formatProvider, formatMessage, arg1, arg2, arg3);
        }
        
        /// <summary>
        /// Covers any other argument count and forwards the array as given.
        /// </summary>
        public void Trace(IFormatProvider formatProvider, string formatMessage, params object[] args)
        {
            if (IsTraceEnabled)
                Logger.Info(formatProvider, formatMessage, args);
        }
    }
}
