namespace Foundation.Vpn.BandwidthLimit
{
    public sealed partial class User24HourTrafficService
    {
        /// <summary>
        /// The key under which the program registers the stored TrafficStatisticsData valuable.
        /// </summary>
        private const string _uniqueIdentifier = "TrafficStatisticsData";

        /// <summary>
        /// The catalog key of the "is premium" flag.
        /// </summary>
        private static class UserTypesProvider
        {
            public const string UniqueIdentifierPremium = "is premium";
        }
    }
}
