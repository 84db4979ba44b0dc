using System;
using System.Collections.Specialized;
using System.Linq.Expressions;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Bit n - 1 of the mask stands for version n. A default instance has an empty mask and so
    /// matches no version.
    /// </summary>
    internal struct PipelineVersion
    {
        internal BitVector32 Versions { get; set; }

        /// <summary>
        /// The row is only compatible with main Versioned when the version
        /// is exactly the given argument.
        /// </summary>
        /// <param name="version">The exact version this element should be</param>
        /// <returns>The pipeline version</returns>
        /// <exception cref="ArgumentOutOfRangeException">Versions start at 1 and cannot be higher than 32</exception>
        public static PipelineVersion Exactly(byte version)
        {
            // A byte cannot be negative, so this rejects 0 and anything above 32.
            if (version <= 0 || version > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(version));
            }

            // Subtraction binds tighter than the shift, so the mask is 1 << (version - 1). For
            // example, version 3 sets bit 2, a mask of 4.
            return new PipelineVersion
            {
                Versions = new BitVector32()
                {
                    [1 << version - 1] = true
                }
            };
        }

        /// <summary>
        /// The row is only compatible with main Versioned when the version
        /// is less than the given argument.
        /// </summary>
        /// <param name="version">The exact version this element should be</param>
        /// <returns>The pipeline version</returns>
        /// <exception cref="ArgumentOutOfRangeException">Versions start at 1 and cannot be higher than 32</exception>
        public static PipelineVersion LessThan(byte version)
        {
            if (version <= 0 || version > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(version));
            }

            // For example, version 3 gives 4 - 1 = 3, the bits for versions 1 and 2. Version 1
            // gives an empty mask.
            return new PipelineVersion
            {
                Versions = new BitVector32((1 << version - 1) - 1)
            };
        }
        /// <summary>
        /// The row is only compatible with main Versioned when the version
        /// is greater than the given argument.
        /// </summary>
        /// <param name="version">The exact version this element should be</param>
        /// <returns>The pipeline version</returns>
        /// <exception cref="ArgumentOutOfRangeException">Versions start at 1 and cannot be higher than 32</exception>
        public static PipelineVersion GreaterThan(byte version)
        {
            if (version <= 0 || version > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(version));
            }

            // For example, version 3 shifts to 0xFFFFFFF8, setting bits 3 to 31 for versions 4 to
            // 32.
            return new PipelineVersion
            {
                Versions = new BitVector32(version == 32 ? 0 : Int32.MaxValue << version)
            };
        }

        /// <summary>
        /// The row is only compatible with main Versioned when the version
        /// is greater or equal than the given argument.
        /// </summary>
        /// <param name="version">The exact version this element should be</param>
        /// <returns>The pipeline version</returns>
        /// <exception cref="ArgumentOutOfRangeException">Versions start at 1 and cannot be higher than 32</exception>
        public static PipelineVersion GreaterOrEqualThan(byte version)
        {
            if (version <= 0 || version > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(version));
            }

            // For example, version 3 shifts to 0xFFFFFFFC, setting bits 2 to 31 for versions 3 to
            // 32.
            return new PipelineVersion
            {
                Versions = new BitVector32(Int32.MaxValue << version - 1)
            };
        }


    }
}
