/*
 * Represents one antivirus product record, read through WMI from the AntiVirusProduct class, as an
 * immutable value. Create maps the properties of a ManagementBaseObject onto the constructor, uses
 * defaults where values are missing or of the wrong type, and decodes the packed productState
 * number through SecurityProductState.Create. Equality and hashing both treat the display name and
 * both executable paths case-insensitively, so equal instances hash alike.
 */
using System;
using Foundation.Annotations;
using Foundation.Common.Instrumentation;
using System.Globalization;
using System.Management;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.SecurityCenter
{
    [WmiClass(Name = "AntiVirusProduct")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
        Justification = "Instances are populated via reflection.")]
    public sealed class SecurityProduct : IEquatable<SecurityProduct>
    {
        public const string Scope = @"root\SecurityCenter2";

        private readonly string _displayName;
        private readonly Guid _instanceGuid;
        private readonly string _pathToSignedProductExe;
        private readonly string _pathToSignedReportingExe;
        private readonly SecurityProductState _productState;
        private readonly DateTimeOffset _timestamp;

        public SecurityProduct(
            string displayName,
            Guid instanceGuid,
            string pathToSignedProductExe,
            string pathToSignedReportingExe,
            SecurityProductState productState,
            DateTimeOffset timestamp)
        {
            _displayName = Check.NotNull(displayName, nameof(displayName));
            _instanceGuid = instanceGuid;
            _pathToSignedProductExe = Check.NotNull(pathToSignedProductExe, nameof(pathToSignedProductExe));
            _pathToSignedReportingExe = Check.NotNull(pathToSignedReportingExe, nameof(pathToSignedReportingExe));
            _productState = Check.NotNull(productState, nameof(productState));
            _timestamp = timestamp;
        }

        [WmiProperty]
        public string DisplayName
        {
            get { return _displayName; }
        }

        [WmiProperty]
        public Guid InstanceGuid
        {
            get { return _instanceGuid; }
        }

        [WmiProperty]
        public string PathToSignedProductExe
        {
            get { return _pathToSignedProductExe; }
        }

        [WmiProperty]
        public string PathToSignedReportingExe
        {
            get { return _pathToSignedReportingExe; }
        }

        [WmiProperty]
        public SecurityProductState ProductState
        {
            get { return _productState; }
        }

        [WmiProperty]
        public DateTimeOffset Timestamp
        {
            get { return _timestamp; }
        }

        /// <summary>
        /// Each property is read by name from raw. A missing or null string property becomes
        /// string.Empty, so the Check.NotNull calls in the constructor never receive null from this
        /// path.
        /// </summary>
        public static SecurityProduct Create(ManagementBaseObject raw)
        {
            Check.NotNull(raw, "rawObject");

            string displayName = raw[@"displayName"]?.ToString() ?? string.Empty;
            // The GUID is parsed only from a string, in the braced, hyphenated "B" format. A
            // string in any other format makes ParseExact throw FormatException, while a missing
            // or non-string value gives Guid.Empty.
            Guid instanceGuid =
                (raw[@"instanceGuid"] as string) is {} instanceGuidString
                    ? Guid.ParseExact(instanceGuidString, @"B")
                    : Guid.Empty;
            string pathToSignedProductExe = raw[@"pathToSignedProductExe"]?.ToString() ?? string.Empty;
            string pathToSignedReportingExe = raw[@"pathToSignedReportingExe"]?.ToString() ?? string.Empty;
            // Only a boxed uint matches this pattern; a missing value or another numeric type
            // falls back to 0, which decodes to provider 0, state 0 and UpToDate true. For
            // example, 0x00061100 gives provider 0x06, state 0x11 and UpToDate true, because the
            // low byte is 0.
            SecurityProductState productState =
                SecurityProductState.Create(
                    raw[@"productState"] is uint rawProductState
                        ? rawProductState
                        : 0x00u);
            // The timestamp must follow the RFC 1123 "R" pattern, or ParseExact throws
            // FormatException. When it is absent the current time is used, so two Create calls on
            // such an object give instances whose Timestamp, and therefore Equals, differ.
            DateTimeOffset timestamp =
                (raw[@"timestamp"] as string) is {} timestampString
                    ? DateTimeOffset.ParseExact(timestampString, @"R", CultureInfo.InvariantCulture)
                    : DateTimeOffset.Now;

            return new SecurityProduct(
                displayName,
                instanceGuid,
                pathToSignedProductExe,
                pathToSignedReportingExe,
                productState,
                timestamp);
        }

        /// <summary>
        /// Because the class defines no == operator, other == null is a reference check; the
        /// identity test that follows skips the field-by-field comparison.
        /// </summary>
        public bool Equals(SecurityProduct other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                DisplayName.Equals(other.DisplayName, StringComparison.OrdinalIgnoreCase)
                && InstanceGuid.Equals(other.InstanceGuid)
                && PathToSignedProductExe.Equals(other.PathToSignedProductExe, StringComparison.OrdinalIgnoreCase)
                && PathToSignedReportingExe.Equals(other.PathToSignedReportingExe, StringComparison.OrdinalIgnoreCase)
                && ProductState.Equals(other.ProductState)
                && Timestamp.Equals(other.Timestamp);
        }

        public override bool Equals(object obj)
        {
            // A null obj, or one that is not a SecurityProduct, fails the type pattern and returns
            // false.
            return ReferenceEquals(this, obj) || obj is SecurityProduct other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // OrdinalIgnoreCase hashes match the case-insensitive string comparisons in
                // Equals, so values that differ only in case hash alike. The unchecked block lets
                // the chain of multiply-by-397 and XOR steps wrap on overflow instead of throwing.
                int hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(DisplayName);
                hashCode = hashCode * 397 ^ InstanceGuid.GetHashCode();
                hashCode = hashCode * 397 ^ StringComparer.OrdinalIgnoreCase.GetHashCode(PathToSignedProductExe);
                hashCode = hashCode * 397 ^ StringComparer.OrdinalIgnoreCase.GetHashCode(PathToSignedReportingExe);
                hashCode = hashCode * 397 ^ ProductState.GetHashCode();
                hashCode = hashCode * 397 ^ Timestamp.GetHashCode();
                return hashCode;
            }
        }
    }
}
