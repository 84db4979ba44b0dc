/*
 * Starts one service object either as a console program or under the Windows Service Control
 * Manager, after setting up logging. Main first configures NLog and optional .NET diagnostic
 * tracing from a quirk flag, then looks for any of four command-line switches that choose console
 * mode. Both modes start the object with the same two calls in the same order. Console mode then
 * awaits MJFNGHEGMGHCODJLGNKBHINCKIHKGBHAKDPH and stops the object on Ctrl+C, while service mode
 * wraps it in WindowsService, which forwards SCM events to it. Both paths stop it with the shared
 * StopTimeout.
 */
using Foundation.Common.Debugging;
using Foundation.Extensions;
using NLog;
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace DEOGKICDPLMNPPAIJHHGFDAMIABGBBJFPKNK
{
    internal static class Program
    {
        private static readonly NLog.ILogger Log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Ten seconds, used as the stop wait in both modes and as the extra time asked of the SCM
        /// (10 s becomes RequestAdditionalTime(10000)).
        /// </summary>
        private static readonly TimeSpan StopTimeout =
        TimeSpan.FromSeconds(10);

        /// <summary>
        /// Reads the boolean quirk again on every call rather than caching it, so Main's two checks
        /// each read the current setting.
        /// </summary>
        private static bool IsTraceEnabled() => (Quirks.Instance.Get<bool>(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(4166))).Value;

        public static async Task Main(string[] args)
        {
            // Custom wrappers are registered before any logging is configured or written.
            Foundation.Common.Diagnostics.Logging.RegisterCustomWrappers();
            // Stores the assembly's product name as a global diagnostics property so that any NLog
            // layout can include it.
            GlobalDiagnosticsContext.Set(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8444), typeof(Program).Assembly.GetProductName());
            // The `as` cast gives null if the section is missing or of another type, and IsPresent
            // is false when the section is declared but has no element in the config file. In
            // either case .NET diagnostic logging is left unconfigured.
            var diagnosticsSection = System.Configuration.ConfigurationManager.GetSection(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8462)) as System.Configuration.ConfigurationSection;
            if (diagnosticsSection != null && diagnosticsSection.ElementInformation.IsPresent)
            {
                // With tracing on, this asks for Verbose; otherwise it passes no level.
                Foundation.Common.Diagnostics.Logging.ConfigureNetDiagnosticLogging(IsTraceEnabled() ? System.Diagnostics.SourceLevels.Verbose : (SourceLevels?)null);
            }

            // Trace level and encryption exclude each other here: trace mode lifts every rule to
            // Trace, and any other mode turns on encryption instead.
            if (IsTraceEnabled())
            {
                Foundation.Common.Diagnostics.Logging.EnableLevelForAllRules(NLog.LogLevel.Trace);
            }
            else
            {
                Foundation.Common.Diagnostics.Logging.EnableEncryption();
            }

            // Logs the arguments joined by a separator, or a fixed fallback text when there are
            // none.
            Log.Trace(CultureInfo.InvariantCulture, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8502), args != null && args.Length > 0
                ? string.Join(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8572), args)
                : GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8558));

            // The switch match ignores case because each argument is upper-cased with the
            // invariant culture before the compare. Any one of the four values sets the flag, and
            // later arguments never clear it.
            bool runInConsole = false;
            foreach (var argument in args)
            {
                string upperArgument = argument.ToUpperInvariant();
                if (upperArgument == GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8582)
                    || upperArgument == GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8590)
                    || upperArgument == GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8600)
                    || upperArgument == GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8614))
                {
                    runInConsole = true;
                }
            }

            // One instance serves both paths, so the console and service modes drive the same
            // object.
            var service = new BHHBNMEPECEAGBBCNHPGADJPJFAFGOFOGLCD();
            if (runInConsole)
            {
                System.Console.WriteLine(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8630));

                Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8680));

                // Same start order as OnStart in WindowsService.
                service.AGCCAEDDMKMCOGLNNPDODIPFFJEHDCNDOEGB();
                service.EKKOHMNKJBKFLBFIDMJLBEAHLJBODNFACDHI();

                // Setting e.Cancel keeps Ctrl+C from killing the process, so the stop can run and
                // the await below can finish. Because the handler is async void and has no caller,
                // exceptions from stopping are caught here.
                async void OnCancelKeyPress(object sender, System.ConsoleCancelEventArgs e)
                {
                    e.Cancel = true;
                    Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(9406));

                    try
                    {
                        await service.PEEOOAKCNFFFPOOGLLGEIHAPFGDBMAMBHHPE(StopTimeout);
                    }
                    catch
                    {
                    }
                }

                // Subscribed only after start, so Ctrl+C before this point uses the default
                // termination.
                System.Console.CancelKeyPress += OnCancelKeyPress;

                try
                {
                    // Main waits here; a TimeoutException is downgraded to a warning, and any
                    // other exception leaves Main before the unsubscribe below.
                    await service.MJFNGHEGMGHCODJLGNKBHINCKIHKGBHAKDPH();
                }
                catch (System.TimeoutException)
                {
                    Log.Warn(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8718));
                }

                // After this, Ctrl+C is no longer intercepted and ends the process normally.
                System.Console.CancelKeyPress -= OnCancelKeyPress;

                Log.Info(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8772));
                Log.Info(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8812));

                // Prints the same text just logged, and ReadKey keeps the console open until a key
                // is pressed.
                System.Console.WriteLine(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8812));
                System.Console.ReadKey();
            }
            else
            {
                // ServiceBase.Run blocks until the service stops, so the trace after it marks the
                // process end.
                Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8848));
                // Else, run as service
                ServiceBase.Run(new ServiceBase[] { new WindowsService(service) });

                Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8886));
            }
        }

        /// <summary>
        /// Adapts the SCM callbacks to calls on the shared object.
        /// </summary>
        private sealed class WindowsService : ServiceBase
        {
            private readonly BHHBNMEPECEAGBBCNHPGADJPJFAFGOFOGLCD _service;

            public WindowsService(BHHBNMEPECEAGBBCNHPGADJPJFAFGOFOGLCD service)
            {
                // The field is set through a helper call with the service and a looked-up string,
                // not assigned directly.
                _service = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(service, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8196));

                // Without these flags the SCM would not call OnShutdown, OnPowerEvent or
                // OnSessionChange.
                CanShutdown = true;
                CanHandlePowerEvent = true;
                CanHandleSessionChangeEvent = true;
            }

            protected override void OnStart(string[] args)
            {
                _service.AGCCAEDDMKMCOGLNNPDODIPFFJEHDCNDOEGB();
                _service.EKKOHMNKJBKFLBFIDMJLBEAHLJBODNFACDHI();
            }

            /// <summary>
            /// The returned bool goes back to the SCM as the answer to the power event.
            /// </summary>
            protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus) => _service.FOHMHHCINFPIBCPKKOGKKODBJBEJNDMGEIOH(powerStatus);

            protected override void OnSessionChange(SessionChangeDescription changeDescription)
            {
                // Logs the reason and session id of every session change, not just the forwarded
                // ones.
                Log.Trace(CultureInfo.InvariantCulture, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8222), GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8272), GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8306), changeDescription.Reason, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8322), changeDescription.SessionId);

                // Only logons are forwarded; every other reason is logged and ignored.
                if (changeDescription.Reason == SessionChangeReason.SessionLogon)
                {
                    _service.HKGPJLICOIBKBMMNJGPHDCCOGFMLLIGJPLMF();
                }
            }

            protected override void OnCustomCommand(int command)
            {
                Log.Trace(CultureInfo.InvariantCulture, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(342), GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8344), command);

                base.OnCustomCommand(command);
                // Windows reserves 128–255 for custom service commands. For example, 130 is
                // forwarded, while 127 or 256 is only logged.
                if (command >= 128 && command <= 255)
                {
                    _service.KMDLCCEHHDACNBDPPDGBMECBOODKPENPGIGC(command);
                }
            }

            protected override void OnStop()
            {
                Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8378), GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8404));

                // OnStop is synchronous, so it blocks on the shared async stop; OnShutdown does
                // the same.
                StopAsync().GetAwaiter().GetResult();
            }

            protected override void OnShutdown()
            {
                Log.Trace(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8378), GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8420));

                StopAsync().GetAwaiter().GetResult();
            }

            private async Task StopAsync()
            {
                // Asks the SCM for StopTimeout in milliseconds before waiting, so the wait below
                // fits in the granted time.
                RequestAdditionalTime((int)StopTimeout.TotalMilliseconds);

                try
                {
                    // A timeout is logged as a warning, and any other exception as an error.
                    // Neither is rethrown, so OnStop and OnShutdown return normally.
                    await _service.PEEOOAKCNFFFPOOGLLGEIHAPFGDBMAMBHHPE(StopTimeout);
                }
                catch (System.TimeoutException)
                {
                    Log.Warn(GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8718));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN.KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(9358));
                }
            }
        }
    }
}
