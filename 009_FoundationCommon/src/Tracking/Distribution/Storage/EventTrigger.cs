namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// Why a batch of events is sent.
    /// </summary>
    public enum EventTrigger
    {
        /// <summary>The batch reached its limit.</summary>
        BatchFull,

        /// <summary>No event came for the quiescence period.</summary>
        Quiescence,

        /// <summary>A flush was asked for.</summary>
        Flush,

        /// <summary>Stored events are sent again.</summary>
        Retry
    }
}
