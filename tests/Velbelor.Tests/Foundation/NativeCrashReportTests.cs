using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.NativeCrashReport;
using Foundation.NativeCrashReport.Handler;
using Foundation.NativeCrashReport.Tracker;
using Foundation.NativeCrashReport.Report;
using Foundation.Sdk;
using Foundation.Vpn.ServiceDiscovery.NativeCrashReport;
using Sentry;
using Sentry.Model;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class NativeCrashReportTests
	{
		private sealed class Paths : IPathCatalog
		{
			public string ApplicationCommonDataPath { get; } = Path.Combine(Path.GetTempPath(), "velbelor-crash-" + Guid.NewGuid().ToString("N"));
			public string ApplicationLocalDataPath => ApplicationCommonDataPath;
			public string WriteRootCommonDataPath => ApplicationCommonDataPath;
			public string ApplicationInstallationPath => ApplicationCommonDataPath;
		}

		// A minidump with an access violation at 0x10001234 inside hydra.dll 1.2.3.4 loaded at 0x10000000.
		private static byte[] Minidump()
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(0x504D444Du); w.Write(0xA793u); w.Write(2u); w.Write(32u); w.Write(0u); w.Write(0u); w.Write(0uL);
			w.Write(6u); w.Write(168u); w.Write(56u);
			w.Write(4u); w.Write(112u); w.Write(224u);
			w.Write(1u); w.Write(0u); w.Write(0xC0000005u); w.Write(0u); w.Write(0uL); w.Write(0x10001234uL);
			w.Write(new byte[224 - stream.Position]);
			w.Write(1u); w.Write(0x10000000uL); w.Write(0x10000u); w.Write(0u); w.Write(0u); w.Write(336u);
			w.Write(0xFEEF04BDu); w.Write(0x10000u); w.Write(0x00010002u); w.Write(0x00030004u);
			w.Write(new byte[336 - stream.Position]);
			var name = Encoding.Unicode.GetBytes(@"C:\Program Files\Velbelor\hydra.dll");
			w.Write((uint)name.Length); w.Write(name);
			return stream.ToArray();
		}

		[Fact]
		public async Task AReportIsBuiltFromTheDumpAndTheLogs_AndABadDumpFails()
		{
			var paths = new Paths();
			var queue = new NativeCrashReportPathCatalog(paths).QueuePath;
			Directory.CreateDirectory(queue);
			Directory.CreateDirectory(Path.Combine(paths.ApplicationCommonDataPath, "Logs"));
			File.WriteAllText(Path.Combine(paths.ApplicationCommonDataPath, "Logs", "service.log"), "log");
			File.WriteAllBytes(Path.Combine(queue, "hydra_1.dmp"), Minidump());
			var builder = new NativeCrashReportBuilder(new NativeCrashReportPathCatalog(paths), paths);
			try
			{
				using (var report = await builder.BuildReportAsync("hydra.exe", "hydra_1.dmp", new NativeCrashReportModuleSettings()))
				{
					Assert.Equal(("hydra.exe", "C0000005", "10001234"), (report.ImageName, report.ExceptionCode, report.ExceptionAddress));
					Assert.Equal(("hydra.dll", "10000000", "1.2.3.4"), (report.ExceptionModule, report.ExceptionModuleBase, report.ExceptionModuleVersion));
					Assert.False(File.Exists(Path.Combine(queue, "hydra_1.dmp")));
					using (var archive = new ZipArchive(report.ReportFile.OpenRead()))
						Assert.Equal(new[] { "hydra_1.dmp", "service.log" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));

					var fields = await report.BuildReportFieldsAsync();
					Assert.Equal(64, ((string)fields["reportHash"]).Length);
				}

				File.WriteAllText(Path.Combine(queue, "hydra_2.dmp"), "not a dump");
				await Assert.ThrowsAsync<NativeCrashReportException>(() => builder.BuildReportAsync("hydra.exe", "hydra_2.dmp", new NativeCrashReportModuleSettings()));
				Assert.Empty(Directory.GetFiles(queue));
			}
			finally
			{
				Directory.Delete(paths.ApplicationCommonDataPath, true);
			}
		}
	

		[DllImport("libc")]
		private static extern int symlink(string target, string linkPath);

		[Fact]
		public async Task ALogThatFailsWhileBeingReadIsLeftOutOfTheReport()
		{
			var paths = new Paths();
			var queue = new NativeCrashReportPathCatalog(paths).QueuePath;
			Directory.CreateDirectory(queue);
			Directory.CreateDirectory(Path.Combine(paths.ApplicationCommonDataPath, "Logs"));
			File.WriteAllText(Path.Combine(paths.ApplicationCommonDataPath, "Logs", "service.log"), "log");
			// Opens, but its first read fails with an I/O error.
			Assert.Equal(0, symlink("/proc/self/mem", Path.Combine(paths.ApplicationCommonDataPath, "Logs", "unreadable.log")));
			File.WriteAllBytes(Path.Combine(queue, "hydra_1.dmp"), Minidump());
			var builder = new NativeCrashReportBuilder(new NativeCrashReportPathCatalog(paths), paths);
			try
			{
				using (var report = await builder.BuildReportAsync("hydra.exe", "hydra_1.dmp", new NativeCrashReportModuleSettings()))
				using (var archive = new ZipArchive(report.ReportFile.OpenRead()))
					Assert.Equal(new[] { "hydra_1.dmp", "service.log" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));
			}
			finally
			{
				Directory.Delete(paths.ApplicationCommonDataPath, true);
			}
		}

		private sealed class Handler : INativeCrashHandler
		{
			public event EventHandler<NativeCrashEventArgs> DumpInQueue;
			public void Queue(string path) => DumpInQueue?.Invoke(this, new NativeCrashEventArgs(new FileInfo(path)));
		}

		private sealed class SettingsService : INativeCrashReportSettingsService
		{
			public event EventHandler<ValueEventArgs<NativeCrashReportSettings>> SettingsChanged { add { } remove { } }
			public NativeCrashReportSettings Settings { get; } = new NativeCrashReportSettings { ModulesInternal = new Dictionary<string, NativeCrashReportModuleSettings> { ["hydra"] = new NativeCrashReportModuleSettings() } };
			public Task RefreshAsync() => Task.CompletedTask;
		}

		private sealed class Sink : ISentryTracker
		{
			public readonly ConcurrentQueue<IReadOnlyDictionary<string, object>> Reports = new ConcurrentQueue<IReadOnlyDictionary<string, object>>();

			public Task TrackErrorAsync(ModelException exception, bool isUnhandled, IEnumerable<System.IO.Abstractions.IFileInfo> attachments, IReadOnlyDictionary<string, object> fields)
			{
				Assert.True(attachments.Single().Exists);
				Reports.Enqueue(fields);
				return Task.CompletedTask;
			}
		}

		[Fact]
		public void AQueuedDumpIsReportedOnce_UntilTheModulesDailyCountIsReached()
		{
			var paths = new Paths();
			var catalog = new NativeCrashReportPathCatalog(paths);
			Directory.CreateDirectory(catalog.QueuePath);
			Directory.CreateDirectory(Path.Combine(paths.ApplicationCommonDataPath, "Logs"));
			var handler = new Handler();
			var sink = new Sink();
			var data = new MemoryDataContainer();
			var tracker = new NativeCrashReportTracker(handler, new SettingsService(), sink, new NativeCrashReportBuilder(catalog, paths), data);
			try
			{
				var first = Path.Combine(catalog.QueuePath, "hydra_1.dmp");
				File.WriteAllBytes(first, Minidump());
				handler.Queue(first);
				Assert.True(SpinWait.SpinUntil(() => data.Open("NativeCrashReportTracker").Read("hydra", "") != "", 5000));
				var fields = Assert.Single(sink.Reports);
				Assert.Equal("C0000005", fields["exceptionCode"]);
				Assert.Equal(DateTimeOffset.Now.DayOfYear.ToString("D3") + "001", data.Open("NativeCrashReportTracker").Read("hydra", ""));

				// Ten reports a day at most: a dump past the count is dropped unsent.
				data.Open("NativeCrashReportTracker").Write("hydra", DateTimeOffset.Now.DayOfYear.ToString("D3") + "010");
				var second = Path.Combine(catalog.QueuePath, "hydra_2.dmp");
				File.WriteAllBytes(second, Minidump());
				handler.Queue(second);
				Assert.True(SpinWait.SpinUntil(() => !File.Exists(second), 5000));
				Assert.Single(sink.Reports);
			}
			finally
			{
				tracker.Dispose();
				Directory.Delete(paths.ApplicationCommonDataPath, true);
			}
		}
	}
}
