namespace Foundation.UnifiedApi.Rpc
{
	internal static class UnifiedApiConstants
	{
		/// <summary>
		/// The JWT a subscription status carries before the user signed in; a sign-in answer replaces it.
		/// </summary>
		public const string JWTTokenForPreSubscriptionUser = "";
	}
}
