using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc
{
    /// <summary>
    /// Compares data contracts by what they serialize to, so two copies of the same data are
    /// equal whatever their references.
    /// </summary>
    internal sealed class DataContractComparer<T> : IEqualityComparer<T>
        where T : class
    {
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(T));

        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            return x != null && y != null && Serialize(x).SequenceEqual(Serialize(y));
        }

        public int GetHashCode(T obj)
        {
            int hash = 17;
            foreach (byte b in Serialize(obj))
            {
                hash = (hash * 31) + b;
            }

            return hash;
        }

        private static byte[] Serialize(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.WriteObject(stream, value);

                return stream.ToArray();
            }
        }
    }
}
