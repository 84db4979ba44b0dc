/*
 * Builds a device identifier string from local machine data: a salt, a volume serial number, the
 * host name, network adapter registry subkey names, a registry machine identifier and a system
 * identifier from WMI. Each source is read on first use and cached as ASCII bytes in its own
 * field. An empty array records a read that failed or found nothing, so that source is not read
 * again. The constructor registers these sources, each with an optional version mask, and then
 * HashComponent, in a fingerprint builder and seals it. Value asks the version provider for a
 * version, and ComputeValue turns the builder's result into the prefix followed by uppercase hex.
 */
using Foundation.Common;
using Foundation.Common.Data;
using StringProtection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace DeviceIdentity
{
    internal class HardwareFingerprintProvider : IValueProvider<string>
    {
        /// <summary>
        /// Text placed in front of every fingerprint; the constructor rejects null.
        /// </summary>
        readonly string prefix;
        /// <summary>
        /// Component caches. Null means not read yet, and an empty array means the read failed or
        /// found nothing. Each Set method replaces its cache, so setting null makes the next get
        /// read the source again.
        /// </summary>
        byte[] saltBytes;
        byte[] volumeSerialBytes;
        byte[] hostNameBytes;
        byte[] networkAdapterBytes;
        byte[] machineGuidBytes;
        byte[] systemIdBytes;
        /// <summary>
        /// Supplies the version for each Value call; it is read fresh every time rather than
        /// stored.
        /// </summary>
        readonly IValueProvider<byte> versionProvider;
        /// <summary>
        /// Sealed at the end of the constructor; after that, ComputeValue only calls Compute on it.
        /// </summary>
        readonly Fingerprinting.FingerprintBuilder builder;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal String GetPrefix()
        {
            return this.prefix;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HardwareFingerprintProvider(IValueProvider<byte> versionProvider, string prefix)
        {
            this.versionProvider = Guard.VerifyArgumentNotNull(versionProvider, nameof(versionProvider));
            this.prefix = Guard.VerifyArgumentNotNull(prefix, nameof(prefix));

            this.builder = new Fingerprinting.FingerprintBuilder(6);
            // Components are added in a fixed order, with the salt first and HashComponent last.
            // Host name and network adapters carry Since masks, machine identifier and system
            // identifier carry Until masks, and the rest have none; ComputeValue chooses among
            // them with ForVersion.
            this.builder
                .Add(SaltComponent)
                .Add(VolumeSerialComponent)
                .Add(Fingerprinting.ComponentMask.Since(3), HostNameComponent)
                .Add(Fingerprinting.ComponentMask.Since(2), NetworkAdapterComponent)
                .Add(Fingerprinting.ComponentMask.Until(2), MachineGuidComponent)
                .Add(Fingerprinting.ComponentMask.Until(3), SystemIdComponent)
                .Add(HashComponent)
                .Seal();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetSalt()
        {
            // Return the cached value once set, even if it is an empty array.
            if (this.saltBytes != null)
                return this.saltBytes;
            // The salt text comes from a protected string and is encoded as ASCII, so any
            // non-ASCII character becomes a '?' byte.
            this.saltBytes = Encoding.ASCII.GetBytes(ProtectedStrings.Get(2210));
            return this.saltBytes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetSalt(byte[] value)
        {
            this.saltBytes = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetVolumeSerial()
        {
            if (this.volumeSerialBytes != null)
                return this.volumeSerialBytes;
            int serialNumber, maxComponentLength, fileSystemFlags;
            // A null root path makes GetVolumeInformation use the root of the current directory's
            // volume. The serial is written as uppercase hex, so 0x1A2B3C4D gives "1A2B3C4D" and a
            // negative int such as -1 gives "FFFFFFFF"; a failed call caches an empty array.
            if (NativeInterop.Kernel32.GetVolumeInformation(null, null, 0, out serialNumber, out maxComponentLength, out fileSystemFlags, null, 0))
                this.volumeSerialBytes = Encoding.ASCII.GetBytes(serialNumber.ToString("X", System.Globalization.CultureInfo.InvariantCulture));
            else
                this.volumeSerialBytes = new byte[0];
            return this.volumeSerialBytes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetVolumeSerial(byte[] value)
        {
            this.volumeSerialBytes = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetHostNameBytes()
        {
            if (this.hostNameBytes != null)
                return this.hostNameBytes;

            try
            {
                var localHostName = Dns.GetHostName();
                // Host names longer than 63 characters are cut, so a 70-character name keeps its
                // first 63 characters.
                this.hostNameBytes = Encoding.ASCII.GetBytes(localHostName.Substring(0, Math.Min(localHostName.Length, 63)));
            }
            catch (global::System.Net.Sockets.SocketException)
            {
                // Only SocketException is caught here; any other exception propagates and leaves
                // the cache null, so the next call tries again.
                this.hostNameBytes = new byte[0];
            }
            return this.hostNameBytes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetHostNameBytes(byte[] value)
        {
            this.hostNameBytes = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetNetworkAdapters()
        {
            if (this.networkAdapterBytes != null)
                return this.networkAdapterBytes;

            try
            {
                var adapterIds = ReadNetworkAdapterIds();
                this.networkAdapterBytes = Encoding.ASCII.GetBytes(adapterIds);
            }
            catch (Exception)
            {
                // Any exception from reading adapters caches an empty array instead of
                // propagating.
                this.networkAdapterBytes = new byte[0];
            }
            return this.networkAdapterBytes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetNetworkAdapters(byte[] value)
        {
            this.networkAdapterBytes = value;
        }

        internal byte[] MachineGuid
        {
            // Cached like the Get methods: null means unread and an empty array means the read
            // failed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (this.machineGuidBytes != null)
                    return this.machineGuidBytes;

                try
                {
                    string id = ReadMachineGuid();
                    this.machineGuidBytes = Encoding.ASCII.GetBytes(id);
                }
                catch (Exception)
                {
                    // A failed read is cached as empty, so later gets do not retry.
                    this.machineGuidBytes = new byte[0];
                }
                return this.machineGuidBytes;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.machineGuidBytes = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetSystemId()
        {
            if (this.systemIdBytes != null)
                return this.systemIdBytes;

            try
            {
                var id = QuerySystemId();
                this.systemIdBytes = Encoding.ASCII.GetBytes(id);
            }
            catch (Exception)
            {
                // Any failure, including from the WMI query, caches an empty array.
                this.systemIdBytes = new byte[0];
            }
            return this.systemIdBytes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetSystemId(byte[] value)
        {
            this.systemIdBytes = value;
        }

        public string Value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The version is fetched on every read, so a changed provider value changes the
                // result without rebuilding the builder.
                return this.ComputeValue(this.versionProvider.Value);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string ComputeValue(byte version)
        {
            // Only versions 1 to 3 are accepted. A byte cannot be negative, so the first check
            // rejects only 0.
            if (version <= 0 || version > 3)
                throw new ArgumentOutOfRangeException(nameof(version));

            byte[] hash = builder.Compute(
                Fingerprinting.ComponentMask.ForVersion(version));
            // BitConverter writes bytes as dash-separated uppercase pairs; for example, bytes 0xAB
            // and 0x01 become "AB-01" and then "AB01". A 16-byte hash gives 32 hex characters
            // after the prefix.
            var result = GetPrefix() + BitConverter.ToString(hash).Replace("-", String.Empty);
            // The result is capped at 256 characters. With a 32-character hash, only a prefix
            // longer than 224 characters would be cut.
            return result.Substring(0, Math.Min(result.Length, 256));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] HashComponent(byte[] data)
        {
            // At most 255 bytes plus the salt length are hashed. With an 8-byte salt and 300 bytes
            // of data, only the first 263 bytes go into MD5.
            int count = Math.Min(data.Length, 255 + GetSalt().Length);
            using (var md5 = new MD5CryptoServiceProvider())
                return md5.ComputeHash(data, 0, count);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool IsExcludedAddress(PhysicalAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            // A MAC address whose first two bytes are 00 and FF is excluded; an address shorter
            // than two bytes is never excluded.
            return bytes.Length >= 2 && bytes[0] == 0 && bytes[1] == 255;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string ReadNetworkAdapterIds()
        {
            // The initial capacity of 256 also serves as the stop point checked in the loop.
            var result = new StringBuilder(256);
            NetworkInterface[] interfaces;

            try
            {
                interfaces = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (NetworkInformationException)
            {
                return String.Empty;
            }

            // Ids of adapters with excluded MACs, compared ignoring case, so registry subkey names
            // match them regardless of casing.
            var excludedIds = new HashSet<String>(interfaces.Where(adapter => IsExcludedAddress(adapter.GetPhysicalAddress())).Select(adapter => adapter.Id), StringComparer.OrdinalIgnoreCase);
            try
            {
                // This uses the 32-bit registry view on every OS, unlike ReadMachineGuid, which
                // follows the OS bitness.
                using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
                {
                    using (var adaptersKey = baseKey.OpenSubKey(ProtectedStrings.Get(2280)))
                    {
                        // A missing key gives an empty result rather than an exception.
                        if (adaptersKey == null)
                            return String.Empty;
                        foreach (var name in adaptersKey.GetSubKeyNames())
                        {
                            if (!excludedIds.Contains(name))
                            {
                                // Names are joined with no separator, in the order GetSubKeyNames
                                // returns them.
                                result.Append(name);
                                // The loop stops only when the length lands exactly on the current
                                // capacity. An append that goes past it makes the builder grow,
                                // and the loop continues.
                                if (result.Length == result.Capacity)
                                    break;
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied gives an empty string, which the caller caches as an empty array.
                return String.Empty;
            }
            catch (System.Security.SecurityException)
            {
                return String.Empty;
            }
            return result.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string ReadMachineGuid()
        {
            // The registry view follows the OS bitness, so a 32-bit process on a 64-bit OS still
            // reads the 64-bit view.
            var view = Environment.Is64BitOperatingSystem ?
                Microsoft.Win32.RegistryView.Registry64 : Microsoft.Win32.RegistryView.Registry32;

            try
            {
                using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view))
                {
                    // A missing subkey yields null, which the ?? turns into an empty string. A
                    // missing value returns the String.Empty default, and the text is uppercased
                    // with invariant rules.
                    using (var subKey = baseKey.OpenSubKey(ProtectedStrings.Get(2402)))
                        return subKey?.GetValue(ProtectedStrings.Get(2468), String.Empty).ToString().ToUpperInvariant() ?? String.Empty;
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }
            return String.Empty;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string QuerySystemId()
        {
            // The query text and the property name both come from protected strings.
            var searcher = new System.Management.ManagementObjectSearcher(ProtectedStrings.Get(2494));

            foreach (var item in searcher.Get())
                return Convert.ToString(item[ProtectedStrings.Get(2546)], System.Globalization.CultureInfo.InvariantCulture).Trim();

            return String.Empty;
        }

        /// <summary>
        /// These parameterless wrappers adapt the cached getters to the form the builder takes, so
        /// every builder call goes through the caches.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] SaltComponent()
        {
            return this.GetSalt();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] VolumeSerialComponent()
        {
            return this.GetVolumeSerial();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] HostNameComponent()
        {
            return this.GetHostNameBytes();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] NetworkAdapterComponent()
        {
            return this.GetNetworkAdapters();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] MachineGuidComponent()
        {
            return this.MachineGuid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        byte[] SystemIdComponent()
        {
            return this.GetSystemId();
        }
    }
}
