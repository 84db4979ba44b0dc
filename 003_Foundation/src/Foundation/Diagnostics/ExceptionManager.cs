/*
 * Collects every reported exception in one place: HandleException logs the ExceptionInfo through
 * NLog, raises PreviewException, and then, unless a subscriber set Cancel, calls the combined
 * handler delegate. Handlers are added and removed with compare-and-swap loops on the shared
 * _exceptionHandler field, so concurrent registration from several threads does not lose updates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using NLog;

namespace Foundation.Common.Diagnostics
{
    using Guard = Foundation.Common.Guard;

    /// <summary>
    /// Represents the exception manager object.
    /// </summary>
    public static class ExceptionManager
    {
        private static readonly ILogger Logger;
        private static Action<ExceptionInfo> _exceptionHandler;

        #region Events

        /// <summary>
        /// Occurs when event should be processed by exception handlers.
        /// </summary>
        public static event EventHandler<PreviewExceptionEventArgs> PreviewException;

        #endregion

        #region Public methodes

        /// <summary>
        /// Adds the exception handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddExceptionHandler(Action<ExceptionInfo> handler)
        {
            Guard.ThrowIfNullArgument(handler);

            // Lock-free update: if another thread replaced the field after it was read,
            // CompareExchange returns that newer value, which differs from original, so the loop
            // retries the Combine against it.
            Action<ExceptionInfo> current = _exceptionHandler;
            Action<ExceptionInfo> original;
            do
            {
                original = current;
                var combined = (Action<ExceptionInfo>)Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange(ref _exceptionHandler, combined, original);
            }
            while (current != original);
        }

        /// <summary>
        /// Removes the exception handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveExceptionHandler(Action<ExceptionInfo> handler)
        {
            Guard.ThrowIfNullArgument(handler);

            Action<ExceptionInfo> current = _exceptionHandler;
            Action<ExceptionInfo> original;
            do
            {
                original = current;
                // Delegate.Remove returns the original unchanged when the handler is not
                // registered, and null when it was the last one, which leaves no handler to call.
                var remaining = (Action<ExceptionInfo>)Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref _exceptionHandler, remaining, original);
            }
            while (current != original);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles the exception.
        /// </summary>
        /// <param name="info">The exception info.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info"/> is <strong>null</strong>.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleException(ExceptionInfo info)
        {
            Guard.ThrowIfNullArgument(info);

            if (info.ExceptionObject is System.Exception)
            {
                // Real exceptions are passed to NLog as the exception argument so its details are
                // logged; other thrown objects, which the AppDomain path can deliver, are logged
                // only by type name.
                Logger.Error(((System.Exception)info.ExceptionObject), "The exception was thrown with path: {0}.", info.Path);
            }
            else
            {
                Logger.Error("{0} was throw with path: {1}.", info.ExceptionObject.GetType().FullName, info.Path);
            }

            var e = new PreviewExceptionEventArgs(info);

            // Reading the event into a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation; sender is null because the class
            // is static.
            var previewHandler = PreviewException;
            if (previewHandler != null)
            {
                previewHandler(null, e);
            }

            // Logging has already happened, so Cancel only skips the registered handlers, not the
            // log entry.
            if (e.Cancel)
                return;

            // Same local copy as for the event, so a concurrent RemoveExceptionHandler cannot null
            // the delegate between check and call.
            var exceptionHandler = _exceptionHandler;
            if (exceptionHandler != null)
            {
                exceptionHandler(info);
            }
        }

        #endregion

        /// <summary>
        /// Assigns the logger once; GetCurrentClassLogger names it after this class.
        /// </summary>
        static ExceptionManager()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }
    }
}
