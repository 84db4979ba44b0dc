/*
 * Describes the running product. The constructor reads the display name, the short version and the
 * release number from the entry assembly's metadata, and it takes the executable path from the
 * current process. It also builds a device hash provider. Fixed identity strings come from
 * StringTable on every read. AlternativeCanonicalNames is a read-only pair of the primary name and
 * one other name. Channel and ServiceDiscoveryChannel both provide empty strings.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.IO;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Foundation.Common.Data;
using global::Foundation.Common.Security.Instance;
using global::Foundation.Extensions;
using global::Foundation.Vpn.Sdk;
using global::Protection;
using global::Protection.Strings;

namespace Velbelor.Windows.Sdk
{
	public sealed class VelbelorProductInstance : IProductInstance
	{
		private readonly string fullImageName;

		private readonly string displayName;

		private readonly ICollection<string> alternativeCanonicalNames;

		private readonly Version version;

		private readonly int release;

		private readonly IValueProvider<string> channel;

		private readonly IValueProvider<string> serviceDiscoveryChannel;

		private readonly IValueProvider<string> tag;

		private readonly IValueProvider<string> deviceHash;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public VelbelorProductInstance()
		{
			RuntimeGuard.Initialize();
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			displayName = entryAssembly.GetProductName();
			version = entryAssembly.GetProductVersionShort();
			release = entryAssembly.GetProductRelease();
			// PrimaryCanonicalName is a computed property, not a field, so it is valid here before
			// the other fields are set. Array.AsReadOnly makes the two-item collection reject Add
			// and Remove.
			alternativeCanonicalNames = Array.AsReadOnly(new string[2]
			{
				PrimaryCanonicalName,
				StringTable.Get(532)
			});
			// The provider is built from one table string and a second string that is formatted
			// with the primary canonical name under the invariant culture, so the result does not
			// vary with the user's locale.
			deviceHash = InstanceIdFactory.CreateValueProvider(StringTable.Get(540), string.Format(CultureInfo.InvariantCulture, StringTable.Get(546), new object[1] { PrimaryCanonicalName }), true);
			// MainModule may be null. The null-conditional operator then leaves FullImageName null
			// instead of throwing.
			fullImageName = Process.GetCurrentProcess().MainModule?.FileName;
			channel = ValueProvider.Create(string.Empty);
			serviceDiscoveryChannel = ValueProvider.Create(string.Empty);
		}

		public string FullImageName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fullImageName;
			}
		}

		public string DisplayName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return displayName;
			}
		}

		public string PrimaryCanonicalName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return StringTable.Get(574);
			}
		}

		public ICollection<string> AlternativeCanonicalNames
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return alternativeCanonicalNames;
			}
		}

		public string Brand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Reads the same table entry as PrimaryCanonicalName, so the two values always
				// match.
				return StringTable.Get(574);
			}
		}

		public Version Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return version;
			}
		}

		public int Release
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return release;
			}
		}

		public string PackageId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return StringTable.Get(596);
			}
		}

		public IValueProvider<string> Channel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return channel;
			}
		}

		public IValueProvider<string> ServiceDiscoveryChannel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return serviceDiscoveryChannel;
			}
		}

		public IValueProvider<string> Tag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return tag;
			}
		}

		public IValueProvider<string> DeviceHash
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return deviceHash;
			}
		}
	}
}
