namespace Foundation.Common.Data
{
    /// <summary>
    /// A data container could not be read, written or watched.
    /// </summary>
    [Serializable]
    public class DataAccessException : Exception
    {
        public DataAccessException(string message) : base(message)
        {
        }

        public DataAccessException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DataAccessException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Member names of the JSON form of a DateTimeOffset that DateTimeOffsetFromJsonConverter reads.
    /// </summary>
    internal static class N
    {
        public const string DateHour = "DateHour";
        public const string OffsetMinutes = "OffsetMinutes";
    }

    /// <summary>
    /// Log messages of the JSON helpers.
    /// </summary>
    internal static class Strings
    {
        public static string FormatUnknownType(object tokenType) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknown JSON token type {0}.", tokenType);

        public static string FormatCannotInflateToken(string reason) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot inflate the JSON token: {0}", reason);
    }
}
