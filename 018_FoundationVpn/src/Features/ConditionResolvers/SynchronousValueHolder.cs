using System;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn.ServiceDiscovery;

namespace Foundation.Vpn.Features.ConditionResolvers
{
    /// <summary>
    /// Holds the latest configuration of a discoverer, starting from its default configuration, so
    /// it can be read without awaiting.
    /// </summary>
    internal sealed class SynchronousValueHolder<T> : IAsyncDisposable, IDisposable
    {
        private readonly IServiceConfigurationDiscoverer<T> _discoverer;

        public SynchronousValueHolder(IServiceConfigurationDiscoverer<T> discoverer)
        {
            _discoverer = Check.NotNull(discoverer, nameof(discoverer));
            Value = discoverer.DefaultConfiguration;
            _discoverer.ConfigurationChanged += OnConfigurationChanged;
        }

        public event EventHandler<ValueEventArgs<T>> ValueChanged;

        public T Value { get; private set; }

        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }

        public void Dispose() => _discoverer.ConfigurationChanged -= OnConfigurationChanged;

        private void OnConfigurationChanged(object sender, ValueEventArgs<T> e)
        {
            Value = e.Value;
            ValueChanged?.Invoke(this, e);
        }
    }

    internal static class SynchronousValueHolderExtensions
    {
        public static SynchronousValueHolder<T> ToValueHolder<T>(this IServiceConfigurationDiscoverer<T> discoverer) => new SynchronousValueHolder<T>(discoverer);
    }
}
