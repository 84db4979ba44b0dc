/*
 * Sets the hit builder's protocol version parameter to "1" and returns the result typed as the
 * caller's own builder type, so calls can be chained.
 */
using System.Runtime.CompilerServices;
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.GA.Appender
{
    using static HitBuilderExtensions;

    internal sealed class UserOptOutParametersAppender : IAnalyticsParametersAppender
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public THitBuilder AppendTo<THitBuilder>(THitBuilder builder)
            where THitBuilder : HitBuilder
        {
            return builder.ProtocolVersion("1");
        }
    }
}
