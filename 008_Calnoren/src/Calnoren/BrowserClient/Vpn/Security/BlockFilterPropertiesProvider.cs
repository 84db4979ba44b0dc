namespace Calnoren.BrowserClient.Vpn.Security
{
  using System;
  using System.Runtime.CompilerServices;
  using Foundation.Common;
  using Foundation.Common.Data;
  using Foundation.Vpn.Sdk.IoC;
  using Foundation.Vpn.Security;
  using Calnoren.Service.DataPath;

  /// <summary>
  /// Provides block filter properties backed by the network layer configuration and the last connection status.
  /// </summary>
  internal sealed class BlockFilterPropertiesProvider : IBlockFilterPropertiesProvider, IDisposable
  {
    private readonly IDisposable _filterChangedSubscription;
    private readonly IDisposable _vpnStatusChangedSubscription;
    private readonly IBlockFilterPropertiesProvider _filterProvider;

    /// <summary>
    /// Initializes an instance of <see cref="BlockFilterPropertiesProvider"/>.
    /// </summary>
    /// <param name="processFilter">The process filter.</param>
    /// <param name="configuration">The network layer configuration.</param>
    /// <param name="wasConnectedProvider">The provider for the last connection status.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public BlockFilterPropertiesProvider(IBlockFilterPropertiesProvider processFilter, NetworkLayerConfiguration configuration, [Key("WasConnected")] IValueProvider<Bool> wasConnectedProvider)
    {
      // The wrapped filter is validated before any state is written, so a null argument throws
      // before any handler is attached.
      _filterProvider = processFilter.RequireNonnull(nameof(processFilter));
      wasConnectedProvider.RequireNonnull(nameof(wasConnectedProvider));
      configuration.RequireNonnull(nameof(configuration));

      // Initial values are pushed before subscribing, so the wrapped filter starts in step with
      // the settings even if no change event ever fires.
      FilterProvider.IsEnabled = configuration.BlockFilter;
      FilterProvider.WasConnected = (bool)wasConnectedProvider.Value;

      configuration.BlockFilterChanged += OnBlockFilterChanged;
      // The lambda captures the configuration instance so Dispose can detach the handler from the
      // same object it was attached to.
      _filterChangedSubscription = Disposable.Create(() => configuration.BlockFilterChanged -= OnBlockFilterChanged);

      // The subscription is only created if TryObserveValueChanged succeeds; otherwise the field
      // stays null, so WasConnected keeps its initial value and Dispose must tolerate the missing
      // subscription.
      wasConnectedProvider.TryObserveValueChanged(OnWasConnectedChanged, out _vpnStatusChangedSubscription);
    }

    /// <summary>
    /// Handles received ValueEvents for BlockFilter and applies the new value to <see cref="FilterProvider"/>.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="x">The arguments of the value event with the new configuration value.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnBlockFilterChanged(object sender, ValueEventArgs<bool> x)
    {
      FilterProvider.IsEnabled = x.Value;
    }

    /// <summary>
    /// Handles received ValueEvents for WasConnected and applies the new value to <see cref="FilterProvider"/>.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="x">The arguments of the value event with the new WasConnected value.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnWasConnectedChanged(object sender, ValueEventArgs<Bool> x)
    {
      // Bool is converted to bool explicitly, as in the constructor, because the wrapped filter
      // exposes a plain bool.
      FilterProvider.WasConnected = (bool)x.Value;
    }

    /// <summary>
    /// Gets the block filter provider.
    /// </summary>
    private IBlockFilterPropertiesProvider FilterProvider
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => _filterProvider;
    }

    /// <summary>
    /// Gets or sets whether a block filter is enabled.
    /// </summary>
    public bool IsEnabled
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => FilterProvider.IsEnabled;
      // Writes go straight to the wrapped filter and are overwritten by the next configuration
      // change event.
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => FilterProvider.IsEnabled = value;
    }

    /// <summary>
    /// Gets or sets whether a connection was established.
    /// </summary>
    public bool WasConnected
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => FilterProvider.WasConnected;
      [MethodImpl(MethodImplOptions.NoInlining)]
      set => FilterProvider.WasConnected = value;
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      _filterChangedSubscription.Dispose();
      // Null-conditional because the status subscription may never have been created; the
      // block-filter subscription always exists after construction.
      _vpnStatusChangedSubscription?.Dispose();
    }
  }
}
