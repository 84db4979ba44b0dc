/*
 * Turns native crash dump files announced by the crash handler into Sentry error reports, limited
 * per module per day. Each DumpInQueue event runs HandleDumpInQueue, which has ParseReportAsync
 * match the dump's file name to a module setting, check that the module is enabled and under its
 * daily limit, build the report, and then delete or rename the dump. A non-empty report goes to
 * TrackReportAsync, which matches the module again by image name and sends the report through a
 * shared Polly policy that retries every ten seconds until the module's try count is used up. Each
 * successful send raises a per-module counter in the data container, stored as day of year plus
 * count, so the limit starts over on a new day.
 */
namespace Foundation.NativeCrashReport.Tracker {
  using Annotations;
  using Common;
  using Common.Data;
  using Common.Data.Persistence;
  using Common.Diagnostics;
  using Common.Extensions;
  using Common.Web;
  using Common.Services;
  using Handler;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Security;
  using System.Threading.Tasks;
  using NLog;
  using Polly;
  using Report;
  using Vpn.ServiceDiscovery.NativeCrashReport;
  using Composition;
  using Sentry;
  using Sentry.Model;

  /// <summary>
  ///   Tracks the native crash report created during the previous application run.
  /// </summary>
  internal sealed class NativeCrashReportTracker : IContainerScopeService {
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Fixed wait between failed send attempts; the policy never lengthens it.
    /// </summary>
    private static readonly TimeSpan MinimalTimeOutBetweenRetries = TimeSpan.FromSeconds(10);

    private readonly INativeCrashHandler _nativeCrashHandler;
    private readonly INativeCrashReportSettingsService _settingsService;
    /// <summary>
    /// Holds the track counters: keys are module names and values are six-character day-and-count
    /// strings.
    /// </summary>
    private readonly IDataContainer _dataContainer;
    private readonly INativeCrashReportBuilder _builder;
    private readonly ISentryTracker _tracker;

    /// <summary>
    /// Built on first use and shared by every report this instance sends; each report's attempt
    /// count lives in its own Polly Context, not in the policy.
    /// </summary>
    private readonly Lazy<IAsyncPolicy> _retryPolicy = new Lazy<IAsyncPolicy>(GetRetryPolicy);

    /// <summary>
    ///   Initializes a new instance of the <see cref="NativeCrashReportTracker"/> class.
    /// </summary>
    public NativeCrashReportTracker(
            INativeCrashHandler nativeCrashHandler,
            INativeCrashReportSettingsService settingsService,
            ISentryTracker sentryTracker,
            INativeCrashReportBuilder builder,
            IDataContainer dataContainer) {
      _nativeCrashHandler = Check.NotNull(nativeCrashHandler, nameof(nativeCrashHandler));
      _settingsService = Check.NotNull(settingsService, nameof(settingsService));
      _builder = Check.NotNull(builder, nameof(builder));
      Check.NotNull(dataContainer, nameof(dataContainer));

      _tracker = Check.NotNull(sentryTracker, nameof(sentryTracker));
      // Opens a container under this class's name, and every track counter is read and written
      // through it.
      _dataContainer = dataContainer.Open(nameof(NativeCrashReportTracker));

      // Dispose removes this handler, so the instance stops reacting to new dumps once it is
      // disposed.
      _nativeCrashHandler.DumpInQueue += HandleDumpInQueue;
    }

    /// <summary>
    ///   Initialize <see cref="NativeCrashReportTracker"/> instance.
    /// </summary>
    public void Initialize() {
    }

    private static IAsyncPolicy GetRetryPolicy() {
      // Every exception leads to another try after MinimalTimeOutBetweenRetries, and the policy
      // sets no limit of its own. HandleException runs after each failure, and the loop ends when
      // Track returns normally.
      return Policy
        .Handle<Exception>()
        .WaitAndRetryForeverAsync((attempt, context) => MinimalTimeOutBetweenRetries, HandleException);
    }

