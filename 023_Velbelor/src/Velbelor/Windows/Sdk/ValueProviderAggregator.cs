/*
 * Gathers five named value providers supplied through constructor injection and exposes each as an
 * IValuable view through a read-only property. The constructor checks each provider for null,
 * converts it to IValuable<T> and stores it in a readonly field.
 */
namespace Velbelor.Windows.Sdk {
  using Foundation.Common;
  using Foundation.Common.Data;
  using Foundation.Common.Rpc.Subscription;
  using Foundation.Extensions;
  using Foundation.Vpn.Sdk;
  
  public class ValueProviderAggregator {
    private readonly IValuable<Bool> wasConnected;
    private readonly IValuable<string> virtualLocation;
    private readonly IValuable<SubscriptionStatus> subscriptionStatus;
    private readonly IValuable<SubscriptionConfiguration> subscriptionConfiguration;
    private readonly IValuable<Bool> reconnectAutomatically;
    
    
    /// <summary>
    /// Each KeyAttribute picks a provider by name, which lets the container tell apart the two
    /// IValueProvider&lt;Bool&gt; parameters, WasConnected and ReconnectAutomatically.
    /// </summary>
    public ValueProviderAggregator([IoC.KeyAttribute("WasConnected")] IValueProvider<Bool> wasConnected, [IoC.KeyAttribute("VirtualLocation")] IValueProvider<string> virtualLocation, [IoC.KeyAttribute("SubscriptionStatus")] IValueProvider<SubscriptionStatus> subscriptionProvider, [IoC.KeyAttribute("SubscriptionConfiguration")] IValueProvider<SubscriptionConfiguration> subscriptionConfigurationProvider, [IoC.KeyAttribute("ReconnectAutomatically")] IValueProvider<Bool> reconnectAutomaticallyProvider) {
      // EnsureNotNull checks only the provider itself; the as conversion then gives null for a
      // provider that does not also implement IValuable<T>, so any property here can return null.
      this.wasConnected = (wasConnected. EnsureNotNull<IValueProvider<Bool>>("FGONACABHONGIDAOLGMJFCCALMGIAEKGIKAD") as IValuable<Bool>);
      this.virtualLocation = (virtualLocation. EnsureNotNull<IValueProvider<string>>("KKEOHNGFBEJJOKDJHGGNBPFBJDBFINIKNBIO") as IValuable<string>);
      subscriptionStatus = (subscriptionProvider. EnsureNotNull<IValueProvider<SubscriptionStatus>>("FOENGCJFBDHGIKCOMDNCNAHENMPALPHMCADC") as IValuable<SubscriptionStatus>);
      subscriptionConfiguration = (subscriptionConfigurationProvider. EnsureNotNull<IValueProvider<SubscriptionConfiguration>>("FKFFGPJNJHEBOAICJHCEENMJBECOEAADHLFE") as IValuable<SubscriptionConfiguration>);
      reconnectAutomatically = (reconnectAutomaticallyProvider. EnsureNotNull<IValueProvider<Bool>>("HDHDHCPNHNPKADFJNICMAJIOLGJLKAHELFKK") as IValuable<Bool>);
    }
    
    /// <summary>
    /// Each getter returns the stored reference itself, so every caller shares one instance per
    /// value, and that reference never changes after construction.
    /// </summary>
    public IValuable<Bool> WasConnected { get { return wasConnected; } }

    public IValuable<string> VirtualLocation { get { return virtualLocation; } }

    public IValuable<SubscriptionStatus> SubscriptionStatus { get { return subscriptionStatus; } }

    public IValuable<SubscriptionConfiguration> SubscriptionConfiguration { get { return subscriptionConfiguration; } }

    public IValuable<Bool> ReconnectAutomatically { get { return reconnectAutomatically; } } 
  }
}
