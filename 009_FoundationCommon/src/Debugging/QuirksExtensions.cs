/*
 * Reads the TraceDispose quirk as a flag; an unset or null value counts as false.
 */
using Foundation.Annotations;

namespace Foundation.Common.Debugging;

public static class QuirksExtensions
{
    public static bool IsTraceDispose(this Quirks quirks)
    {
        Check.NotNull(quirks);

        var result = quirks.Get<bool?>("TraceDispose").Value ?? false;

        return result;
    }
}
