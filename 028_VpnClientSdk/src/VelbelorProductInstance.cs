/*
 * Describes this product to the SDK. Display name, version and release come from the entry
 * assembly's metadata, and the naming and package values are fixed strings. The device hash comes
 * from an instance id provider. Values taken from the assembly and the process are read once in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Foundation.Common.Data;
using Foundation.Common.Security.Instance;
using Foundation.Extensions;
using Foundation.Vpn.Sdk;

namespace Velbelor.Windows.Sdk
{
    public sealed class VelbelorProductInstance : IProductInstance
    {
        public VelbelorProductInstance()
        {
            // Assembly.GetEntryAssembly returns null when there is no managed entry point, and the
            // product name, version and release reads below all go through it.
            System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();

            DisplayName = entryAssembly.GetProductName();
            Version = entryAssembly.GetProductVersionShort();
            Release = entryAssembly.GetProductRelease();
            // The primary name comes first, followed by one alternative.
            AlternativeCanonicalNames = Array.AsReadOnly(new[] {PrimaryCanonicalName, @"bn"});
            // The device hash source is keyed by the primary name, e.g. "Software\Velbelor".
            // Renaming PrimaryCanonicalName points it at a different key.
            DeviceHash = InstanceIdFactory.CreateValueProvider(@"W", string.Format(CultureInfo.InvariantCulture, @"Software\{0}", PrimaryCanonicalName), true);
            // MainModule is null-checked, so FullImageName can be null.
            FullImageName = Process.GetCurrentProcess().MainModule?.FileName;
            Channel = ValueProvider.Create(string.Empty);
            ServiceDiscoveryChannel = ValueProvider.Create(string.Empty);
        }

        public string FullImageName { get; }
        public string DisplayName { get; }
        public string PrimaryCanonicalName => @"Velbelor";
        public ICollection<string> AlternativeCanonicalNames { get; }
        public string Brand => @"Velbelor";
        public Version Version { get; }
        public int Release { get; }
        public string PackageId => @"com.velbelor.windows";
        public IValueProvider<string> Channel { get; }
        public IValueProvider<string> ServiceDiscoveryChannel { get; }
        public IValueProvider<string> Tag { get; }
        public IValueProvider<string> DeviceHash { get; }
    }
}
