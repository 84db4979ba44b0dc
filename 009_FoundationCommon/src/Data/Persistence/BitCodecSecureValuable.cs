using NLog;

namespace Foundation.Common.Data.Persistence
{
    /// <summary>
    /// A value kept under one key of a container, encoded by its BitCodec and protected, as
    /// WriteSecure and TryReadSecure do.
    /// </summary>
    internal sealed class BitCodecSecureValuable<T> : DataContainerValuable<T>
    {
        public BitCodecSecureValuable(IDataContainer container, string key, T defaultValue, ILogger logger)
            : base(container, key, defaultValue, EqualityComparer<T>.Default)
        {
        }

        protected override bool TryReadValue(IDataContainer container, string key, out T value) => container.TryReadSecure(key, out value);

        protected override void WriteValue(IDataContainer container, string key, T value) => container.WriteSecure(key, value);
    }
}
