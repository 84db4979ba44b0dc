/*
 * Parses a DNS response packet into the queried names and the IPv4 or IPv6 addresses in its
 * answers. ParseResponse walks the packet with an immutable reader struct: each read returns a new
 * reader at the advanced offset, so every call's result must be reassigned to move forward. Names
 * are decoded by following compression pointers into the same buffer. Checks on the header and the
 * record types decide between a filled response and DnsResponse.Empty. Any exception raised while
 * parsing, including reads past the end, reaches the caller as an InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
namespace Foundation.Common.Networking.DomainName.Internal
{
    internal sealed partial class DnsPacketParser : IDnsPacketParser
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DnsResponse ParseResponse(ReadOnlySpan<byte> data)
        {
            try
            {
                // The reader starts at offset 0 because compression pointers are offsets from the
                // start of the packet.
                var parser = new Utf8Reader(data, 0);

                parser = parser.SkipBytes(ByteCountTransactionId);
                parser = parser.ReadUshort(out ushort flags);
                parser = parser.ReadUshort(out ushort questionCount);
                parser = parser.ReadUshort(out ushort answerCount);

                // Skips the authority and additional counts, which leaves the reader at offset 12,
                // where the question section begins.
                parser = parser.SkipBytes(ByteCountAuthorityCount + ByteCountAddGrCount);

                // The flags are checked only after the whole header has been read, so the reader
                // is already past the counts.
                if (!HasSuccessFlag(flags))
                {
                    return DnsResponse.Empty;
                }

                // A response with no questions or no answers yields Empty rather than an empty
                // list pair.
                if (questionCount == 0 || answerCount == 0)
                {
                    return DnsResponse.Empty;
                }

                var domainNames = new List<string>(questionCount);
                for (int idx = 0; idx < questionCount; idx++)
                {
                    // Type and class are read for every question, even those that are dropped, so
                    // the reader stays aligned with the next record.
                    parser = parser.ReadNameAndSkipQuestion(out string name);

                    parser = parser.ReadUshort(out ushort questionType);
                    parser = parser.ReadUshort(out ushort questionClass);

                    // Only names queried for an IPv4 or IPv6 address type in class 1 are reported;
                    // other questions are consumed and discarded.
                    if (IsReturnCodeValid(questionType) && IsClassValid(questionClass))
                    {
                        domainNames.Add(name);
                    }
                }

                var answers = new List<DnsAnswer>(answerCount);
                for (int idx = 0; idx < answerCount; idx++)
                {
                    // Answer names are often two-byte compression pointers back into the question
                    // section, and the reader resolves these.
                    parser = parser.ReadNameAndSkipQuestion(out string name);

                    parser = parser.ReadUshort(out ushort answerType);
                    parser = parser.ReadUshort(out ushort answerClass);

                    // Skipping answer TTL since it's not interesting for our use case now
                    parser = parser.SkipBytes(ByteCountTtl); // 4 bytes

                    // The record's data length lets the unknown tail of a known record be skipped.
                    parser = parser.ReadUshort(out ushort recordLength);

                    byte[] recordBytes = null;
                    // For address records, exactly the address bytes are taken and the rest of the
                    // declared length is skipped. For example, a length of 4 for an IPv4 answer
                    // leaves a skip of 0.
                    switch ((KnownAnswerType)answerType)
                    {
                        case KnownAnswerType.Ipv4Address:
                            parser = parser.ReadBytes(4, out recordBytes);
                            parser = parser.SkipBytes(recordLength - 4);
                            break;

                        case KnownAnswerType.Ipv6Address:
                            parser = parser.ReadBytes(16, out recordBytes);
                            parser = parser.SkipBytes(recordLength - 16);
                            break;

                        case KnownAnswerType.Ptr:
                        case KnownAnswerType.Txt:
                        case KnownAnswerType.AuthorativeNameServer:
                            parser = parser.SkipBytes(recordLength);
                            break;

                        // Any answer type not listed here discards the whole response, including
                        // answers that were already collected.
                        default:
                            return DnsResponse.Empty;
                    }

                    // Only address records set recordBytes, so skipped types add nothing. A 4-byte
                    // array gives an IPv4 address and a 16-byte array gives an IPv6 address.
                    if (recordBytes != null)
                    {
                        var ip = new IPAddress(recordBytes);
                        answers.Add(new DnsAnswer(name, ip));
                    }
                }

                return new DnsResponse(domainNames, answers);
            }
            catch (Exception exc)
            {
                // Wraps reader range errors and invalid compression pointers alike, so callers can
                // catch one exception type.
                throw new InvalidDataException("Cannot parse the DNS packet", exc);
            }
        }

        /// <summary>
        /// Widths of the DNS header fields that are skipped rather than read. The TTL width applies
        /// to each answer record.
        /// </summary>
        private const int ByteCountTransactionId = 2;

        private const int ByteCountAuthorityCount = 2;

        private const int ByteCountAddGrCount = 2;

        private const int ByteCountTtl = 4;

        /// <summary>
        /// True only when the top five flag bits are 10000, meaning the response bit is set and the
        /// opcode is zero. The lower 11 bits are ignored, so 0x8180 &gt;&gt; 11 gives 0x10 and
        /// passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasSuccessFlag(ushort flags)
        {
            return ((flags >> 11) ^ 0x10) == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsReturnCodeValid(ushort code)
        {
            return code == (ushort)KnownAnswerType.Ipv4Address || code == (ushort)KnownAnswerType.Ipv6Address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsClassValid(ushort clazz)
        {
            // Class 1 is the DNS Internet class.
            return clazz == 0x01;
        }

        private readonly ref partial struct Utf8Reader
        {
            /// <summary>
            /// Always holds the whole packet, because pointer offsets are absolute.
            /// </summary>
            private readonly ReadOnlySpan<byte> m_Data;

            private readonly int m_StartIdx;

            /// <summary>
            /// An index equal to the data length is allowed and marks a reader at the end. Anything
            /// beyond that, or below zero, throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader(ReadOnlySpan<byte> data, int startIdx)
            {
                if (startIdx < 0 || startIdx > data.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(startIdx), startIdx, "Out of range");
                }

                m_Data = data;
                m_StartIdx = startIdx;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader SkipBytes(int cnt)
            {
                // Moving past the end of the data throws through the constructor, which
                // ParseResponse turns into InvalidDataException.
                return new Utf8Reader(m_Data, m_StartIdx + cnt);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Utf8Reader ReadNameAndSkipQuestion(out string name)
            {
                var namesParsed = new List<string>();

                Utf8Reader curr = this;
                Utf8Reader next = this;
                bool jumped = false;
                // Each pointer must be strictly smaller than the previous limit, which starts at
                // the name's own offset. The targets therefore decrease, and pointer loops cannot
                // repeat forever.
                int pointerLimit = m_StartIdx;
                while (true)
                {
                    curr = curr.ReadByte(out byte firstByte);

                    // Termination of name
                    if (firstByte == 0)
                    {
                        if (!jumped)
                        {
                            next = curr;
                        }

                        break;
                    }

                    // DNS name compression, the remaining 14 bits hold the offset of the name in the packet.
                    // Each pointer has to refer to an earlier position than the previous one.
                    if ((firstByte & 0b1100_0000) == 0b1100_0000)
                    {
                        const byte Mask = 0b0011_1111;
                        int maskedUpper = firstByte & Mask;

                        curr = curr.ReadByte(out byte secondByte);

                        // Combines the low six bits of the first byte with the second byte. C0 0C
                        // gives (0 << 8) | 12 = 12, and the maximum is 0x3FFF = 16383.
                        int relativePos = (maskedUpper << 8) | secondByte;
                        if (relativePos >= pointerLimit)
                        {
                            throw new InvalidDataException("Invalid DNS name compression pointer");
                        }

                        if (!jumped)
                        {
                            next = curr;
                            jumped = true;
                        }

                        pointerLimit = relativePos;
                        curr = new Utf8Reader(m_Data, relativePos);
                        continue;
                    }

                    // Plain label
                    curr = curr.ReadUtf8String(firstByte, out string cname);
                    namesParsed.Add(cname);
                }

                // Empty label strings are dropped before the labels are joined with dots.
                name = string.Join(".", namesParsed.Where(x => x.Length > 0));
                return next;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private Utf8Reader ReadNameAndSkipQuestion(out string name, out bool stop)
            {
                Utf8Reader parser;

                parser = ReadByte(out byte firstByte);

                // Termination of name
                if (firstByte == 0)
                {
                    name = string.Empty;
                    stop = true;

                    return parser;
                }

                // DNS name compression, the remaining 14 bits hold the offset of the name in the packet
                if ((firstByte & 0b1100_0000) == 0b1100_0000)
                {
                    const byte Mask = 0b0011_1111;
                    int maskedUpper = firstByte & Mask;

                    parser = parser.ReadByte(out byte secondByte);

                    int relativePos = (maskedUpper << 8) | secondByte;
                    if (relativePos >= m_StartIdx)
                    {
                        throw new InvalidDataException("Invalid DNS name compression pointer");
                    }

                    var subParser = new Utf8Reader(m_Data, relativePos);

                    subParser.ReadNameAndSkipQuestion(out name);

                    stop = true;

                    return parser;
                }

                // Plain label
                stop = false;

                return parser.ReadUtf8String(firstByte, out name);
            }
        }
    }
}