    /// <summary>
    /// Parses the stored counter: the first three digits are the day of year and the last three the
    /// count, so "045002" gives day 45 and count 2. Any length other than six, or a part that is
    /// not a number, returns false.
    /// </summary>
    private static bool TryParseCounter(string counter, out int day, out int count) {
      day = count = 0;
      if (string.IsNullOrEmpty(counter) || counter.Length != 6) {
        return false;
      }

      if (!int.TryParse(counter.Substring(0, 3), out day)) {
        return false;
      }

      if (!int.TryParse(counter.Substring(3), out count)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Builds today's counter, so day 45 with count 3 gives "045003". A count above 999 gives seven
    /// characters, which TryParseCounter rejects, so the next read returns 0.
    /// </summary>
    private static string DateKeyWithCount(int count) {
      string currentDay = DateTimeOffset.Now.DayOfYear.ToString("D3", CultureInfo.InvariantCulture);
      string currentCount = count.ToString("D3", CultureInfo.InvariantCulture);
      return currentDay + currentCount;
    }

    /// <inheritdoc />
    public void Dispose() {
      _nativeCrashHandler.DumpInQueue -= HandleDumpInQueue;
    }

    /// <summary>
    /// Nothing awaits this async void handler, so every failure has to be caught and logged here.
    /// Only exceptions other than I/O and access errors are also passed to ExceptionPolicy.
    /// </summary>
    private async void HandleDumpInQueue(object sender, NativeCrashEventArgs args) {
      FileInfo dumpFile = args.DumpFile;
      Logger.Trace("{Action}: {FileName}", "Sending native crash report...", dumpFile.Name);
      if (!dumpFile.Exists) {
        Logger.Trace("Attempted to track a dump file '{FileName}'. Wasn't sent. Doesn't exist.", dumpFile);
        return;
      }

      // One settings snapshot is passed to both parsing and tracking, so both module checks read
      // the same object.
      NativeCrashReportSettings settings = _settingsService.Settings;
      try {
        ReportData report = await ParseReportAsync(settings, dumpFile).ConfigureAwait(false);
        try {
          // Empty marks a skipped or failed parse. The finally block still runs and disposes
          // whatever was returned.
          if (report == ReportData.Empty) {
            return;
          }

          await TrackReportAsync(settings, report).ConfigureAwait(false);
        }
        finally {
          report?.Dispose();
        }
      }
      catch (IOException ex) {
        Logger.Error(ex, "{FileName} - Failed to parse the native crash data.", "Sending native crash report...");
      }
      catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException) {
        Logger.Error(ex, "{FileName} - Failed to parse the native crash data.", "Sending native crash report...");
      }
      catch (Exception ex) {
        Logger.Error(ex, "{FileName} - Failed to parse the native crash data.", "Sending native crash report...");
        ExceptionPolicy.ReportException(ex);
      }
    }

    private async Task TrackReportAsync(NativeCrashReportSettings settings, ReportData report) {
      string reportName = report.Name;
      FileInfo reportFile = report.ReportFile;
      Logger.Trace("{Action}: {Report}", "Tracking native crash report...", report);

      try {
        // Matches the exact image name, ignoring case. ParseReportAsync instead matches a module
        // name as a prefix of the dump file name, so a report that passed parsing can still be
        // dropped here.
        string moduleName = settings.Modules.Keys.FirstOrDefault(
            key => string.Compare(report.ImageName, key, StringComparison.OrdinalIgnoreCase) == 0);
        if (moduleName == null) {
          Logger.Trace(CultureInfo.InvariantCulture, "Parse report. No module settings found. {ImageName}",
              reportName);
          return;
        }

        if (!settings.TryGetModuleSettings(moduleName, out NativeCrashReportModuleSettings moduleSettings)
                || !moduleSettings.Enabled) {
          Logger.Trace(CultureInfo.InvariantCulture,
              "Parse report. Native Crash reports support disabled for the module. {ImageName}", reportName);
          return;
        }

        // The daily limit is checked again here as well as in ParseReportAsync, because the count
        // may have changed since the parse.
        if (ReadTrackCount(moduleName) >= moduleSettings.ReportCount) {
          Logger.Trace(CultureInfo.InvariantCulture,
              "Track report. Track limit is reached. Native Crash report wasn't sent. {ImageName}", reportName);
          return;
        }

        IReadOnlyDictionary<string, object> reportFields =
            await report.BuildReportFieldsAsync().ConfigureAwait(false);
        // The report file becomes the only attachment, wrapped as a System.IO.Abstractions file
        // info to match the attachment type of ContextState.
        var fileSystem = new System.IO.Abstractions.FileSystem();
        // Attempt starts at 0, and HandleException overwrites it after each failure. With
        // ReportTries = 3, sends run with Attempt 0, 1 and 2, ten seconds apart. The fourth run
        // sees 3 >= 3 and stops without sending.
        var context = new Context {
          [nameof(ContextState)] = new ContextState(
              0,
              reportFields,
              Enumerable.Repeat(fileSystem.FileInfo.FromFileName(reportFile.FullName), 1),
              moduleSettings.ReportTries)
        };

        // ExecuteAsync completes only when Track finishes without throwing, either after a
        // successful send or after the attempt check makes it return early.
        await _retryPolicy.Value.ExecuteAsync(Track, context).ConfigureAwait(false);

        async Task Track(Context ctx) {
          if (!(ctx[nameof(ContextState)] is ContextState state)) {
            Logger.Warn("Attempted to track a crash report with incorrect Polly context.");
            return;
          }

          // Returning normally here ends the retry loop, which would otherwise never end.
          if (state.Attempt >= state.MaxAttempts) {
            Logger.Warn("{Action}. Failed to prepare. Attempts exceeded {MaxAttempts}", reportName, state.MaxAttempts);
            return;
          }

          await _tracker
            .TrackErrorAsync(new NativeCrashReportException().ToModelException(), false,
              state.Attachments,
              state.ReportFields);

          // The count goes up only after TrackErrorAsync completes. A send that throws leaves the
          // counter unchanged and goes to HandleException.
          IncrementTrackCount(moduleName);

          Logger.Trace(CultureInfo.InvariantCulture, "Did send native crash report: {FileName}", reportName);
        }
      }
      catch (Exception ex) {
        // Failures before the policy runs, such as building the report fields, end here and are
        // not retried.
        Logger.Error(ex, "{Name} - Failed to track native crash report.", reportName);
        ExceptionPolicy.ReportException(ex);
      }
    }

    private async Task<ReportData> ParseReportAsync(NativeCrashReportSettings settings, FileInfo dumpFile) {
      string dumpFilePath = dumpFile.FullName;
      string dumpFileName = dumpFile.Name;
      try {
        string moduleName = settings.Modules.Keys.FirstOrDefault(
            key => dumpFileName.StartsWith(key, StringComparison.InvariantCultureIgnoreCase));
        if (moduleName == null) {
          Logger.Trace(CultureInfo.InvariantCulture, "Parse report. No module settings found. {ImageName}",
              dumpFileName);
          return ReportData.Empty;
        }

        if (!settings.TryGetModuleSettings(moduleName, out NativeCrashReportModuleSettings moduleSettings)
                || !moduleSettings.Enabled) {
          Logger.Trace(CultureInfo.InvariantCulture,
              "Parse report. Native Crash reports support disabled for the module. {ImageName}", dumpFileName);
          return ReportData.Empty;
        }

        if (ReadTrackCount(moduleName) >= moduleSettings.ReportCount) {
          Logger.Trace(CultureInfo.InvariantCulture,
              "Parse report. Track limit is reached. Native Crash reports support disabled for the app. {ImageName}",
              dumpFileName);
          return ReportData.Empty;
        }

        // Reached only for an enabled module that is still under its daily limit.
        var report = await _builder.BuildReportAsync(moduleName, dumpFileName, moduleSettings).ConfigureAwait(false);
        Logger.Trace("Built report. {CrashGuid} - {ImageName} from module {ModuleName}.", report.CrashGuid,
            dumpFileName, moduleName);
        return report;
      }
      catch (NativeCrashReportException ex) {
        Logger.Error(ex, "{Name} - Failed to build native crash report.", dumpFileName);
      }
      catch (Exception ex) {
        Logger.Error(ex, "{Name} - Failed to build native crash report.", dumpFileName);
      }
      finally {
        // Runs on every path, including the early Empty returns, so the dump is deleted or renamed
        // (with the .bak suffix passed here) whether or not a report was built.
        Common.Extensions.FileExtensions.SafeDeleteOrRenameFile(dumpFilePath, ".bak");
      }

      // Reached only after a caught exception; the caller sees Empty and skips tracking.
      return ReportData.Empty;
    }

    /// <summary>
    /// Returns the stored count only when it was written on today's day of year. A counter from
    /// another day, an unreadable value or a read error all give 0, and that is how the limit
    /// resets each day.
    /// </summary>
    private int ReadTrackCount(string moduleName) {
      try {
        if (_dataContainer.TryRead(moduleName, typeof(string), out object value)
                && TryParseCounter(value.ToString(), out int day, out int count)
                && DateTimeOffset.Now.DayOfYear == day) {
          return count;
        }
      }
      catch (Exception x) {
        Logger.Warn(x, "Failed to read track count by module {ModuleName}.", moduleName);
      }

      return 0;
    }

    private void IncrementTrackCount(string moduleName) {
      try {
        // Reads the count and then writes it back raised by one. With "045002" stored, day 45
        // writes "045003"; on day 46 the old count reads as 0, so "046001" is written.
        string counter = DateKeyWithCount(ReadTrackCount(moduleName) + 1);
        _dataContainer.Write(moduleName, counter);
      }
      catch (Exception x) {
        Logger.Warn(x, "Failed to write track count by module {ModuleName}.", moduleName);
      }
    }

    /// <summary>
    /// The retry callback, called after each failed Track with the retry number, which starts at 1.
    /// Saving that number in the context state lets the next Track call compare it with
    /// MaxAttempts.
    /// </summary>
    internal static void HandleException(Exception exception, int attempt, TimeSpan wait, Context context) {
      if (!(context[nameof(ContextState)] is ContextState attemptContext)) {
        Logger.Warn("Attempted to track a crash report with incorrect Polly context.");
        return;
      }

      // Records are immutable, so a changed copy is stored back under the same key for the next
      // execution to read.
      context[nameof(ContextState)] = attemptContext with { Attempt = attempt };

      // HTTP channel failures are logged as warnings and any other exception as an error; both
      // still lead to a retry.
      if (exception is HttpChannelException httpChannelException) {
        Logger.Warn(httpChannelException, "Request to track a crash failed. Retrying... Attempt = {attempts}.", attempt);
        return;
      }

      Logger.Error(exception, "Request to track a crash failed. Retrying... Attempt = {attempts}.", attempt);
    }

    /// <summary>
    /// Per-report state carried through the Polly context, keyed by this type's name.
    /// </summary>
    private sealed record ContextState(
        int Attempt,
        IReadOnlyDictionary<string, object> ReportFields,
        IEnumerable<System.IO.Abstractions.IFileInfo> Attachments,
        int MaxAttempts);
  }
}
