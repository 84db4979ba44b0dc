/*
 * Saves the application settings to a binary file in the application data folder, and keeps the
 * service port, the management port and the startup entry in the local machine registry.
 * LoadSettings falls back to defaults when the file is missing, locked or unreadable, and in some
 * of these cases it rewrites the file. SaveSettings overwrites the file, and both methods
 * serialize access through one lock per instance. Reading goes through a nested binder that
 * resolves only an allowed set of types, and a rejected type makes LoadSettings replace the file
 * with defaults. The port readers return 0 on any failure, while the writers and
 * AddToSystemStartup let exceptions reach the caller.
 */
namespace Velbelor.Windows.Logic.Settings
{
	using Strings = MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE;
	using ProtectionRuntime = GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;

	using Velbelor.Windows.Logic.User;

	using Foundation.Logger;

	using Microsoft.Win32;

	/// <summary>
	/// The settings service.
	/// </summary>
	public sealed class SettingsService : ISettingsService
	{
		#region Constants and Fields

		/// <summary>
		/// The save settings lock.
		/// </summary>
		private readonly object settingsLock;

		/// <summary>
		/// The logger.
		/// </summary>
		private static readonly ILogger Logger;

		/// <summary>
		/// The settings file.
		/// </summary>
		private readonly string settingsFile;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets default settings.
		/// </summary>
		public Settings DefaultSettings
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// A new object is built on every read, with AppInstallationDate set to the current
				// UTC time. Two reads can therefore differ in that field, and changing one copy
				// never affects another.
				return new Settings
				{
					AppInstallationDate = DateTime.UtcNow, 
					DeviceId = string.Empty, 
					DeviceLinkingTimeOut = 0, 
					EntrancePageShown = false, 
					InternalMode = false, 
					LastPingDate = DateTime.MinValue, 
					LatestRemoteVersion = Utility.AppVersionInt, 
					NumberOfSuccessfulConnections = 0, 
					OnDemand = false, 
					ServerAddress = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29190), 
					UpdateUrl = string.Empty, 
					UserCountry = string.Empty, 
					UserEmailAddress = string.Empty, 
					UserId = string.Empty, 
					LinkingStatus = DeviceLinkingStatus.NotLinked, 
					MaxNumberOfDeviceCanBeLinked = 0, 
					NumberOfDevicesLinked = 0, 
					ServiceConnectionPort = 0, 
					RunOnStartUp = false, 
					FirstTime = true, 
					ConnectedCount = 0, 
					IsPremium = false
				};
			}
		}

		#endregion

		#region Constructors and Destructors

		/// <summary>
		///     Initializes static members of the <see cref="SettingsService" /> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static SettingsService()
		{
			ProtectionRuntime.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			Logger = LogManager.GetLogger(typeof(SettingsService));
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="SettingsService" /> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SettingsService()
		{
			ProtectionRuntime.MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG();
			this.settingsLock = new object();
			this.settingsFile = Path.Combine(Utility.AppDataFolder, Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29252));
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// The load settings.
		/// </summary>
		/// <returns>
		/// The <see cref="Settings"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Settings LoadSettings()
		{
			// Defaults are written first only for non-admin runs. When running as admin with no
			// file, File.Open below throws FileNotFoundException, which is an IOException, and
			// defaults are returned without creating the file.
			if (!File.Exists(this.settingsFile) && !Utility.IsAdmin)
			{
				this.SaveSettings(this.DefaultSettings);
			}

			try
			{
				Settings result = null;

				// Shares the lock with SaveSettings, so within one instance a load never overlaps
				// a save that is truncating the file.
				lock (this.settingsLock)
				{
					using (Stream stream = File.Open(this.settingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						var binaryFormatter = new BinaryFormatter();
						// Deserialization goes through SettingsSerializationBinder, which throws
						// SerializationException for any type outside its allowed set, and that
						// exception lands in the general catch below.
						binaryFormatter.Binder = new SettingsSerializationBinder();
						result = (Settings)binaryFormatter.Deserialize(stream);
					}
				}

				return result;
			}
			catch (IOException)
			{
				// Covers a missing or locked file: defaults are returned and the file on disk is
				// left untouched.
				return this.DefaultSettings;
			}
			catch
			{
				// Any other failure, such as a rejected type or damaged data, overwrites the file
				// with defaults. The returned object is a second default instance, so its
				// AppInstallationDate may differ slightly from the saved one.
				this.SaveSettings(this.DefaultSettings);
				return this.DefaultSettings;
			}
		}

		/// <summary>
		/// Read service port.
		/// </summary>
		/// <returns>
		/// The <see cref="int"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int ReadServicePort()
		{
			string decryptedKeyName = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29330) + Utility.AppName;

			try
			{
				// With no key, OpenSubKey yields null and the call throws, which is caught below.
				// With no value, GetValue yields null and Convert.ToInt32 turns it into 0. A
				// non-numeric value throws FormatException, which also gives 0.
				return Convert.ToInt32(Registry.LocalMachine.OpenSubKey(decryptedKeyName, false).GetValue(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29352)));
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Saves the settings.
		/// </summary>
		/// <param name="settings">
		/// The settings.
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SaveSettings(Settings settings)
		{
			lock (this.settingsLock)
			{
				try
				{
					using (Stream stream = File.Open(this.settingsFile, FileMode.Create, FileAccess.Write, FileShare.Read))
					{
						var bf = new BinaryFormatter();
						// Writing uses no binder. Only IOException is caught here, so other
						// exceptions, such as a SerializationException for a non-serializable
						// member, reach the caller.
						bf.Serialize(stream, settings);
					}
				}
				catch (IOException e)
				{
					Logger.Error(e, Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29280));
				}
			}
		}

		/// <summary>
		/// Add the program to the startup list.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AddToSystemStartup()
		{
			// Stores the executable path under a value named Utility.AppName. Nothing is caught,
			// so a missing key or lack of write access throws to the caller.
			Registry.LocalMachine.OpenSubKey(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29378), true).SetValue(Utility.AppName, Utility.ExecutablePath);
		}

		/// <summary>
		/// Remove the program from the startup list.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RemoveFromSystemStartup()
		{
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29378), true);

			// Only the delete is guarded, so an absent value is ignored, while opening the key
			// above happens outside the try.
			try
			{
				// ReSharper disable once PossibleNullReferenceException
				rk.DeleteValue(Utility.AppName);
			}
			catch
			{
			}
		}

		/// <summary>
		///     Write service port.
		/// </summary>
		/// <param name="port">
		///     The port.
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteServicePort(int port)
		{
			string decryptedKeyName = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29330) + Utility.AppName;
			// CreateSubKey opens the key if it already exists, so the OpenSubKey that follows
			// always finds it. The port is stored as an integer, which ReadServicePort converts
			// back.
			Registry.LocalMachine.CreateSubKey(decryptedKeyName);
			Registry.LocalMachine.OpenSubKey(decryptedKeyName, true).SetValue(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29352), port);
		}

		/// <summary>
		///     Deletes Setting file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeleteSettingFile()
		{
			Utility.DeleteFile(this.settingsFile);
		}

		/// <summary>
		/// The read management port.
		/// </summary>
		/// <returns>
		/// The <see cref="int"/>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int ReadManagementPort()
		{
			string decryptedKeyName = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29330) + Utility.AppName;

			try
			{
				// Uses the same key as the service port but a different value name, and the same
				// null and conversion rules make every failure return 0.
				return Convert.ToInt32(Registry.LocalMachine.OpenSubKey(decryptedKeyName, false).GetValue(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29472)));
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// The write management port.
		/// </summary>
		/// <param name="port">
		/// The port.
		/// </param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteManagementPort(int port)
		{
			string decryptedKeyName = Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29330) + Utility.AppName;
			Registry.LocalMachine.CreateSubKey(decryptedKeyName);
			Registry.LocalMachine.OpenSubKey(decryptedKeyName, true).SetValue(Strings.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(29472), port);
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Restricts the types that may be read from the settings file.
		/// </summary>
		private sealed class SettingsSerializationBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves a serialized type, rejecting types outside the allowed set.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);

				// Type.GetType was told not to throw, so an unresolvable name arrives here as null
				// and is rejected the same way as a disallowed type.
				if (type == null || !IsAllowedType(type))
				{
					throw new SerializationException("Type not allowed in settings file: " + typeName);
				}

				return type;
			}

			/// <summary>
			/// Checks whether a type may appear in the settings file.
			/// </summary>
			private static bool IsAllowedType(Type type)
			{
				if (type.IsArray)
				{
					// Arrays are judged by their element type, recursively, so int[][] is allowed
					// because int is.
					return IsAllowedType(type.GetElementType());
				}

				if (type.IsGenericType)
				{
					Type definition = type.GetGenericTypeDefinition();
					// Only List<>, Nullable<> and generic definitions from the Settings assembly
					// pass. For example, Dictionary<string, int> is rejected even though both of
					// its arguments would be allowed.
					if (definition != typeof(List<>) && definition != typeof(Nullable<>) && definition.Assembly != typeof(Settings).Assembly)
					{
						return false;
					}

					// Every type argument must itself pass. List<string> is allowed, but
					// List<object> is not, because object is neither in the Settings assembly nor
					// in the list below.
					return Array.TrueForAll(type.GetGenericArguments(), IsAllowedType);
				}

				// A non-generic type passes when it comes from the Settings assembly, is a
				// primitive, is an enum from any assembly, or is string or one of the listed
				// framework value types.
				return type.Assembly == typeof(Settings).Assembly
					|| type.IsPrimitive
					|| type.IsEnum
					|| type == typeof(string)
					|| type == typeof(DateTime)
					|| type == typeof(TimeSpan)
					|| type == typeof(Guid)
					|| type == typeof(decimal);
			}
		}

		#endregion
	}
}
