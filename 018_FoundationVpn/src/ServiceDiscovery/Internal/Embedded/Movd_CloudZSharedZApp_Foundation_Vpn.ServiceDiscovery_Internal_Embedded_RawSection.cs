namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using Newtonsoft.Json.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Class RawSection.
    /// </summary>
    internal class RawSection
    {
        /// <summary>
        /// The value stays unparsed text until ToSection, so holding many embedded sections costs
        /// no JSON parsing for those never requested.
        /// </summary>
        private readonly RawSectionMetadata metadata;
        private readonly string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawSection"/> class.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="value">The value.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RawSection(RawSectionMetadata metadata, string value)
        {
            this.metadata = metadata;
            this.value = value;
        }

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <value>The metadata.</value>
        public RawSectionMetadata Metadata
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.metadata; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.value; }
        }

        /// <summary>
        /// Converts to section.
        /// </summary>
        /// <returns>Section.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Section ToSection()
        {
            // Metadata is converted before the value is parsed, so a bad metadata token throws
            // first. Either parse throws on invalid JSON or a non-object root, and every call
            // builds a fresh Section.
            return new Section(Metadata.ToSectionMetadata(), JObject.Parse(Value));
        }
    }
}
