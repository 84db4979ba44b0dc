using Newtonsoft.Json;

using System.IO;
using System.Security.Cryptography;
using System.Text;
using Foundation.Common.Extensions;

namespace Foundation.Common.Security
{
    /// <summary>
    /// Hashes values by their JSON or text form into a Hash160.
    /// </summary>
    public static class HashHelper
    {
        public static Hash160 GetHash(this object value)
        {
            using (var algorithm = new HashStream<SHA1Managed>())
            {
                // The writer must be disposed before reading Hash, so the buffered text reaches
                // the hash stream first; it leaves the stream open, whose disposal would drop the hash.
                using (var writer = new StreamWriter(algorithm, new UTF8Encoding(false), 1024, true))
                    new JsonSerializer().Serialize(writer, value);

                return new Hash160(algorithm.Hash);
            }

        }

        public static Hash160 GetHash(string value)
        {
            using (var algorithm = new HashStream<SHA1Managed>())
            {
                using (var writer = new StreamWriter(algorithm, new UTF8Encoding(false), 1024, true))
                    writer.Write(value);

                return new Hash160(algorithm.Hash);
            }

        }

        /// <summary>
        /// Values that serialize to the same JSON compare equal, whatever their runtime types.
        /// </summary>
        public static bool IsHashEquals<T>(this T valueA, T valueB)
        {
            var hashA = GetHash(valueA);
            var hashB = GetHash(valueB);

            return hashA == hashB;
        }
    }
}
