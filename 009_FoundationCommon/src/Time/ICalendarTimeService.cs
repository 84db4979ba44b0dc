using System;

namespace Foundation.Common.Time
{
    /// <summary>
    /// Gives the wall-clock time, which goes on while the computer sleeps.
    /// </summary>
    public interface ICalendarTimeService
    {
        DateTimeOffset GetCurrent();
    }
}
