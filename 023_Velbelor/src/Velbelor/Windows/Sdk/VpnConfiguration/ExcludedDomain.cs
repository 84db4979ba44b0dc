/*
 * Serializable data-contract entry pairing a domain with a flag that decides whether it joins the
 * bypass list. Its identity is the domain name alone, compared without regard to case.
 */
using System;
using System.Runtime.Serialization;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
	[DataContract]
    public sealed class ExcludedDomain: IEquatable<ExcludedDomain>
    {
	    [DataMember]
	    public string Domain { get; set; }
	    [DataMember]
	    public bool Excluded { get; set; }

	    public ExcludedDomain() {}
	    public ExcludedDomain(ExcludedDomain other) {
		    _ = other ?? throw new ArgumentNullException(nameof(other));
		    Domain = other.Domain;
		    Excluded = other.Excluded;
	    }

	    public static bool operator ==(ExcludedDomain left, ExcludedDomain right) => Equals(left, right);
	    public static bool operator !=(ExcludedDomain left, ExcludedDomain right) => !Equals(left, right);

	    /// <summary>
	    /// Excluded is ignored, so "Example.com"/true equals "example.com"/false, and two entries
	    /// with null domains are also equal.
	    /// </summary>
	    public bool Equals(ExcludedDomain other) {
		    // This comparison goes through operator ==. Its static object.Equals call returns true
		    // only when the argument is null, so it does not recurse back into this method.
		    if(other == null) {
			    return false;
		    }
		    if(ReferenceEquals(this, other)) {
			    return true;
		    }
		    return string.Equals(Domain, other.Domain, StringComparison.OrdinalIgnoreCase);
	    }

	    public override bool Equals(object obj) {
		    return obj is ExcludedDomain e && Equals(e);
	    }
	    /// <summary>
	    /// Uses the same ordinal case-insensitive comparer as Equals, so equal entries always hash
	    /// alike.
	    /// </summary>
	    public override int GetHashCode() {
		    return Domain == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Domain);
	    }
    }
}
