namespace Foundation.Analytics.ConnectionAnalytics
{
    /// <inheritdoc />
    public class DefaultConnectionAnalyticsParameters : IConnectionAnalyticsParameters
    {
        #region Overrides of IConnectionAnalyticsParameters

        /// <inheritdoc />
        public virtual string ConnectionStartActionName => Properties.Resources
            .ConnectionAnalyticsManager_OnConnectionAttempt_Connection_Attempt;

        /// <inheritdoc />
        public virtual string ConnectionEndActionName => Properties.Resources
            .ConnectionAnalyticsManager_OnConnectionFinished;

        /// <inheritdoc />
        public virtual string ConnectionCategoryName => Properties.Resources.ConnectionAnalyticsManager_categoryName;

        /// <inheritdoc />
        public virtual int DurationMetricsNumber => 1;

        /// <inheritdoc />
        public virtual int ReceivedBandwidthMetricsNumber => 2;

        /// <inheritdoc />
        public virtual int TransmittedBandwidthMetricsNumber => 3;

        #endregion
    }
}
