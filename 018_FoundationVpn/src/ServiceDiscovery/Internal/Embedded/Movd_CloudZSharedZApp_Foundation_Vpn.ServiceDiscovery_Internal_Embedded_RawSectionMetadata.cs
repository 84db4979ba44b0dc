namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using Newtonsoft.Json.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Class RawSectionMetadata.
    /// </summary>
    internal class RawSectionMetadata
    {
        /// <summary>
        /// Key and token are kept as raw strings; the token is parsed as JSON only when
        /// ToSectionMetadata is called, so malformed text surfaces then, not at construction.
        /// </summary>
        private readonly string key;
        private readonly string token;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawSectionMetadata"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RawSectionMetadata(string key, string token)
        {
            this.key = key;
            this.token = token;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.key; }
        }

        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <value>The token.</value>
        public string Token
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.token; }
        }

        /// <summary>
        /// Converts to sectionmetadata.
        /// </summary>
        /// <returns>SectionMetadata.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SectionMetadata ToSectionMetadata()
        {
            // JObject.Parse throws if Token is null or not a JSON object, and each call parses
            // again, returning a new SectionMetadata instead of a cached one.
            return SectionMetadata.Create(Key, JObject.Parse(Token));
        }
    }
}
