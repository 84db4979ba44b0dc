/*
 * Holds the app's view of subscription products and the user's subscription status, starting from
 * built-in defaults and replacing them with data fetched through IApiClient. The constructor seeds
 * both values and starts two background refreshes. One stores the queried configuration in the
 * ValueProviderAggregator and rebuilds AvailableProducts from its product list; the other stores
 * the queried status there and wraps it in a SubscriptionInfo. Each property setter raises its
 * matching event, and both events subscribe and unsubscribe without locks. A single-slot semaphore
 * keeps status refreshes from overlapping, and Dispose disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Vpn.Api;
using Foundation.Common.Threading;
using Velbelor.Windows.Sdk;
using Foundation.UnifiedApi;
using NLog;

namespace Velbelor.Windows.Services.Subscription
{
    internal sealed class SubscriptionService : Velbelor.Windows.Services.Subscription.ISubscriptionService, JLAOCMGDLGFONELLBGGNPIJPKLBFGLNHILLJ, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created with one slot in the constructor and used only by UpdateSubscriptionInfo with a
        /// zero timeout, so a call that arrives while another refresh runs returns at once instead
        /// of waiting.
        /// </summary>
        private readonly SemaphoreSlim               _updateLock;
        private          ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>

                       _availableProducts;
        private          Velbelor.Windows.Services.Subscription.SubscriptionInfo

                       _subscriptionInfo;
        /// <summary>
        /// Backing delegates for the two events. The accessors below replace each one whole through
        /// compare-exchange, and the raising methods read each once.
        /// </summary>
        private ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> _availableProductsChanged;
        private ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo>
            _subscriptionInfoChanged;
        private readonly IApiClient _apiClient;
        private readonly ValueProviderAggregator
            _valueProviderAggregator;

public event ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> AvailableProductsChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
add
          
            {
                // Lock-free subscribe: read the current delegate, build a combined one, and
                // publish it only if the field still holds what was read. If another thread
                // swapped it meanwhile, CompareExchange returns that newer delegate and the loop
                // combines onto it, so no handler is lost. Example: A reads null, B installs h2,
                // A's exchange returns h2 instead of null, and A retries and installs h2+h1.
                ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> current = _availableProductsChanged;
                ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> previous;
                do
                {
                    previous = current;
                    ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> combined =
                        (ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>>)
                        Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _availableProductsChanged, combined, previous);
                } while (current != previous);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
remove
        
            {
                // Same retry loop for removal. Delegate.Remove returns its input unchanged when
                // value is not in the list, and null once the last handler is gone.
                ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> current = _availableProductsChanged;
                ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> previous;
                do
                {
                    previous = current;
                    ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>> remaining =
                        (ValueEventHandler<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>>)
                        Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _availableProductsChanged, remaining, previous);
                } while (current != previous);
            }
        }

        public event ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo>
            SubscriptionInfoChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)] add
            {
                // Same compare-exchange pattern as AvailableProductsChanged, applied to the
                // SubscriptionInfo delegate.
                ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> current =
                    _subscriptionInfoChanged;
                ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> previous;
                do
                {
                    previous = current;
                    ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> combined =
                        (ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo>)
                        Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _subscriptionInfoChanged, combined, previous);
                } while (current != previous);
            }
            [MethodImpl(MethodImplOptions.NoInlining)] remove
            {
                ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> current =
                    _subscriptionInfoChanged;
                ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> previous;
                do
                {
                    previous = current;
                    ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo> remaining =
                        (ValueEventHandler<Velbelor.Windows.Services.Subscription.SubscriptionInfo>)
                        Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _subscriptionInfoChanged, remaining, previous);
                } while (current != previous);
            }
        }
        private IApiClient ApiClient
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return _apiClient;
            }
        }
        private ValueProviderAggregator ValueProviderAggregator
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get
            {
                return _valueProviderAggregator;
            }
        }

        public Foundation.Common.Rpc.Subscription.SubscriptionConfiguration SubscriptionConfiguration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get
            {
                // Reads the value held by the aggregator, not a field of this class, so before the
                // first successful configuration refresh it returns whatever the aggregator
                // already held.
                return ValueProviderAggregator.SubscriptionConfiguration.Value;
            }
        }
        public Velbelor.Windows.Services.Subscription.SubscriptionInfo SubscriptionInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _subscriptionInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                // Skips the event when the new value compares equal with ==. Whether that is
                // reference or value equality depends on SubscriptionInfo's operator.
                if (_subscriptionInfo == value)
                {
                    return;
                }
                _subscriptionInfo = value;
                OnSubscriptionInfoChanged(value);
            }
        }
        public ICollection<Velbelor.Windows.Services.Subscription.ProductInfo> AvailableProducts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _availableProducts;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                // There is no equality check here, so every assignment raises
                // AvailableProductsChanged, including a refresh that yields the same products.
                _availableProducts = value;
                OnAvailableProductsChanged(
                    value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SubscriptionService(IApiClient apiClient, ValueProviderAggregator valueProviderAggregator)
        {
            _updateLock = new SemaphoreSlim(1, 1);
            _apiClient = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(apiClient, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6004));
            _valueProviderAggregator = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(valueProviderAggregator, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(680));
            // Defaults are set before the background tasks start, so both getters have values as
            // soon as construction ends. They keep those values if the queries fail.
            _availableProducts = CreateDefaultProducts();
            _subscriptionInfo = CreateDefaultSubscriptionInfo();
            // The returned tasks are not stored, and the refreshes may finish before any handler
            // subscribes. Consumers should read the properties after subscribing rather than rely
            // only on the events.
            Task.Run(new Func<Task>(UpdateSubscriptionConfiguration));
            Task.Run(new Func<Task>(UpdateSubscriptionInfo));
        }

        public async Task UpdateSubscriptionConfiguration()
        {
            await new SwitchToThreadPool();
            try
            {
                Foundation.Common.Rpc.Subscription.SubscriptionConfiguration configuration =
                    await ApiClient.QuerySubscriptionConfiguration();
                // The configuration is published to the aggregator before the products are
                // rebuilt, so an AvailableProductsChanged handler that reads
                // SubscriptionConfiguration sees the matching configuration.
                ValueProviderAggregator.SubscriptionConfiguration.Value = configuration;
                // Each server product becomes one ProductInfo, in server order. ToArray takes a
                // snapshot, so the published collection is not a query re-run on each enumeration.
                // An exception here is logged below and leaves AvailableProducts unchanged, even
                // though the aggregator may already hold the new configuration.
                AvailableProducts =
                    (from product in configuration.Products select new Velbelor.Windows.Services.Subscription.ProductInfo(product)).ToArray();
            }
            catch (Exception ex)
            {
                // Every exception type is caught, so the task the constructor starts for this
                // method does not fault from here.
                Logger.Error(ex, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(
                                                               11920));
            }
        }

        public async Task UpdateSubscriptionInfo()
        {
            // With a zero timeout, a call made while another refresh holds the slot returns
            // immediately and does no work. The return sits before the try, so the finally never
            // releases a slot that was not taken.
            if (!await _updateLock.WaitAsync(0)) return;
            try
            {
                // The switch comes after the slot is taken and inside the try, so the finally
                // still releases the slot if anything from here on throws.
                await new SwitchToThreadPool();
                Foundation.Common.Rpc.Subscription.SubscriptionStatus status = await ApiClient.QuerySubscription();
                // The status goes to the aggregator before SubscriptionInfo is set, so
                // SubscriptionInfoChanged handlers see the aggregator already updated.
                ValueProviderAggregator.SubscriptionStatus.Value = status;
                SubscriptionInfo = new Velbelor.Windows.Services.Subscription.SubscriptionInfo(status);
            }
            catch (UnifiedApiException ex)
            {
                // Only UnifiedApiException is caught here. Any other exception faults the returned
                // task after the finally releases the slot.
                Logger.Error(ex, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12008));
            }
            finally
            {
                // Releasing in finally keeps the single slot free for the next refresh, even when
                // the query throws.
                _updateLock.Release();
            }
        }

        public void Dispose()
        {
            // Only the semaphore is disposed. Event subscriptions and the injected dependencies
            // are left as they are.
            _updateLock.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Velbelor.Windows.Services.Subscription.SubscriptionInfo CreateDefaultSubscriptionInfo()
        {
            return new Velbelor.Windows.Services.Subscription.SubscriptionInfo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ICollection<Velbelor.Windows.Services.Subscription.ProductInfo> CreateDefaultProducts()
        {
            // Three built-in products stay in use until the first successful configuration query:
            // a one-month plan, a twelve-month plan with a SavePercent value, and a one-month plan
            // flagged by IsOptionTrial. The first and third take PriceTotal from the same call.
            // The first also uses that call for PricePerMonth, so its monthly and total prices are
            // equal, as a one-month duration implies.
            return new Velbelor.Windows.Services.Subscription.ProductInfo[]
            {
                new Velbelor.Windows.Services.Subscription.ProductInfo
                {
                    Id = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6026),
                    DurationMonths = 1,
                    PricePerMonth = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6052),
                    PriceTotal = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6052),
                    IsOptionTrial = false,
                    SavePercent = string.Empty,
                    LinkToWeb = new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6068))
                },
                new Velbelor.Windows.Services.Subscription.ProductInfo
                {
                    Id = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6140),
                    DurationMonths = 12,
                    PricePerMonth = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6164),
                    PriceTotal = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6178),
                    IsOptionTrial = false,
                    SavePercent = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6194),
                    LinkToWeb = new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6204))
                },
                new Velbelor.Windows.Services.Subscription.ProductInfo
                {
                    Id = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6276),
                    DurationMonths = 1,
                    PricePerMonth = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6312),
                    PriceTotal = OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6052),
                    IsOptionTrial = true,
                    SavePercent = string.Empty,
                    LinkToWeb = new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6320))
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAvailableProductsChanged(
            ICollection<Velbelor.Windows.Services.Subscription.ProductInfo> availableProducts)
        {
            // The null-conditional reads the field once, so a handler removed on another thread
            // between the check and the call cannot cause a null dereference. Handlers run
            // synchronously on the thread that ran the setter.
            _availableProductsChanged?.Invoke(this, new ValueEventArgs<ICollection<Velbelor.Windows.Services.Subscription.ProductInfo>>(availableProducts));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSubscriptionInfoChanged(Velbelor.Windows.Services.Subscription.SubscriptionInfo subscriptionInfo)
        {
            // Same single read of the delegate as above. Handlers run synchronously on the thread
            // that ran the setter, and only when the SubscriptionInfo setter saw a different
            // value.
            _subscriptionInfoChanged?.Invoke(this, new ValueEventArgs<Velbelor.Windows.Services.Subscription.SubscriptionInfo>(subscriptionInfo));
        }
    }
}
