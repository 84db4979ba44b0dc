/*
 * Data contract for a JSON IP-lookup response whose members map to short JSON names. Equality and
 * hashing use only Country, CountryCode and Query, compared ordinally and case-insensitively. Two
 * records that differ only in city, coordinates or provider are therefore equal. Default supplies
 * empty strings for those three identity fields.
 */
namespace Velbelor.Windows.Services.UserIP
{
    using System;
    using System.Runtime.Serialization;
    using Foundation.Annotations;

    [DataContract]
    [PublicAPI]
    public sealed class UserIPInformation : IEquatable<UserIPInformation>
    {
        #region Properties

        [DataMember(Name = "as", IsRequired = false)]
        public string AutonomousSystem { get; set; }

        [DataMember(Name = "city", IsRequired = false)]
        public string City { get; set; }
        
        /// <summary>
        /// DataMember's IsRequired defaults to false, so Country, CountryCode and Status are
        /// optional in the same way as the members that set it explicitly.
        /// </summary>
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

        #endregion

        #region Operators

        /// <summary>
        /// The static object.Equals returns true for two nulls and false when only one side is
        /// null; otherwise it calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(UserIPInformation left, UserIPInformation right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UserIPInformation left, UserIPInformation right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Equality members

        public bool Equals(UserIPInformation other)
        {
            // This comparison goes through the overloaded operator, which returns false for a null
            // argument without calling back into this method.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For example, "us" and "US" match. Fields outside these three are ignored.
            return string.Equals(Country, other.Country, StringComparison.OrdinalIgnoreCase) && 
                string.Equals(CountryCode, other.CountryCode, StringComparison.OrdinalIgnoreCase) && 
                string.Equals(Query, other.Query, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so an instance of any other type is never equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((UserIPInformation)obj);
        }

        /// <summary>
        /// Uses the same three fields and the same case-insensitive comparer as Equals, so records
        /// that are equal hash alike. A null field contributes 0, and unchecked lets the
        /// multiply-by-397 steps wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Country != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Country) : 0;
                hashCode = (hashCode * 397) ^ (CountryCode != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(CountryCode) : 0);
                hashCode = (hashCode * 397) ^ (Query != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Query) : 0);

                return hashCode;
            }
        }

        #endregion
        
        #region Constants

        /// <summary>
        /// A record whose identity fields are null is not equal to this value, because null and an
        /// empty string compare unequal.
        /// </summary>
        public static readonly UserIPInformation Default = new UserIPInformation
        {
            Country = string.Empty,
            CountryCode = string.Empty,
            Query = string.Empty
        };

        #endregion
    }
}
