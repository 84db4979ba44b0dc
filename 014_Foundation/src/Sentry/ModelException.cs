using System;

namespace Sentry.Model
{
    /// <summary>
    /// The part of an exception a report carries: its type, message and stack trace.
    /// </summary>
    public sealed class ModelException
    {
        public string Type { get; set; }

        public string Message { get; set; }

        public string StackTrace { get; set; }
    }

    public static class ModelExceptionExtensions
    {
        public static ModelException ToModelException(this Exception exception) => new ModelException
        {
            Type = exception.GetType().FullName,
            Message = exception.Message,
            StackTrace = exception.StackTrace
        };
    }
}
