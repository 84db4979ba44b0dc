/*
 * Wraps a 20-byte hash with value semantics. Two instances are equal when they hold the same array
 * or arrays with equal contents, so a default instance, whose array is null, equals only another
 * default instance. The type also prints the hash as lowercase hex and turns its first 16 bytes
 * into a version-4-style Guid.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Foundation.Annotations;
using JetBrains.Annotations;

namespace Foundation.Common.Security
{
    public readonly struct Hash160 : IEquatable<Hash160>
    {
        #region Private Fields

        private readonly byte[] _bytes;

        #endregion Private Fields

        #region Public Constructors

        public Hash160([NotNull] byte[] bytes)
        {
            Check.NotNull(bytes, nameof(bytes));
            Check.Condition(() => bytes.Length == 20, nameof(bytes), "The hash must be 20 bytes long.");

            // The array is kept by reference, so later changes to it show through equality,
            // hashing and ToString.
            _bytes = bytes;
        }

        #endregion Public Constructors

        #region Public Methods

        public static bool operator ==(Hash160 left, Hash160 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Hash160 left, Hash160 right)
        {
            return !left.Equals(right);
        }

        public static bool Equals(Hash160 left, Hash160 right)
        {
            // Equals with two byte arrays resolves to object.Equals. That call covers the
            // same-reference case and the both-null case before the element-by-element comparison.
            return Equals(left._bytes, right._bytes) || (left._bytes != null && right._bytes != null && System.Linq.Enumerable.SequenceEqual(left._bytes, right._bytes));
        }

        public bool Equals(Hash160 other)
        {
            return Equals(_bytes, other._bytes) || (_bytes != null && other._bytes != null && System.Linq.Enumerable.SequenceEqual(_bytes, other._bytes));
        }

        public override bool Equals(object obj)
        {
            if (obj is Hash160)
            {
                var value = (Hash160)obj;
                return Equals(value);
            }
            return false;
        }

        public override int GetHashCode()
        {
            if (_bytes == null)
            {
                return 0;
            }
            // Uses the first four bytes, read in machine byte order. A default instance hashes to
            // 0.
            return BitConverter.ToInt32(_bytes, 0);
        }

        public override string ToString()
        {
            // A 20-byte hash gives 40 characters. A default instance throws NullReferenceException
            // here.
            var builder = new StringBuilder(_bytes.Length * 2);
            foreach (var value in _bytes)
            {
                builder.Append(value.ToString("x2", CultureInfo.InvariantCulture));
            }
            return builder.ToString();
        }

        public Guid ToGuid()
        {
            var v = new byte[16];
            System.Array.Copy(_bytes, 0, v, 0, 16);
            // Sets the high nibble of byte 6 to 4 and the top two bits of byte 8 to binary 10. For
            // example, 0xAB becomes 0x4B and 0xFF becomes 0xBF.
            v[6] = (byte)(0x40 | (v[6] & 0xf));
            v[8] = (byte)(0x80 | (v[8] & 0x3f));

            // Guid(byte[]) reads its first three fields little-endian. Reversing bytes 0-3, 4-5
            // and 6-7 beforehand keeps the Guid's text in the same byte order as the hash.
            Hash160.SwapEndianess(v);

            return new Guid(v);
        }

        internal static void SwapEndianess(byte[] guid)
        {
            Hash160.Swap(guid, 0, 3);
            Hash160.Swap(guid, 1, 2);
            Hash160.Swap(guid, 4, 5);
            Hash160.Swap(guid, 6, 7);
        }

        internal static void Swap(byte[] guid, int left, int right)
        {
            var value = guid[left];
            guid[left] = guid[right];
            guid[right] = value;
        }

        #endregion Public Methods
    }
}
