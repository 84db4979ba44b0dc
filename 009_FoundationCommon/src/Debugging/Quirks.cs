using Foundation.Common.Data;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Common.Debugging
{
    /// <summary>
    /// Debug overrides read from the quirks file (see QuirkFileSource.GetQuirksFile): a JSON
    /// object whose sections and values the code asks for by name. Without the file every value
    /// is absent (default).
    /// </summary>
    public sealed class Quirks : QuirkContainer
    {
        private static readonly Lazy<Quirks> LazyInstance = new Lazy<Quirks>(Create);

        private readonly IQuirkSource _source;

        private Quirks(IQuirkSource source) : base(string.Empty)
        {
            _source = source;
            if (source is null)
                return;

            AssignDocument(source.Value);
            source.ValueChanged += (_, e) => AssignDocument(e.Value);
        }

        public static Quirks Instance => LazyInstance.Value;

        public bool IsEnabled => _source?.IsEnabled ?? false;

        private static Quirks Create()
        {
            try
            {
                return new Quirks(new QuirkFileSource(QuirkFileSource.GetQuirksFile()));
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Warn(ex, "Quirks are not available");
                return new Quirks(null);
            }
        }
    }

    /// <summary>
    /// Names of quirks read by the client.
    /// </summary>
    public static class QuirkNames
    {
        public const string ShowLogOnStartup = "ShowLogOnStartup";
    }

    internal interface IQuirkSource : IValueProvider<JObject>, IValueChangedProvider<JObject>, IDisposable
    {
        bool IsEnabled { get; }
    }

    internal interface IQuirkItem
    {
        void AssignValue(JToken token);

        IValueProvider<T> ViewAs<T>();
    }

    /// <summary>
    /// One quirk value; absent, or not convertible to T, it reads as default(T).
    /// </summary>
    internal sealed class QuirkItem<T> : IQuirkItem, IValueProvider<T>
    {
        private readonly string _key;
        private volatile JToken _token;

        public QuirkItem(string key)
        {
            _key = key;
        }

        public T Value => Read<T>(_token);

        public void AssignValue(JToken token) => _token = token;

        public IValueProvider<TOther> ViewAs<TOther>() => this as IValueProvider<TOther> ?? new View<TOther>(this);

        public override string ToString() => _key;

        private static TValue Read<TValue>(JToken token)
        {
            if (token is null || token.Type == JTokenType.Null)
                return default;
            if (typeof(TValue) == typeof(Bool) && token.Type == JTokenType.Boolean)
                return (TValue)(object)(Bool)token.Value<bool>();
            try
            {
                return token.ToObject<TValue>();
            }
            catch (Exception)
            {
                return default;
            }
        }

        private sealed class View<TOther> : IValueProvider<TOther>
        {
            private readonly QuirkItem<T> _item;

            public View(QuirkItem<T> item)
            {
                _item = item;
            }

            public TOther Value => Read<TOther>(_item._token);
        }
    }
}
