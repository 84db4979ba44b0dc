namespace Foundation.Common.IO
{
	/// <summary>
	/// Names of the NTFS alternate data streams the program reads.
	/// </summary>
	public static class DataStreams
	{
		/// <summary>
		/// The stream that marks a file downloaded from the internet.
		/// </summary>
		public const string ZoneIdentifier = "Zone.Identifier";
	}
}
