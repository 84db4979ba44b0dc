using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Foundation.Common.Networking.DomainName.Internal
{
    internal sealed partial class DnsPacketParser
    {
        /// <summary>
        /// DNS record types (RFC 1035, RFC 3596) that the parser knows the layout of.
        /// </summary>
        private enum KnownAnswerType : ushort
        {
            Ipv4Address = 1,
            AuthorativeNameServer = 2,
            Ptr = 12,
            Txt = 16,
            Ipv6Address = 28
        }

        private readonly ref partial struct Utf8Reader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader ReadByte(out byte value)
            {
                value = m_Data[m_StartIdx];
                return new Utf8Reader(m_Data, m_StartIdx + 1);
            }

            /// <summary>
            /// Reads a 16-bit value in network (big-endian) byte order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader ReadUshort(out ushort value)
            {
                value = (ushort)((m_Data[m_StartIdx] << 8) | m_Data[m_StartIdx + 1]);
                return new Utf8Reader(m_Data, m_StartIdx + 2);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader ReadBytes(int count, out byte[] value)
            {
                value = m_Data.Slice(m_StartIdx, count).ToArray();
                return new Utf8Reader(m_Data, m_StartIdx + count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader ReadUtf8String(int length, out string value)
            {
                value = Encoding.UTF8.GetString(m_Data.Slice(m_StartIdx, length).ToArray());
                return new Utf8Reader(m_Data, m_StartIdx + length);
            }
        }
    }
}
