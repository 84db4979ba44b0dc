/*
 * Helpers used to build the user hash: a memoizing wrapper, and a provider that reads a byte from
 * the 32-bit registry view. CachedValueProvider asks its inner provider for a value until it gets
 * a non-null string and then keeps returning that string. CryptoRegistryValueProvider reads the
 * registry again on every Value access and keeps its result within 1 to 3.
 */
using Foundation.Common.Data;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Velbelor.Windows.Common.Helper
{
    internal class CachedValueProvider : IValueProvider<string>
    {
        private readonly IValueProvider<string> _inner;
        /// <summary>
        /// Null means the value has not been fetched yet, so a null result from the inner provider
        /// is requested again on the next read.
        /// </summary>
        private string _value;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public CachedValueProvider(IValueProvider<string> inner)
        {
            _inner = inner;
        }

        public string Value
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _value ?? (_value = _inner.Value); }
        }
    }

    internal class CryptoRegistryValueProvider : IValueProvider<byte>
    {
        public byte Value
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                // Kept when the registry read throws; a missing OSVersion value yields the
                // GetValue default instead.
                byte value = 0x02;
                try
                {
                    // Registry32 reads the 32-bit view, so on 64-bit Windows this sees the
                    // WOW6432Node copy of SOFTWARE.
                    using (var hklmRootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    using (var openSoftware = hklmRootKey.OpenSubKey(@"SOFTWARE"))
                    {
                        if (openSoftware != null)
                        {
                            // Convert.ToByte throws on text that is not numeric or on a value
                            // outside the byte range; the catch then leaves the earlier default in
                            // place.
                            value = Convert.ToByte(openSoftware.GetValue(@"OSVersion", (byte)0x01), CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch
                { }
                // Clamps the result; for example, a stored 0 becomes 1 and a stored 7 becomes 3.
                if (value < 0x01) value = 0x01; else if (value > 0x03) value = 0x03;
                return value;
            }
        }
    }
}
