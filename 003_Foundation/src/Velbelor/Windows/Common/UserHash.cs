/*
 * Exposes one user hash string, built in the static constructor as a chain: the registry byte
 * provider, wrapped with PlatformPrefix by CryptoDecorator, then by HexValueProvider, then by
 * CachedValueProvider. CachedValueProvider keeps the first non-null string the chain yields, so
 * later reads of Value reuse that string.
 */
using Velbelor.Windows.Common.Cryptography;
using Velbelor.Windows.Common.Helper;
using Foundation.Common.Data;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Velbelor.Windows.Common
{
    public static class UserHash
    {
#pragma warning disable SX1409 // UseAutoProperty must be respected
        private static readonly IValueProvider<string> _userHash;
#pragma warning restore


        public static string Value { [MethodImpl(MethodImplOptions.NoInlining)]get { return _userHash.Value; } }



        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static UserHash()
        {
            _userHash = new CachedValueProvider(new HexValueProvider(new CryptoDecorator(new CryptoRegistryValueProvider(), PlatformPrefix.Value)));
        }
    }
}
