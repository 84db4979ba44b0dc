/*
 * Copies the UTF-16 characters of a SecureString into a managed byte array during construction,
 * through an unmanaged BSTR that is zeroed and freed at once. Serialize returns that same array
 * rather than a copy. Dispose zeroes it and disposes the wrapped SecureString, which also clears
 * any array a caller got from Serialize.
 */
namespace Foundation.Common.Serialization
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using Foundation.Annotations;

    public sealed class SecureStringSerializer : IDisposable
    {
        private readonly byte[] _secureBytes;
        private readonly SecureString _value;

        public SecureStringSerializer(SecureString value)
        {
            Check.NotNull(value, nameof(value));

            _value = value;
            // Each char takes two bytes, so a 5-character value gives 10 bytes; only the
            // characters are copied from the BSTR.
            _secureBytes = new byte[value.Length * sizeof(char)];
            GCHandle? handle = null;
            IntPtr bstr = IntPtr.Zero;
            try
            {
                bstr = Marshal.SecureStringToBSTR(value);
                handle = GCHandle.Alloc(_secureBytes, GCHandleType.Pinned);
                Marshal.Copy(bstr, _secureBytes, 0, _secureBytes.Length);
            }
            finally
            {
                // bstr is still zero if the conversion threw, so only a BSTR that was allocated
                // gets zeroed and freed.
                if (bstr != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(bstr);
                }

                handle?.Free();
            }
        }

        public byte[] Serialize()
        {
            return _secureBytes;
        }

        public void Dispose()
        {
            Array.Clear(_secureBytes, 0, _secureBytes.Length);
            _value.Dispose();
        }
    }
}
