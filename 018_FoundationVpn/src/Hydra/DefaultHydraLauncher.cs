/*
 * Starts the Hydra executable as a hidden child process and returns the connect parameters for it.
 * Launch first checks the path from the path provider and, unless DisableSwitchToMTA is set,
 * continues on the thread pool. It then creates a randomly named manual-reset event, passes its
 * name to the process in the argument list, and starts the process. If this succeeds, the event
 * handle and the process belong to the returned MelraDorConnectParameters. If any step fails, both
 * are disposed before the exception propagates.
 */
using NLog;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Foundation.Common.Interop;
using Foundation.Common.Threading;
using Foundation.ExtProc.Hydra;

using Foundation.Extensions;
using Foundation.Annotations;

namespace Foundation.Vpn.Hydra
{
	/// <summary>
	/// Represents default hydra process launcher
	/// </summary>
	internal sealed class DefaultHydraLauncher : HydraLauncherBase
	{
		public DefaultHydraLauncher(HydraExecutablePathProvider pathProvider)
		{
			_pathProvider = Check.NotNull(pathProvider, "pathProvider");
		}

		private HydraExecutablePathProvider PathProvider => _pathProvider;

		// @overrides HydraLauncherBase
		public async override Task<MelraDorConnectParameters> Launch()
		{
			Logger.Trace("DefaultHydraLauncher::Launch()");

			string text = PathProvider.GetExecutablePath();
			if (string.IsNullOrWhiteSpace(text))
			{
				throw new FileNotFoundException("Hydra executable path is null or empty", text);
			}
			if (!File.Exists(text))
			{
				throw new FileNotFoundException("Hydra executable does not exist", text);
			}

			FileAttributes attributes = File.GetAttributes(text);

			if (attributes.HasFlags(FileAttributes.Directory))
			{
				throw new FileNotFoundException("Hydra executable path point to a directory, file expected", text);
			}

			if (!DisableSwitchToMTA)
			{
				await ContextEx.SwitchToThreadPool(false);
			}

			string eventName = CreateRandomEventName();
			bool createdNew;
			// createdNew is never checked, so an event that already exists under this name is
			// opened rather than rejected.
			EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out createdNew);

			MelraDorConnectParameters result;
			try
			{
				List<string> executableArgs = BuildDefaultArgumentsList(eventName);

				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = text;
				startInfo.Arguments = string.Join(" ", executableArgs);
				startInfo.CreateNoWindow = true;
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;
				startInfo.UseShellExecute = false;

				startInfo.RedirectStandardOutput = true;
				startInfo.RedirectStandardError = true;

				Logger.Debug(CultureInfo.InvariantCulture, "Starting Hydra Process: {0} {1}", text, string.Join(" ", executableArgs));

				Process process = Process.Start(startInfo);
				try
				{
					// Process.Start can return null when no new process is started, and that case
					// becomes an ExtProcException.
					if (process == null)
					{
						Logger.Error("Could not create Hydra process");
						throw new ExtProcException("Could not create Hydra process");
					}

					// Once this succeeds, the result owns both the handle and the process, so
					// neither catch block runs after this point.
					result = new MelraDorConnectParameters(eventName, eventWaitHandle, process, text, process.Handle);
				}
				catch
				{
					// Disposes only the Process object and does not stop a process that has
					// already started.
					process?.Dispose();
					throw;
				}
			}
			catch
			{
				// Releases the named event on every failure, after the inner catch has already
				// disposed the process.
				eventWaitHandle.Dispose();
				throw;
			}

			return result;
		}

		// @overrides HydraLauncherBase
		public override string GetIsolatedStoragePath()
		{
			return PathProvider.BuildIsolatedStoragePath();
		}

		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
		private readonly HydraExecutablePathProvider _pathProvider;
	}
}
