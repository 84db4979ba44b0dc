using System;

namespace Foundation.Sdk
{
    /// <summary>
    /// Timings the SDK services share.
    /// </summary>
    public static class SdkDefaults
    {
        /// <summary>
        /// How long a service waits after the traffic diversion changed before it asks the backend
        /// again, so the network state has settled.
        /// </summary>
        public static readonly TimeSpan WaitAfterTrafficDiverted = TimeSpan.FromSeconds(2);
    }
}
