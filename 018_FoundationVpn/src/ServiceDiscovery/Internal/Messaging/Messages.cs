namespace Foundation.Vpn.ServiceDiscovery.Internal.Messaging
{
    /// <summary>
    /// Texts and codes the web discovery source reports and logs.
    /// </summary>
    internal static class Messages
    {
        public const string TrackReasonDiscoverySource = "discovery_source";
        public const string FileFormatExceptionResponseRootType = "The response root is {0}, not an object.";
        public const string FileFormatExceptionResponseMissingElement = "The response has no '{0}' object.";
        public const string ErrorCodeDiscoveryCanceled = "Canceled";
        public const string ErrorCodeRequestTimeOut = "Timeout";
        public const string DiscoveryPublishingOfSectionsFailed = "Publishing of the discovered sections failed: {0}";
        public const string DiscoveryPublishingOfSectionFailedReasonDisposed = "the event bus is disposed";
    }

    /// <summary>
    /// The error categories of a discovery report.
    /// </summary>
    internal static class ServiceDiscoveryReportCategory
    {
        public const int Canceled = 1;
        public const int ParseError = 2;
    }

    /// <summary>
    /// Keys of the request details added to a reported exception.
    /// </summary>
    internal static class WebApiDiscoverySourceKeys
    {
        public const string RequestLocation = "RequestLocation";
        public const string RequestServer = "RequestServer";
        public const string RequestPath = "RequestPath";
        public const string RequestQuery = "RequestQuery";
    }
}
