/*
 * Defines the parameter set for connection analytics reporting. Subclasses must supply the
 * tracking id and identification, while the start and end action names, the category name, and the
 * version dimension and metric numbers have defaults that subclasses may override.
 */
namespace Foundation.Analytics.ConnectionAnalytics
{
    using Foundation.Analytics.Identification;

    public abstract class ConnectionAnalyticsParametersBase :
        IConnectionAnalyticsParameters
    {
        /// <summary>
        /// Both abstract members have no default, so every concrete subclass must implement them.
        /// </summary>
        public abstract string TrackingId { get; }

        public abstract IAnalyticsIdentification Identification { get; }

        public virtual string ConnectionStartActionName => "Connection Start";

        public virtual string ConnectionEndActionName => "Connection End";

        public virtual string ConnectionCategoryName => "Connection";

        public virtual int VersionDimensionNumber => 1;

        public virtual int DurationMetricsNumber => 1;

        public virtual int ReceivedBandwidthMetricsNumber => 2;

        public virtual int TransmittedBandwidthMetricsNumber => 3;
    }
}
