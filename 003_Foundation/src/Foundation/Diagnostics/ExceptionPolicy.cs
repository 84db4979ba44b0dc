/*
 * Routes unhandled exceptions from the AppDomain, unobserved task faults, attached WPF dispatchers
 * and manual catch-block reports into ExceptionManager.HandleException, tagging each with an
 * ExceptionPath for its source. Setup pairs with Teardown and Attach with Detach; calling Setup or
 * Attach twice subscribes twice, so each exception would be handled twice.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Diagnostics
{
    using Guard = Foundation.Common.Guard;

    /// <summary>
    /// Represents the exception guard object.
    /// </summary>
    public static class ExceptionPolicy
    {
        /// <summary>
        /// Setups the exception handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Setup()
        {
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
        }

        /// <summary>
        /// Teardowns the exception handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Teardown()
        {
            // Unsubscribes in the reverse order of Setup.
            TaskScheduler.UnobservedTaskException -= OnTaskSchedulerUnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;
        }

        /// <summary>
        /// Attachs the dispatcher.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Attach(Dispatcher dispatcher)
        {
            Guard.ThrowIfNullArgument(dispatcher);

            // Each dispatcher, one per UI thread, has to be attached on its own.
            dispatcher.UnhandledException += OnDispatcherUnhandledException;
        }

        /// <summary>
        /// Detachs the dispatcher.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Detach(Dispatcher dispatcher)
        {
            Guard.ThrowIfNullArgument(dispatcher);

            dispatcher.UnhandledException -= OnDispatcherUnhandledException;
        }

        /// <summary>
        /// Manually handle the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportException(System.Exception exception)
        {
            Guard.ThrowIfNullArgument(exception);

            // CatchBlock marks exceptions the caller caught and chose to report, as opposed to the
            // unhandled paths below.
            ExceptionManager.HandleException(new ExceptionInfo(exception, ExceptionPath.CatchBlock));
        }

        /// <summary>
        /// Manually handle the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="extra">The extra.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportException(System.Exception exception, System.Collections.Generic.IDictionary<string, object> extra)
        {
            Guard.ThrowIfNullArgument(exception);

            // The extra dictionary is checked by VerifyArgumentNotNull in the ExceptionInfo
            // constructor.
            ExceptionManager.HandleException(new ExceptionInfo(exception, ExceptionPath.CatchBlock, extra));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // With no debugger, marking the exception handled keeps the dispatcher loop running;
            // under a debugger it is left unhandled so it surfaces as usual.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
            }

            ExceptionManager.HandleException(new ExceptionInfo(e.Exception, ExceptionPath.WpfDispatcher));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; ExceptionInfo then keeps only its
            // invariant-culture string form as Message.
            ExceptionManager.HandleException(new ExceptionInfo(e.ExceptionObject, ExceptionPath.AppDomain));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking it observed keeps the runtime from escalating the fault; under a debugger it
            // is left unobserved.
            if (!Debugger.IsAttached)
            {
                e.SetObserved();
            }
            
            // Only the first inner exception of the AggregateException is reported; any further
            // inner exceptions are not passed on.
            ExceptionManager.HandleException(new ExceptionInfo(e.Exception.InnerException, ExceptionPath.TaskScheduler));
        }
    }
}
