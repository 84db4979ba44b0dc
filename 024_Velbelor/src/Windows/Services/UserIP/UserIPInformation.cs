/*
 * Holds one lookup result for an IP address, filled by DataContract serialization from members
 * named "as", "city", "lat" and so on. Equality and hashing look only at Country, CountryCode and
 * Query, compared case-insensitively. Two results that differ only in city, provider or
 * coordinates therefore count as equal. Default is an instance with those three fields set to
 * empty strings.
 */
using System;
using System.Runtime.Serialization;

namespace Velbelor.Windows.Services.UserIP
{
	[DataContract]
	public sealed class UserIPInformation : IEquatable<UserIPInformation>
	{
		/// <summary>
		/// Only the three fields used by equality are set here; the other strings stay null and the
		/// coordinates stay 0. Any result whose Country, CountryCode and Query are all empty
		/// compares equal to Default.
		/// </summary>
		public static readonly UserIPInformation Default = new UserIPInformation {Country = string.Empty, CountryCode = string.Empty, Query = string.Empty};

		[DataMember(Name = "as", IsRequired = false)]
		public string AutonomousSystem { get; set; }

		[DataMember(Name = "city", IsRequired = false)]
		public string City { get; set; }

		[DataMember(Name = "country")]
		public string Country { get; set; }

		[DataMember(Name = "countryCode")]
		public string CountryCode { get; set; }

		[DataMember(Name = "isp", IsRequired = false)]
		public string InternetServiceProvider { get; set; }

		[DataMember(Name = "lat", IsRequired = false)]
		public double Latitude { get; set; }

		[DataMember(Name = "lon", IsRequired = false)]
		public double Longitude { get; set; }

		[DataMember(Name = "org", IsRequired = false)]
		public string Organization { get; set; }

		[DataMember(Name = "query", IsRequired = false)]
		public string Query { get; set; }

		[DataMember(Name = "region", IsRequired = false)]
		public string Region { get; set; }

		[DataMember(Name = "regionName", IsRequired = false)]
		public string RegionName { get; set; }

		[DataMember(Name = "status")]
		public string Status { get; set; }

		[DataMember(Name = "timezone", IsRequired = false)]
		public string Timezone { get; set; }

		[DataMember(Name = "zip", IsRequired = false)]
		public string ZipCode { get; set; }

		public static bool operator ==(UserIPInformation left, UserIPInformation right) {
			// object.Equals returns true for two nulls and false when just one side is null.
			// Otherwise it calls the overridden Equals(object).
			return Equals(left, right);
		}

		public static bool operator !=(UserIPInformation left, UserIPInformation right) {
			return !Equals(left, right);
		}

		public bool Equals(UserIPInformation other) {
			// This goes through the overloaded ==, which passes null as one side to object.Equals,
			// so it settles without calling back into this method.
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// Ordinal ignore-case comparison, so "US" and "us" match. Every other property is
			// ignored.
			return string.Equals(Country, other.Country, StringComparison.OrdinalIgnoreCase) && string.Equals(CountryCode, other.CountryCode, StringComparison.OrdinalIgnoreCase) && string.Equals(Query, other.Query, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != GetType()) {
				return false;
			}
			return Equals((UserIPInformation)obj);
		}

		public override int GetHashCode() {
			unchecked {
				// Uses the same OrdinalIgnoreCase comparer as Equals, so values that compare equal
				// also hash equal. A null field contributes 0.
				var hashCode = Country != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Country) : 0;
				// The unchecked block lets the multiply by 397 wrap on overflow instead of
				// throwing.
				hashCode = (hashCode * 397) ^ (CountryCode != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(CountryCode) : 0);
				hashCode = (hashCode * 397) ^ (Query != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Query) : 0);
				return hashCode;
			}
		}
	}
}
