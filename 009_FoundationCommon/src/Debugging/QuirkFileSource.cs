using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Common.Debugging
{
	internal sealed class QuirkFileSource : IQuirkSource, IValueProvider<JObject>, IValueChangedProvider<JObject>, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
		private readonly SemaphoreSlim lockSemaphore;
		private readonly FileSystemWatcher fileSystemWatcher;
		private readonly string dataFile;
		private byte[] hash;
		private readonly bool isEnabled;
		private JObject _value;

		/// <summary>
		/// Creates the instance
		/// </summary>
		/// <param name="file">The quirks file</param>
		public QuirkFileSource([NotNull] string file)
		{
			lockSemaphore = new SemaphoreSlim(1, 1);
			hash = Array.Empty<byte>();
			dataFile = Check.NotEmpty(file, nameof(file));
			try
			{
				if (!CheckFilePermissions(dataFile, true))
				{
					// A missing or wrongly owned file at startup leaves the source disabled with
					// no watcher. A file created later is never picked up.
					return;
				}

				// The owner was just checked, so no second check is done. Read errors are caught
				// inside DoReload, so the source is still enabled and watched even if this first
				// load fails.
				DoReload(false, false);
				isEnabled = true;
				fileSystemWatcher = new FileSystemWatcher(Path.GetDirectoryName(dataFile));
				// BeginInit and EndInit bracket the setup so the watcher's settings are applied
				// together.
				fileSystemWatcher.BeginInit();
				fileSystemWatcher.Filter = Path.GetFileName(dataFile);
				// Security is included so an owner change raises Changed and the owner check runs
				// again on reload.
				fileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Security;
				fileSystemWatcher.Created += Reload;
				fileSystemWatcher.Changed += Reload;
				fileSystemWatcher.Renamed += FileUnavailable;
				fileSystemWatcher.Deleted += FileUnavailable;
				fileSystemWatcher.EnableRaisingEvents = true;
				fileSystemWatcher.EndInit();
			}
			catch (Exception e)
			{
				Logger.Error(e, "An unexpected error has occurred during initialization of watcher object");
			}
		}

		public event EventHandler<ValueEventArgs<JObject>> ValueChanged;

		/// <summary>
		/// Is the file source enabled?
		/// </summary>
		public bool IsEnabled => isEnabled;

		/// <summary>
		/// The quirks data.
		/// </summary>
		public JObject Value
		{
			get => _value;
			private set => _value = value;
		}

		/// <summary>
		/// Get the quirks file path - the one that should be searched for if exists. This
		/// only supports Windows paths, not Linux/Unix.
		/// </summary>
		public static string GetQuirksFile()
		{
			// This uses the executable's file name plus ".json" under the system drive's Logs
			// folder. For example, "app.exe" with the system directory on C: gives
			// "C:\Logs\app.exe.json".
			var name = Path.GetFileName(Environment.GetCommandLineArgs()[0]) + ".json";
			return Path.Combine(Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "Logs"), name);
		}

		/// <summary>
		/// This function checks whether the owner of the file <paramref name="c"/> is the builtin admins or not
		/// </summary>
		/// <param name="c">The file path to check</param>
		/// <returns>true if the owner is correct; false otherwise</returns>
		private static bool CheckFileOwnerPermission(string c)
		{
			var owner = File.GetAccessControl(c, AccessControlSections.Owner).GetOwner(typeof(SecurityIdentifier));
			return owner is SecurityIdentifier sid && IdentityHelper.IsBuiltinAdmin(sid);
		}

		/// <summary>
		/// Check if the file appears to be a JSON file. Although this is not a guarantee that it is indeed JSON, it is
		/// merely a quick check in case an invalid file is loaded by mistake.
		/// </summary>
		/// <param name="c">Text</param>
		/// <returns>true if <paramref name="c"/> matches the condition; false otherwise</returns>
		private static bool CheckFileAppearance(string c) => !string.IsNullOrEmpty(c) && c[0] == '{' && c[c.Length - 1] == '}';

		/// <summary>
		/// This function checks that the file exists and is owned by the builtin admins
		/// </summary>
		/// <param name="c">The file to check with</param>
		/// <param name="e">If this call should skip the warning for non-existing files</param>
		/// <returns>true if the file is available; otherwise false</returns>
		private static bool CheckFilePermissions(string c, bool e = false)
		{
			if (!File.Exists(c))
			{
				if (!e)
				{
					Logger.Warn(CultureInfo.InvariantCulture, "File {0} does not exist", c);
				}

				return false;
			}

			if (!CheckFileOwnerPermission(c))
			{
				Logger.Warn(CultureInfo.InvariantCulture, "File {0} isn't owned by BUILTIN\\Administrators", c);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Dispose object
		/// </summary>
		public void Dispose()
		{
			// Taking the lock first makes Dispose wait for any reload in progress before the
			// watcher is detached.
			lockSemaphore.Wait();
			if (fileSystemWatcher != null)
			{
				fileSystemWatcher.Created -= Reload;
				fileSystemWatcher.Changed -= Reload;
				fileSystemWatcher.Renamed -= FileUnavailable;
				fileSystemWatcher.Deleted -= FileUnavailable;
				fileSystemWatcher.Dispose();
			}

			lockSemaphore.Dispose();
		}

		/// <summary>
		/// Check if the new hash is different to the old hash
		/// </summary>
		private bool CheckHash(IEnumerable<byte> results)
		{
			// The hash starts empty, so the first successful read always differs and is parsed.
			if (hash.SequenceEqual(results))
			{
				Logger.Warn(CultureInfo.InvariantCulture, "File {0} does not appear to be modified since last reload, skipping", dataFile);
				return false;
			}

			return true;
		}

		private void FileUnavailable()
		{
			// Clearing the hash to an empty array means the next read of the same content no
			// longer matches the stored hash, so it is parsed and published again.
			SetResults(null, Array.Empty<byte>());
		}

		private void SetResults(JObject value, byte[] results)
		{
			hash = results;
			Value = value;
		}

		private void DoReload(bool notifyConsumers, bool throwIfUnauthorized)
		{
			lockSemaphore.Wait();
			// Consumers are notified after a missing or unauthorized file, a failed shape check or
			// a read error too. Only an unchanged hash suppresses the event.
			var doNotify = true;
			try
			{
				if (throwIfUnauthorized && !CheckFilePermissions(dataFile))
				{
					FileUnavailable();
					return;
				}

				using (var s = File.Open(dataFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				using (var reader = new StreamReader(s, Encoding.UTF8, true))
				{
					//Json4Net supports reading from attached stream, but it won't be able to prevent multiple read operation attempts, so better read to end and convert it to string
					//it's not too much of a performance concern but let's make it cleaner
					var text = reader.ReadToEnd().Trim(); //read the entire file
					if (!CheckFileAppearance(text))
					{
						Logger.Error(CultureInfo.InvariantCulture, "File {0} does not appear to be a JSON file", dataFile);
						return;
					}

					//reduce the possibility of memory consumption attacks by not convert the result to Json objects unless hash differs
					var results = Encoding.UTF8.GetBytes(text).ComputeHash<SHA256>(); //calculate the SHA256 hash for the data
					if (!CheckHash(results))
					{
						doNotify = false;
						return;
					}

					SetResults(JObject.Parse(text), results);
				}

				return;
			}
			catch (Exception e)
			{
				Logger.Error(e, CultureInfo.InvariantCulture, "An unexpected error has occurred while reading the file {0}", dataFile);
			}
			finally
			{
				// The lock is released before ValueChanged is raised, so handlers run outside it.
				// Value is read after the release and may already hold a newer reload's result.
				lockSemaphore.Release();
				if (notifyConsumers && doNotify)
				{
					ValueChanged.SafeEmit(this, Value);
				}
			}
		}

		private async Task DoReloadAsync(bool notifyConsumers)
		{
			await lockSemaphore.WaitAsync().ConfigureAwait(false);
			var doNotify = true;
			try
			{
				// Every watcher-driven reload checks existence and ownership again, because either
				// can change after startup.
				if (!CheckFilePermissions(dataFile))
				{
					FileUnavailable();
					return;
				}

				using (var s = Foundation.Common.Extensions.FileExtensions.OpenFileForAsyncRead(dataFile))
				using (var reader = new StreamReader(s, Encoding.UTF8, true))
				{
					//Json4Net supports reading from attached stream, but it won't be able to prevent multiple read operation attempts, so better read to end and convert it to string
					//it's not too much of a performance concern but let's make it cleaner
					var text = (await reader.ReadToEndAsync().ConfigureAwait(false)).Trim(); //read the entire file
					if (!CheckFileAppearance(text))
					{
						Logger.Error(CultureInfo.InvariantCulture, "File {0} does not appear to be a JSON file", dataFile);
						return;
					}

					//reduce the possibility of memory consumption attacks by not convert the result to Json objects unless hash differs
					var results = await Encoding.UTF8.GetBytes(text).ComputeHashAsync<SHA256>().ConfigureAwait(false); //calculate the SHA256 hash for the data
					if (!CheckHash(results))
					{
						doNotify = false;
						return;
					}

					using (var tr = new JsonTextReader(new StringReader(text)))
					{
						// A root that is not a JSON object makes this cast throw. The catch below
						// logs it, and the previous value is kept.
						var value = (JObject) await JToken.ReadFromAsync(tr, new JsonLoadSettings()).ConfigureAwait(false);
						SetResults(value, results);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error(e, CultureInfo.InvariantCulture, "An unexpected error has occurred while reading the file {0}", dataFile);
			}
			finally
			{
				lockSemaphore.Release();
				if (notifyConsumers && doNotify)
				{
					ValueChanged.SafeEmit(this, Value);
				}
			}
		}

		/// <summary>
		/// This is async void because it handles an event. DoReloadAsync catches its own
		/// exceptions, so none escape to the watcher thread.
		/// </summary>
		private async void Reload(object sender, [NotNull] FileSystemEventArgs args)
		{
			Logger.Info(CultureInfo.InvariantCulture, "File {0} is changed, event type: {1}", args.FullPath, args.ChangeType);
			await DoReloadAsync(true).ConfigureAwait(false);
		}

		/// <summary>
		/// Renames and deletions go through the normal reload. It finds the file missing or wrongly
		/// owned and clears the value.
		/// </summary>
		private async void FileUnavailable(object sender, [NotNull] FileSystemEventArgs args)
		{
			Logger.Info(CultureInfo.InvariantCulture, "File {0} is changed, event type: {1}", args.FullPath, args.ChangeType);
			await DoReloadAsync(true).ConfigureAwait(false);
		}
	}
}
