using Foundation.Common.Data;
using NLog;

namespace Foundation.Common.Security.Instance
{
    /// <summary>
    /// Passes the id of the provider it wraps through and logs it once, for debugging.
    /// </summary>
    internal sealed class DebugInstanceIdProvider : IValueProvider<string>
    {
        private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

        private readonly IValueProvider<string> _inner;
        private bool _logged;

        public DebugInstanceIdProvider(IValueProvider<string> inner)
        {
            _inner = inner;
        }

        public string Value
        {
            get
            {
                var value = _inner.Value;
                if (!_logged)
                {
                    _logged = true;
                    _log.Debug("Instance id: {0}", value);
                }
                return value;
            }
        }
    }
}
