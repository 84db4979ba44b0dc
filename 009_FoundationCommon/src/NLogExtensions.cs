using NLog;

namespace Foundation.Common
{
    /// <summary>
    /// Logger extensions.
    /// </summary>
    internal static class NLogExtensions
    {
        /// <summary>
        /// Checks whether trace logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if trace logging is enabled otherwise false.</returns>
        public static bool IsTraceEnabled( this ILogger logger )
        {
            // These wrappers expose the logger's level flags as method calls, and they run no
            // extra logic. Each one reads the property on every call, so a level changed in
            // configuration at run time is picked up.
            return logger.IsTraceEnabled;
        }

        /// <summary>
        /// Checks whether debug logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if debug logging is enabled otherwise false.</returns>
        public static bool IsDebugEnabled( this ILogger logger )
        {
            return logger.IsDebugEnabled;
        }

        /// <summary>
        /// Checks whether info logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if info logging is enabled otherwise false.</returns>
        public static bool IsInfoEnabled( this ILogger logger )
        {
            return logger.IsInfoEnabled;
        }

        /// <summary>
        /// Checks whether warning logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if warning logging is enabled otherwise false.</returns>
        public static bool IsWarnEnabled( this ILogger logger )
        {
            return logger.IsWarnEnabled;
        }

        /// <summary>
        /// Checks whether error logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if error logging is enabled otherwise false.</returns>
        public static bool IsErrorEnabled( this ILogger logger )
        {
            return logger.IsErrorEnabled;
        }

        /// <summary>
        /// Checks whether fatal logging is enabled.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <returns>True if fatal logging is enabled otherwise false.</returns>
        public static bool IsFatalEnabled( this ILogger logger )
        {
            return logger.IsFatalEnabled;
        }
    }
}
