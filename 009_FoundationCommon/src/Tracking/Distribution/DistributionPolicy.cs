using System;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// How tracked events are sent: how many go in one batch, how long an unsent event is kept,
    /// how long the log waits for more events before sending, and how often sending an event is
    /// tried.
    /// </summary>
    public sealed class DistributionPolicy
    {
        public int BatchLimit { get; set; } = 30;

        public TimeSpan Longevity { get; set; } = TimeSpan.FromDays(1);

        public TimeSpan MaxBufferQuiescence { get; set; } = TimeSpan.FromSeconds(60);

        public int MaxSendAttempts { get; set; } = 10;
    }
}
