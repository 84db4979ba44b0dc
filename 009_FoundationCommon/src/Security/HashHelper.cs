using Newtonsoft.Json;

using System.IO;

namespace Foundation.Common.Security
{
    /// <summary>
    /// Hashes values by their JSON or text form into a Hash160.
    /// </summary>
    public static class HashHelper
    {
        public static Hash160 GetHash(this object value)
        {
            using (var algorithm = new HashStream())
            {
                // The writer must be disposed before reading Hash, so the buffered text reaches
                // the hash stream first.
                using (var writer = new StreamWriter(algorithm))
                    new JsonSerializer().Serialize(writer, value);

                return algorithm.Hash;
            }

        }

        public static Hash160 GetHash(string value)
        {
            using (var algorithm = new HashStream())
            {
                using (var writer = new StreamWriter(algorithm))
                    writer.Write(value);

                return algorithm.Hash;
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
