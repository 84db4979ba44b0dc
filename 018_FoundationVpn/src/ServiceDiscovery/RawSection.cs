using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// Section data in its raw (string) form.
    /// </summary>
    internal class RawSection
    {
        private readonly RawSectionMetadata _metadata;
        /// <summary>
        /// Holds the text of a JSON object, kept unparsed until ToSection.
        /// </summary>
        private readonly string _value; // json object

        public RawSection(RawSectionMetadata metadata, string value)
        {
            _metadata = metadata;
            _value = value;
        }

        public RawSectionMetadata Metadata => _metadata;

        public string Value => _value;

        public Section ToSection()
        {
            // Throws on malformed JSON or a value that is not a JSON object; the raw text is only
            // parsed when a section is requested.
            var jsonValue = JObject.Parse(Value);
            return new Section(Metadata.ToSectionMetadata(), jsonValue);
        }
    }

    /// <summary>
    /// Raw section's metadata (key along with its token)
    /// </summary>
    internal class RawSectionMetadata
    {
        private readonly string _key;
        /// <summary>
        /// Holds the text of a JSON object as well, parsed only in ToSectionMetadata.
        /// </summary>
        private readonly string _token; // json object

        public RawSectionMetadata(string key, string token)
        {
            _key = key;
            _token = token;
        }

        public string Key => _key;

        public string Token => _token;

        /// <summary>
        /// Converts this instance of <see cref="RawSectionMetadata"/> class to <see cref="SectionMetadata"/>.
        /// </summary>
        /// <returns>Instance of <see cref="SectionMetadata"/> class.</returns>
        public SectionMetadata ToSectionMetadata()
        {
            // Parsing happens on every call; the result is not cached, and malformed token text
            // throws here.
            var jsonValue = JObject.Parse(Token);
            return SectionMetadata.Create(Key, jsonValue);
        }
    }
}
