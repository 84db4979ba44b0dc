using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Foundation.Common.Diagnostics
{
    using Guard = Foundation.Common.Guard;

    /// <summary>
    /// Represents the exception info object.
    /// </summary>
    public sealed class ExceptionInfo
    {
        private readonly object _exceptionObject;
        private readonly ExceptionPath _path;
        private readonly System.Exception _baseException;
        private readonly string _message;
        private readonly string _stackTrace;
        private readonly string _origin;
        private IDictionary<string, object> _extra;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionInfo"/> class.
        /// </summary>
        /// <param name="exceptionObject">The exception object.</param>
        /// <param name="path">The path.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExceptionInfo(object exceptionObject, ExceptionPath path)
        {
            // The raw object is kept even when it is not an Exception, because AppDomain unhandled
            // errors can carry any object.
            _exceptionObject = Guard.VerifyArgumentNotNull(exceptionObject);
            _path = path;

            // For a non-Exception object, BaseException, StackTrace and Origin stay null and only
            // Message is set.
            var exception = exceptionObject as System.Exception;
            if (exception != null)
            {
                // Inner exception can't be null.
                _baseException = exception.GetBaseException();

                // Origin comes from the innermost exception first. If that has no target site, it
                // falls back to the outer exception, which is only worth trying when the two
                // differ.
                var origin = ParseOrigin(_baseException);
                if (string.IsNullOrEmpty(origin) && _baseException != exception)
                    origin = ParseOrigin(exception);

                // Message and stack trace come from the outer exception, not the base one, so
                // wrapper context is kept while Origin points at the deepest thrower.
                _message = exception.Message;
                _stackTrace = exception.StackTrace;
                _origin = origin;
            }
            else
            {
                // Non-exception objects are formatted with the invariant culture so logged text
                // does not depend on the user's locale.
                _message = System.Convert.ToString(exceptionObject, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionInfo"/> class.
        /// </summary>
        /// <param name="exceptionObject">The exception object.</param>
        /// <param name="path">The path.</param>
        /// <param name="extra">The extra.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExceptionInfo(object exceptionObject, ExceptionPath path, IDictionary<string, object> extra)
            : this(exceptionObject, path)
        {
            // The base constructor runs first, so exceptionObject is checked before extra. Without
            // this overload, Extra is null.
            _extra = Guard.VerifyArgumentNotNull(extra);
        }

        /// <summary>
        /// Gets the original exception object registered in AppDomain.
        /// </summary>
        public object ExceptionObject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _exceptionObject; }
        }

        /// <summary>
        /// Gets the path of exception.
        /// </summary>
        public ExceptionPath Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _path; }
        }

        /// <summary>
        /// Gets the exception object.
        /// </summary>
        public System.Exception BaseException
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _baseException; }
        }

        /// <summary>
        /// Gets the exception object message.
        /// </summary>
        public string Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _message; }
        }

        /// <summary>
        /// Gets the exception object stack trace.
        /// </summary>
        /// <value>The stack trace.</value>
        public string StackTrace
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _stackTrace; }
        }

        /// <summary>
        /// Gets the exception object origin.
        /// </summary>
        /// <value>The origin.</value>
        public string Origin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _origin; }
        }

        /// <summary>
        /// Gets the extra data.
        /// </summary>
        /// <value>The extra data.</value>
        public IDictionary<string, object> Extra
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _extra; }
        }

        /// <summary>
        /// A named piece of extra data that previewers add; a name not set reads as null.
        /// </summary>
        public object this[string key]
        {
            get { return _extra != null && _extra.TryGetValue(key, out var value) ? value : null; }
            set { (_extra ??= new Dictionary<string, object>())[key] = value; }
        }

        /// <summary>
        /// Parses the origin.
        /// </summary>
        /// <param name="exceptionObject">The exception object.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ParseOrigin(System.Exception exceptionObject)
        {
            // TargetSite is null when the throwing method is not known, for example when the
            // exception was never thrown. An empty string marks that case.
            MethodBase methodBase = exceptionObject.TargetSite;
            if (methodBase == null)
                return string.Empty;

            // Prefix method name with declaring type.
            string result = methodBase.ToString();
            // Inserts the declaring type before the method name that precedes the first "(". For
            // "Void Run(Int32)" declared in "App.Worker", the result is "Void App.Worker.Run(Int32)".
            int index = result.IndexOf('(');
            if (index != -1 && methodBase.DeclaringType != null)
            {
                result = result.Insert(result.LastIndexOf(' ', index) + 1, methodBase.DeclaringType.FullName + '.');
            }

            return result;
        }
    }
}
