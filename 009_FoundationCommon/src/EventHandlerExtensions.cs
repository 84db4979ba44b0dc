using System;
using System.Globalization;
using Foundation.Common.Diagnostics;
using NLog;

namespace Foundation.Common
{
    /// <summary>
    /// Тип определяет методы-расширения для <see cref="EventHandler"/>.
    /// </summary>
    public static class EventHandlerExtensions
    {
        private static readonly ILogger Logger = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Безопасно (без генерации исключения) вызывает все обработчики <paramref name="handler"/>.
        /// </summary>
        /// <typeparam name="TArgs">Тип параметра <paramref name="args"/>.</typeparam>
        /// <param name="handler">Обработчик, который будет вызван <b>безопасно</b>.</param>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        public static void SafeInvoke<TArgs>( this EventHandler handler, object? sender, TArgs args ) where TArgs : EventArgs
        {
            // Raising an event with no subscribers is a silent no-op rather than a
            // NullReferenceException.
            if (null == handler)
                return;

            // Each subscriber is called on its own. A throwing handler does not stop the handlers
            // after it, and the exception is never passed back to the raiser.
            foreach (EventHandler current in handler.GetInvocationList())
            {
                try
                {
                    current( sender, args );
                }
                catch (Exception ex)
                {
                    // The check skips building the log arguments when warnings are off. Reporting
                    // on the next line still happens either way.
                    if (Logger.IsWarnEnabled)
                    {
                        const string messageFormat = "Exception occured when safe invoking {0} sender={1} args={2:gen}";
                        Logger.Warn( ex, CultureInfo.InvariantCulture, messageFormat, sender, args );
                    }

                    // Every failure is reported, even when warning logging is disabled.
                    ExceptionPolicy.ReportException( ex );
                }
            }
        }

        /// <summary>
        /// Agnostic extension method for safe invoking.
        /// </summary>
        /// <typeparam name="TArgs">Тип параметра <paramref name="args"/>.</typeparam>
        /// <param name="handler">Обработчик, который будет вызван <b>безопасно</b>.</param>
        /// <param name="sender">Источник события.</param>
        /// <param name="args">Параметры события.</param>
        public static void SafeInvoke<TArgs>( this EventHandler<TArgs>? handler, object? sender, TArgs args ) where TArgs : EventArgs
        {
            // A null delegate means nobody is subscribed, so the call returns without doing
            // anything.
            if (null == handler)
                return;

            // The invocation list is taken once at the start. Subscribers added or removed by a
            // handler during this loop do not change the current pass.
            foreach (EventHandler<TArgs> current in handler.GetInvocationList())
            {
                try
                {
                    current( sender, args );
                }
                catch (Exception ex)
                {
                    if (Logger.IsWarnEnabled)
                    {
                        const string messageFormat = "Exception occured when safe invoking {0} sender={1} args={2:gen}";
                        // The event-args type name fills {0}, so the log entry says which kind of
                        // event failed.
                        Logger.Warn( ex, CultureInfo.InvariantCulture, messageFormat, typeof( TArgs ).Name, sender, args );
                    }

                    ExceptionPolicy.ReportException( ex );
                }
            }
        }
    }
}
