/*
 * Builds two tool directory paths once, in the constructor, by joining the application base
 * directory with names from StringTable, and returns them unchanged through its properties.
 * GetOrCreateIsolatedStorageDirectory places a named folder under the machine-wide common
 * application data folder, inside a subfolder named after the product instance's
 * PrimaryCanonicalName, and creates that folder on demand. The static constructor sets up the
 * shared NLog logger, which records creation failures.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.IO;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Foundation.Vpn.Sdk;
using global::NLog;
using global::Protection;
using global::Protection.Strings;

namespace Velbelor.Windows.Sdk.Internal
{
	internal sealed class ExtProcConfiguration : IExtProcConfiguration
	{
		private static readonly ILogger Logger;

		private readonly IProductInstance productInstance;

		private readonly string tools32Directory;

		private readonly string tools64Directory;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExtProcConfiguration(IProductInstance productInstance)
		{
			RuntimeGuard.Initialize();
			this.productInstance = productInstance;
			string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			tools32Directory = Path.Combine(baseDirectory, StringTable.Get(642));
			tools64Directory = Path.Combine(baseDirectory, StringTable.Get(652));
		}

		private IProductInstance ProductInstance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return productInstance;
			}
		}

		public string Tools32Directory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return tools32Directory;
			}
		}

		public string Tools64Directory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return tools64Directory;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetOrCreateIsolatedStorageDirectory(string name)
		{
			// For example, the name "logs" gives
			// <CommonApplicationData>\<PrimaryCanonicalName>\logs. Directory.CreateDirectory also
			// creates any missing parent folders.
			string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductInstance.PrimaryCanonicalName, name);
			if (!Directory.Exists(text))
			{
				try
				{
					Directory.CreateDirectory(text);
				}
				catch (Exception exception)
				{
					// A failure is only logged, not rethrown, so callers still get the path and
					// must cope with the folder possibly not existing.
					Logger.Error(exception, CultureInfo.InvariantCulture, StringTable.Get(662), new object[1] { text });
				}
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ExtProcConfiguration()
		{
			RuntimeGuard.Initialize();
			Logger = LogManager.GetCurrentClassLogger();
		}
	}
}
