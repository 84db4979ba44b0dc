using Foundation.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;

#nullable enable

namespace Foundation.Common.IO
{
    /// <summary>
    /// Maps the Zone.Identifier metadata from a file
    /// </summary>
    /// <remarks>
    /// Reference: https://en.wikipedia.org/wiki/Mark_of_the_Web#Security_zone
    /// </remarks>
    public sealed class FileZoneIdentifierMetadata {
        /// <summary>
        /// Only the first ZoneId= in the text is used, and it must be followed by at least one
        /// digit; a negative or non-numeric value yields no match.
        /// </summary>
        static readonly Regex ZoneIdRegex = new Regex(@"ZoneId=(?<ZoneId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Captures everything to the end of the line after ReferrerUrl=, so the whole address is
        /// kept, not just a host name; a value of only "ReferrerUrl=" still matches and gives an
        /// empty string.
        /// </summary>
        static readonly Regex ReferrerUrlRegex = new Regex(@"ReferrerUrl=(?<ReferrerUrl>[^\r\n]*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The Zone.Identifier is used to track the source of downloaded files.
        /// For instance, it shows whether they're from an internet site or a trusted website.
        /// The range of values are 0-4 to show where the file was downloaded from.
        /// </summary>
        public static readonly FileZoneIdentifierMetadata Empty = new FileZoneIdentifierMetadata();

        FileZoneIdentifierMetadata() {
            ZoneId = null;
            Host = null;
        }

        /// <summary>
        /// The zone ID from the origin of a file.
        /// </summary>
        /// <remarks>
        /// For example, 3 means the file was downloaded from somewhere on the internet.
        /// </remarks>
        public int? ZoneId { get; private set; }

        /// <summary>
        /// The host URL from where the file was downloaded.
        /// </summary>
        public string? Host { get; private set; }


        /// <summary>
        /// Extracts the Zone.Identifier metadata from the underlying stream if available
        /// </summary>
        /// <param name="value">The textual representation of the streamed Zone.Identifier which forms a <see cref="System.IO.Stream"/></param>
        /// <returns>An instance of <see cref="FileZoneIdentifierMetadata"/>.</returns>
        public static FileZoneIdentifierMetadata ExtractFrom(string value) {
            Check.NotNull(value, nameof(value));

            // A fresh instance is built per call so the shared Empty instance is never mutated.
            var metadata = new FileZoneIdentifierMetadata();

            // Each field is filled on its own; text with only one of the two keys yields a partial
            // result, and neither key leaves both null.
            if (TryMatchZoneId(value, out var zoneId)) {
                metadata.ZoneId = zoneId;
            }

            if (TryMatchReferrerUrl(value, out var host)) {
                metadata.Host = host;
            }

            return metadata;
        }

        static bool TryMatchZoneId(string value, out int zoneId) {
            zoneId = 0;

            var zoneIdentifierMatch = ZoneIdRegex.Match(value);

            // The regex guarantees digits, but TryParse still fails on a run too long for an int,
            // e.g. "ZoneId=99999999999", leaving ZoneId null.
            return zoneIdentifierMatch.Success && int.TryParse(zoneIdentifierMatch.Groups["ZoneId"].Value, out zoneId);
        }

        static bool TryMatchReferrerUrl(string value, [MaybeNullWhen(false)] out string? url) {
            url = null;
            var username = ReferrerUrlRegex.Match(value);

            if (username.Success) {
                url = username.Groups["ReferrerUrl"].Value;
                return true;
            }
            
            return false;
        }
    }
}
