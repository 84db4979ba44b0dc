namespace Foundation.Common.Data.Coding
{
    /// <summary>
    /// Whether a point in time or a duration is written as Unix seconds or milliseconds.
    /// </summary>
    public enum UnixTimeKind
    {
        Seconds,
        Milliseconds
    }

    public interface IDateTimeCodec : ICodec<DateTime, long>, ICodec<DateTime, object>
    {
    }

    public interface IDateTimeOffsetCodec : ICodec<DateTimeOffset, long>, ICodec<DateTimeOffset, object>
    {
    }

    public interface ITimeSpanCodec : ICodec<TimeSpan, long>, ICodec<TimeSpan, object>
    {
    }

    public interface ITimePointCodec : ICodec<TimePoint, long>, ICodec<TimePoint, object>
    {
    }

    public interface ITimeOffsetCodec : ICodec<TimeOffset, long>, ICodec<TimeOffset, object>
    {
    }

    public interface ITimeDurationCodec : ICodec<TimeDuration, long>, ICodec<TimeDuration, object>
    {
    }

    public interface IFormattableCodec : ICodec<IFormattable, string>, ICodec<IFormattable, object>
    {
    }

    public interface IVersionCodec : ICodec<Version, string>, ICodec<Version, object>
    {
    }

    public interface IIPAddressCodec : ICodec<System.Net.IPAddress, string>, ICodec<System.Net.IPAddress, object>
    {
    }

    public interface IUriCodec : ICodec<Uri, string>, ICodec<Uri, object>
    {
    }
}
