/*
 * Holds an immutable reason and optional detail for a connection report; callers get instances
 * only from the Create overloads or the shared Empty value, because the constructor is private.
 */
namespace Foundation.Vpn
{
	using Foundation.Annotations;

    public sealed class ConnectionReportProperties
    {
        /// <summary>
        /// Empty is built directly through the constructor, so it skips the Check.NotNull call in
        /// Create and has both values null.
        /// </summary>
        public static readonly ConnectionReportProperties Empty   = new ConnectionReportProperties(null, null);
        private readonly       string               _reason;
        private readonly       string               _reasonDetail;

        private ConnectionReportProperties(string reason, string reasonDetail)
        {
            _reason = reason;
            _reasonDetail = reasonDetail;
        }

        public string Reason       => _reason;
        public string ReasonDetail => _reasonDetail;

        public static ConnectionReportProperties Create(string reason, string reasonDetail)
        {
            Check.NotNull(reason, nameof(reason));
            return new ConnectionReportProperties(reason, reasonDetail);
        }

        /// <summary>
        /// Delegates to the two-argument overload, leaving ReasonDetail null.
        /// </summary>
        public static ConnectionReportProperties Create(string reason)
        {
            return Create(reason, null);
        }
    }
}
