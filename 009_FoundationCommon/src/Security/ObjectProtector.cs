using System.Security.Cryptography;
using System.Text;

namespace Foundation.Common.Security
{
    /// <summary>
    /// Protects data for the current user (Windows DPAPI) and derives keys and names from strings.
    /// </summary>
    public static class ObjectProtector
    {
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Foundation.Common.Security.ObjectProtector");

        internal static byte[] ProtectBytesInternal(byte[] bytes) => ProtectedData.Protect(bytes, Entropy, DataProtectionScope.CurrentUser);

        internal static byte[] ExposeBytesInternal(byte[] bytes) => ProtectedData.Unprotect(bytes, Entropy, DataProtectionScope.CurrentUser);

        /// <summary>
        /// The same source, entropy and length always give the same string: the first length hex
        /// digits of the SHA-512 of entropy and source (so at most 128).
        /// </summary>
        public static string DeriveSecureString(string source, byte[] entropy, int length)
        {
            using (var sha = SHA512.Create())
            {
                var data = entropy.Concat(Encoding.UTF8.GetBytes(source)).ToArray();
                var hex = BitConverter.ToString(sha.ComputeHash(data)).Replace("-", string.Empty);
                return hex.Substring(0, length);
            }
        }

        public static string DeriveSecureString(string source, int length) => DeriveSecureString(source, Entropy, length);

        public static DeriveBytes CreateDeriveBytes(string password, byte[] salt, int iterations) => new Rfc2898DeriveBytes(password, salt, iterations);

        /// <summary>
        /// Bytes written are kept until the stream is disposed, then written protected, as one
        /// block, to the given stream, which stays open.
        /// </summary>
        public static Stream CreateProtectingStream(Stream stream) => new ProtectingStream(stream);

        /// <summary>
        /// Reads the rest of the given stream as one protected block and exposes its content.
        /// </summary>
        public static Stream CreateExposingStream(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return new MemoryStream(ExposeBytesInternal(buffer.ToArray()), false);
            }
        }

        private sealed class ProtectingStream : MemoryStream
        {
            private readonly Stream _target;
            private bool _written;

            public ProtectingStream(Stream target)
            {
                _target = target;
            }

            public override void Flush()
            {
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !_written)
                {
                    _written = true;
                    var protectedBytes = ProtectBytesInternal(ToArray());
                    _target.Write(protectedBytes, 0, protectedBytes.Length);
                    _target.Flush();
                }

                base.Dispose(disposing);
            }
        }
    }
}
