#nullable enable
using System.IO;
using Microsoft.IO;

namespace Foundation.Common.IO
{
    /// <summary>
    /// Static entry point so callers get pooled streams without holding a manager; streams should
    /// be disposed to return buffers to the pool.
    /// </summary>
    public static class MemoryStreamManager {
        interface IStreamManager
        {
            MemoryStream GetStream();
            
            MemoryStream GetStream(byte[] bytes);

            MemoryStream GetStream(byte[] bytes, int offset, int count);

            MemoryStream GetStream(int requiredSize);
        }

        private sealed class WinFormsAppDataMemoryStreamManager : IStreamManager
        {
            /// <summary>
            /// One shared pool for the process; every stream from this class draws buffers from it.
            /// </summary>
            private static readonly RecyclableMemoryStreamManager MemoryStreamManager = new();

            public MemoryStream GetStream() => MemoryStreamManager.GetStream();

            public MemoryStream GetStream(byte[] bytes) => MemoryStreamManager.GetStream(bytes);

            /// <summary>
            /// The null tag and the empty tag below are only labels for the pool's diagnostics and
            /// do not affect contents.
            /// </summary>
            public MemoryStream GetStream(byte[] bytes, int offset, int count) => MemoryStreamManager.GetStream(null, bytes, offset, count);
            /// <summary>
            /// The returned capacity may exceed requiredSize because the pool rounds up to its
            /// block sizes.
            /// </summary>
            public MemoryStream GetStream(int requiredSize) => MemoryStreamManager.GetStream(string.Empty, requiredSize);
        }

        private static readonly IStreamManager StreamManager;
        
        /// <summary>
        /// The manager is fixed once in the static constructor, so every call uses the same
        /// implementation for the process lifetime.
        /// </summary>
        static MemoryStreamManager() {
            StreamManager = new WinFormsAppDataMemoryStreamManager();
        }

        /// <summary>
        /// Retrieve a new MemoryStream object with no tag and a default initial capacity.
        /// </summary>
        /// <returns>A MemoryStream.</returns>
        public static MemoryStream GetStream()
            => StreamManager.GetStream();

        /// <summary>
        /// Retrieve a new MemoryStream object with the given tag and an initial buffer copied
        ///  from the provided buffer.The provided buffer is not wrapped or used after construction.
        /// </summary>
        /// <remarks>The new stream's position is set to the beginning of the stream when returned.</remarks>
        /// <param name="bytes">A byte array to copy initial contents from.</param>
        /// <returns>A MemoryStream.</returns>
        public static MemoryStream GetStream(byte[] bytes)
            => StreamManager.GetStream(bytes);


        /// <summary>
        /// Retrieve a new MemoryStream object with the given tag and at least the given number of bytes of capacity, with the contents copied from the provided buffer.
        /// </summary>
        /// <param name="bytes">A byte array to copy initial contents from.</param>
        /// <param name="offset">Offset of the first byte to start copying from.</param>
        /// <param name="count">Number of bytes to copy.</param>
        /// <returns>A MemoryStream.</returns>
        public static MemoryStream GetStream(byte[] bytes, int offset, int count)
            => StreamManager.GetStream(bytes, offset, count);
        
        /// <summary>
        /// Retrieve a new MemoryStream object with no tag and at least the given number of bytes of capacity.
        /// </summary>
        /// <param name="requiredSize">The minimum capacity.</param>
        /// <returns>A MemoryStream.</returns>
        public static MemoryStream GetStream(int requiredSize)
            => StreamManager.GetStream(requiredSize);
    }
}
