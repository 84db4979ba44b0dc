namespace Foundation.Analytics
{
	/// <summary>
	/// Fixed texts of the measurement protocol client (its resource table is not in the tree).
	/// </summary>
	internal static class SR
	{
		/// <summary>The protocol version every hit carries.</summary>
		internal const string MeasurementProtocolRequiredVersion = "1";

		/// <summary>Message of a page view hit that has neither a location nor a host and a path.</summary>
		internal const string RequiredParameterNotSpecified = "Either {0} or both {1} and {2} parameters are required for this hit.";
	}
}
