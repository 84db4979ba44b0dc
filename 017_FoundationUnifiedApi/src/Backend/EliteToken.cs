namespace Foundation.Backend.Common
{
	/// <summary>
	/// The JWT pair the backend hands out (UnifiedApiClient.GetJwtToken).
	/// </summary>
	public sealed class EliteToken
	{
		public string JwtToken { get; set; }

		public string JwtRefreshToken { get; set; }
	}

	/// <summary>
	/// Asks for a new JWT pair with the refresh token of the last one.
	/// </summary>
	public sealed class EliteTokenRequest
	{
		public string JwtRefreshToken { get; set; }
	}
}
