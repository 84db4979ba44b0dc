using System;

namespace Foundation.Vpn.Reporting
{
    /// <summary>
    /// Formats a session id with the "S" format as the 32 hex digits without separators; other
    /// formats and values are formatted as usual.
    /// </summary>
    internal sealed class SessionIdFormatProvider : IFormatProvider, ICustomFormatter
    {
        public static readonly SessionIdFormatProvider Instance = new SessionIdFormatProvider();

        public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == "S" && arg is Guid sessionId)
            {
                return sessionId.ToString("N");
            }

            return arg is IFormattable formattable ? formattable.ToString(format, null) : arg?.ToString() ?? string.Empty;
        }
    }
}
