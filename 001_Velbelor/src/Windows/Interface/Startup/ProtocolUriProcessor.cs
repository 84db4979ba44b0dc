/*
 * Decides at launch whether this process handles a protocol URI itself or passes it to another
 * handler. When UriHandler.Register returns true, a one-second timer polls until a URI handler is
 * attached and then handles the URI in this process. When it returns false, the URI goes to the
 * handler from GetHandler and the process exits. The static timer field links the start, tick and
 * stop calls.
 */
namespace Velbelor.Windows.Interface.Startup
{
    #region  : USINGS
    
    using System;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using Velbelor.Windows.Interface.CustomProtocol;
    
    #endregion
    
    /// <summary>Passes custom protocol URIs to an already running instance, or handles them once a handler is attached.</summary>
    internal static class ProtocolUriProcessor
    {

        #region  Private Properties

        /// <summary>
        /// Kept in a static field so the timer stays referenced while polling and StopWaitTimer can
        /// reach it.
        /// </summary>
        private static Timer WaitTimer;

        #endregion

        #region  Public Methods

        /// <summary>Opens a URI for handling.</summary>
        /// <param name="uri">The URI to handle.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Process(Uri uri)
        {
            if (UriHandler.Register())
            {
                if (uri != null)
                {
                    StartWaitingForHandler(uri);
                }
            }
            else
            {
                // If no handler comes back, Process returns without exiting and the URI is
                // dropped.
                var handler = UriHandler.GetHandler();

                if (handler == null)
                    return;
                    
                if (uri != null)
                    handler.HandleUri(uri);
                    
                // Reached whenever a handler exists, including when uri is null.
                Environment.Exit(0);
            }
        }

        #endregion
        
        #region  Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartWaitingForHandler(Uri uri)
        {
            // The first tick comes after 1000 ms and then every 1000 ms on a thread-pool thread,
            // with the URI passed as the timer state.
            WaitTimer = new Timer(OnWaitTimerTick, uri, 1000, 1000);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnWaitTimerTick(object state)
        {
            Uri uri = (Uri)state;

            // Polling has no limit and simply waits for the next tick.
            if (!UriHandler.HasUriHandlerAttached)
                return;

            // Stopped before handling so later ticks do not handle the same URI again.
            StopWaitTimer();
            UriHandler uriHandler = new UriHandler();
            uriHandler.HandleUri(uri);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StopWaitTimer()
        {
            // -1 is Timeout.Infinite for both due time and period, so no further ticks are
            // scheduled.
            WaitTimer.Change(-1, -1);
        }
        #endregion
    }
}
