/*
 * Runs the VPN connect, reconnect and disconnect commands through one shared Polly circuit
 * breaker, so that repeated failures stop further attempts for a while. Each public method wraps
 * its command in a lambda that turns cancellation into true and turns timeouts or other exceptions
 * into false. The breaker counts each false result as a failure. Three false results in a row,
 * from any mix of the three methods, open the circuit for five minutes, and during that time calls
 * are rejected and only logged. A SessionStarted event closes the circuit again, and Dispose
 * detaches that handler.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Commands;
using Polly;
using Polly.CircuitBreaker;

namespace Foundation.Vpn.Auto
{
    internal sealed class VpnAutoConnectDisconnectExecutor : IVpnAutoConnectDisconnectExecutor, IDisposable
    {
        /// <summary>
        /// The breaker is built before the SessionStarted handler is attached, so OnSessionStarted
        /// never runs against an unset field.
        /// </summary>
        public VpnAutoConnectDisconnectExecutor( IVpnConnectCommand vpnConnectCommand, Commands.IVpnReconnectCommand vpnReconnectCommand, IVpnDisconnectCommand vpnDisconnectCommand, IVpnSessionEvents vpnSessionEvents, IValueProviderCatalog valueProviderCatalog )
        {
            _vpnConnectCommand    = Check.NotNull( vpnConnectCommand, nameof(vpnConnectCommand) );
            _vpnDisconnectCommand = Check.NotNull( vpnDisconnectCommand, nameof(vpnDisconnectCommand) );
            _vpnReconnectCommand  = Check.NotNull( vpnReconnectCommand, nameof(vpnReconnectCommand) );
            _vpnSessionEvents     = Check.NotNull( vpnSessionEvents, nameof(vpnSessionEvents) );

            // Only the provider is stored. Its Value is read on each connect attempt, so each
            // attempt uses the protocol the catalog holds at that moment.
            _vpnProtocol = valueProviderCatalog.Get<string>( CommandCatalog.Vpn.VpnProtocol );

            // This is a consecutive-count breaker on Boolean results. A false result is a failure,
            // and three in a row open the circuit for BreakDuration and call OnBreak. A true
            // result resets the count, and the reset callback does nothing. Thrown exceptions are
            // not handled by this policy, which is why each lambda catches them and returns false.
            _circuitBreaker = Policy.HandleResult<Boolean>( result => !result ).CircuitBreakerAsync( 3, BreakDuration, OnBreak, () => { } );
            _vpnSessionEvents.SessionStarted += OnSessionStarted;
        }

        /// <summary>
        /// Polly calls this when the circuit opens, and sleep is the break duration, five minutes
        /// here.
        /// </summary>
        private static void OnBreak(DelegateResult<Boolean> result, TimeSpan sleep)
        {
            Log.Trace( CultureInfo.InvariantCulture, nameof(VpnAutoConnectDisconnectExecutor) + "+on-break:sleep={0}", sleep );
        }

        /// <summary>
        /// Waits ActionDelay, then connects using the current protocol value. The command's Boolean
        /// result feeds the breaker directly, so a false return counts toward the three-failure
        /// limit.
        /// </summary>
        public async Task ExecuteConnectAsync( Reason reason, CancellationToken cancellationToken )
        {
            try
            {
                await _circuitBreaker.ExecuteAsync( async token =>
                                                    {
                                                        try
                                                        {
                                                            // If the token is canceled during this two-second
                                                            // wait, the wait throws TaskCanceledException, and
                                                            // the OperationCanceledException handler below
                                                            // catches it before any connect attempt is made.
                                                            await Task.Delay( ActionDelay, token ).ConfigureAwait( false );

                                                            Log.Info( CultureInfo.InvariantCulture, nameof(VpnAutoConnectDisconnectExecutor) + ":auto-connect:OnSessionStarted:reason={0}:detail={1}", reason.Name, reason.Detail );
                                                            return await _vpnConnectCommand.ConnectAsync( _vpnProtocol.Value, reason ).ConfigureAwait( false );
                                                        }
                                                        catch ( OperationCanceledException )
                                                        {
                                                            Log.Info( CultureInfo.InvariantCulture, "{0}:{1}:canceled", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteConnectAsync) );
                                                            // Cancellation returns true, so a canceled attempt
                                                            // is not counted as a failure and does not help open
                                                            // the circuit.
                                                            return true;
                                                        }
                                                        catch ( TimeoutException )
                                                        {
                                                            Log.Warn( CultureInfo.InvariantCulture, "{0}:{1}:timeout", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteConnectAsync) );
                                                            // Timeouts, and the general exceptions below, return
                                                            // false, so each one counts as one breaker failure.
                                                            // For example, a connect timing out, then a
                                                            // reconnect throwing, then a disconnect throwing, in
                                                            // that order, opens the circuit.
                                                            return false;
                                                        }
                                                        catch ( Exception ex )
                                                        {
                                                            Log.Error( ex, CultureInfo.InvariantCulture, "{0}:{1}:failed", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteConnectAsync) );
                                                            return false;
                                                        }
                                                    },
                                                    cancellationToken )
                                    .ConfigureAwait( false );
            }
            catch ( Polly.ExecutionRejectedException ex )
            {
                // Reached when the breaker rejects the call because the circuit is open. The
                // command is not run, and the rejection is only traced.
                Log.Trace( ex, nameof( VpnAutoConnectDisconnectExecutor ) + ":ExecuteConnectAsync: ingore deeper calls. vpn server maybe offline. reason:{0}", reason.Detail );
            }
            catch ( Exception ex )
            {
                // Any other exception escaping the policy call is logged rather than rethrown, so
                // callers of these methods do not see the failure.
                Log.Error( ex, "VpnAutoConnectDisconnectExecutor:ExecuteConnectAsync {0}", reason.Detail );
            }
        }

        /// <summary>
        /// Same shape as ExecuteConnectAsync, but it calls the reconnect command. Its results share
        /// one failure count with connect and disconnect.
        /// </summary>
        public async Task ExecuteReconnectAsync( Reason reason, CancellationToken cancellationToken )
        {
            try
            {
                await _circuitBreaker.ExecuteAsync( async token =>
                                                    {
                                                        try
                                                        {
                                                            await Task.Delay( ActionDelay, token ).ConfigureAwait( false );

                                                            Log.Info( CultureInfo.InvariantCulture, nameof(VpnAutoConnectDisconnectExecutor) + ":auto-connect:OnSessionLost:reason={0}:detail={1}", reason.Name, reason.Detail );
                                                            return await _vpnReconnectCommand.ReconnectAsync( reason ).ConfigureAwait( false );
                                                        }
                                                        catch ( OperationCanceledException )
                                                        {
                                                            Log.Info( CultureInfo.InvariantCulture, "{0}:{1}:canceled", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteReconnectAsync) );
                                                            return true;
                                                        }
                                                        catch ( TimeoutException )
                                                        {
                                                            Log.Warn( CultureInfo.InvariantCulture, "{0}:{1}:timeout", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteReconnectAsync) );
                                                            return false;
                                                        }
                                                        catch ( Exception ex )
                                                        {
                                                            Log.Error( ex, CultureInfo.InvariantCulture, "{0}:{1}:failed", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteReconnectAsync) );
                                                            return false;
                                                        }
                                                    },
                                                    cancellationToken )
                                    .ConfigureAwait( false );
            }
            catch ( Polly.ExecutionRejectedException ex )
            {
                Log.Trace( ex, nameof( VpnAutoConnectDisconnectExecutor ) + ":ExecuteReconnectAsync: ingore deeper calls. vpn server maybe offline. reason:{0}", reason.Detail );
            }
            catch ( Exception ex )
            {
                Log.Error( ex, "VpnAutoConnectDisconnectExecutor:ExecuteReconnectAsync {0}", reason.Detail );
            }
        }

        /// <summary>
        /// There is no delay here. The token is checked once before disconnecting, and a
        /// DisconnectAsync that completes always reports success, so only thrown exceptions count
        /// as failures.
        /// </summary>
        public async Task ExecuteDisconnectAsync( Reason reason, CancellationToken cancellationToken )
        {
            try
            {
                await _circuitBreaker.ExecuteAsync( async token =>
                                                    {
                                                        try
                                                        {
                                                            // If the token is already canceled, the disconnect
                                                            // is skipped and the handler below returns true.
                                                            token.ThrowIfCancellationRequested();
                                                            await _vpnDisconnectCommand.DisconnectAsync( reason ).ConfigureAwait( false );
                                                            return true;
                                                        }
                                                        catch ( OperationCanceledException )
                                                        {
                                                            Log.Info( CultureInfo.InvariantCulture, "{0}:{1}:canceled", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteDisconnectAsync) );
                                                            return true;
                                                        }
                                                        catch ( TimeoutException )
                                                        {
                                                            Log.Warn( CultureInfo.InvariantCulture, "{0}:{1}:timeout", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteDisconnectAsync) );
                                                            return false;
                                                        }
                                                        catch ( Exception ex )
                                                        {
                                                            Log.Error( ex, CultureInfo.InvariantCulture, "{0}:{1}:failed", nameof(VpnAutoConnectDisconnectExecutor), nameof(ExecuteDisconnectAsync) );
                                                            return false;
                                                        }
                                                    },
                                                    cancellationToken );
            }
            catch ( Polly.ExecutionRejectedException ex )
            {
                // While the circuit is open, the disconnect is skipped entirely until the break
                // ends or a session starts.
                Log.Trace( ex, nameof( VpnAutoConnectDisconnectExecutor ) + ":ExecuteDisconnectAsync: ingore deeper calls. vpn server maybe offline." );
            }
            catch ( Exception ex )
            {
                Log.Error( ex, "VpnAutoConnectDisconnectExecutor:ExecuteDisconnectAsync" );
            }
        }

        /// <summary>
        /// Detaching the handler stops the session source from resetting this instance's breaker
        /// and from holding a reference to it.
        /// </summary>
        public void Dispose()
        {
            _vpnSessionEvents.SessionStarted -= OnSessionStarted;
        }

        /// <summary>
        /// Any started session closes the breaker and clears its failure count, so attempts are
        /// accepted again even if the five-minute break has not ended.
        /// </summary>
        private void OnSessionStarted( Object sender, EventArgs e )
        {
            _circuitBreaker.Reset();
        }

        /// <summary>
        /// Applied before each connect and reconnect attempt, but not before disconnect.
        /// </summary>
        private static readonly TimeSpan     ActionDelay   = TimeSpan.FromSeconds( 2 );
        /// <summary>
        /// How long the circuit stays open after three consecutive failures. After that, Polly lets
        /// a trial call through, and a false result from that trial opens the circuit again.
        /// </summary>
        private static readonly TimeSpan     BreakDuration = TimeSpan.FromMinutes( 5 );
        private static readonly NLog.ILogger Log           = NLog.LogManager.GetCurrentClassLogger();

        private readonly IVpnSessionEvents                  _vpnSessionEvents;
        /// <summary>
        /// All three methods share this breaker, so connect, reconnect and disconnect have one
        /// failure count and one open state between them.
        /// </summary>
        private readonly AsyncCircuitBreakerPolicy<Boolean> _circuitBreaker;
        private readonly IVpnConnectCommand                 _vpnConnectCommand;
        private readonly Commands.IVpnReconnectCommand      _vpnReconnectCommand;
        private readonly IVpnDisconnectCommand              _vpnDisconnectCommand;
        private readonly IValueProvider<String>             _vpnProtocol;
    }
}
