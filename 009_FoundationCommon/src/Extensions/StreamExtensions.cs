using Foundation.Annotations;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Foundation.Common.Extensions
{
    /// <summary>
    /// The Stream Extenstions
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Created lazily on first use and then shared by every reader and writer made here; two
        /// threads racing here at worst each build one.
        /// </summary>
        private static UTF8Encoding utf8NoBom; // UTF-8 encoding without a byte order mark.
        private static Encoding UTF8NoBOM
        {
            get
            {
                if (utf8NoBom == null)
                {
                    // The second argument makes invalid byte sequences throw rather than being
                    // silently replaced, so a corrupt stream fails loudly.
                    utf8NoBom = new UTF8Encoding(false, true);
                }

                return utf8NoBom;
            }
        }

        /// <summary>
        /// Reads a 64 bit integer asynchronous.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>A task which represents this call.</returns>
        /// <exception cref="System.IO.EndOfStreamException"></exception>
        public static async Task<long> ReadInt64Async(this Stream stream)
        {
            Check.NotNull(stream, nameof(stream));

            // NOTE: We need to use a new buffer every time here due to the async usage.
            var buffer = new byte[8];
            var count = 0;
            // ReadAsync may return fewer bytes than asked for, so keep reading into the remaining
            // slots until all 8 arrive or the stream ends.
            while (count < 8)
            {
                var read = await stream.ReadAsync(buffer, count, 8 - count).ConfigureAwait(false);
                // Zero means end of stream; stopping here leaves count short, which the check
                // below turns into an exception.
                if (read == 0)
                {
                    break;
                }

                count += read;
            }

            // A partial value is never returned: 0 to 7 bytes read all throw, including an empty
            // stream.
            if (count != 8)
            {
                throw new EndOfStreamException("The stream was ended before reading a complete 64 bit integer.");
            }

            // Byte order follows the machine, so a value written on one endianness reads back
            // wrong on the other; WriteInt64Async uses the same convention.
            return BitConverter.ToInt64(buffer, 0);
        }

        /// <summary>
        /// Writes a 64 bit integer asynchronous.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static async Task WriteInt64Async(this Stream stream, long value)
        {
            Check.NotNull(stream, nameof(stream));

            // NOTE: We need to use a new buffer every time here due to the async usage.
            var buffer = BitConverter.GetBytes(value);

            // GetBytes of a long always yields exactly 8 bytes, matching the count ReadInt64Async
            // expects.
            await stream.WriteAsync(buffer, 0, 8).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads a 32 bit integer asynchronous.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>A task which represents this call.</returns>
        /// <exception cref="System.IO.EndOfStreamException"></exception>
        public static async Task<int> ReadInt32Async(this Stream stream)
        {
            Check.NotNull(stream, nameof(stream));

            // NOTE: We need to use a new buffer every time here due to the async usage.
            var buffer = new byte[4];
            var count = 0;
            // Same partial-read loop as the 64 bit version, with 4 bytes.
            while (count < 4)
            {
                var read = await stream.ReadAsync(buffer, count, 4 - count).ConfigureAwait(false);
                if (read == 0)
                {
                    break;
                }

                count += read;
            }

            if (count != 4)
            {
                throw new EndOfStreamException("The stream was ended before reading a complete 32 bit integer.");
            }

            // Machine byte order, paired with WriteInt32Async.
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>
        /// Writes a 32 bit integer asynchronous.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static async Task WriteInt32Async(this Stream stream, int value)
        {
            Check.NotNull(stream, nameof(stream));

            // NOTE: We need to use a new buffer every time here due to the async usage.
            var buffer = BitConverter.GetBytes(value);

            await stream.WriteAsync(buffer, 0, 4).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a stream writer using right options.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="leaveOpen">Determines whether or not to leave the stream open.</param>
        /// <returns>A stream writer instance using the desired options.</returns>
        public static StreamWriter CreateStreamWriter(Stream stream, bool leaveOpen)
        {
            Check.NotNull(stream, nameof(stream));
            // No byte order mark is written, so output starts directly with the text; buffer is
            // 1024 characters.
            return new StreamWriter(stream, UTF8NoBOM, 1024, leaveOpen);
        }

        /// <summary>
        /// Creates a string reader using the right options.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="leaveOpen">Determines whether or not to leave the stream open.</param>
        /// <returns>A stream reader instance using the desired options.</returns>
        public static StreamReader CreateStreamReader(Stream stream, bool leaveOpen)
        {
            Check.NotNull(stream, nameof(stream));
            // Byte order detection is on, so a stream that does start with a mark is still read
            // correctly despite the no-mark encoding.
            return new StreamReader(stream, UTF8NoBOM, true, 1024, leaveOpen);
        }
    }
}
