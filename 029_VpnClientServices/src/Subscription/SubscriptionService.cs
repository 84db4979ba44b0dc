/*
 * Keeps the product list and the subscription summary, starting from built-in defaults so the
 * getters have values before any API reply. The constructor starts both refreshes on background
 * tasks. UpdateSubscriptionConfiguration stores the configuration in the shared
 * ValueProviderAggregator and replaces the products. UpdateSubscriptionInfo stores the raw status
 * there too and builds a new SubscriptionInfo. A semaphore makes overlapping info refreshes return
 * at once instead of queuing. Change events are raised on the thread-pool thread that did the
 * refresh.
 */
namespace Velbelor.Windows.Services.Subscription
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using NLog;
	using Foundation.Common;
	using Foundation.Common.Rpc.Subscription;
	using Foundation.Common.Threading;
	using Foundation.Extensions;
	using Foundation.UnifiedApi;
	using Foundation.Vpn.Api;
	using Velbelor.Windows.Sdk;
	using Annotations = Foundation.Annotations;

	internal sealed class SubscriptionService : ISubscriptionService, ISubscriptionServiceInternal, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Count 1 with a zero-timeout wait acts as a non-blocking try-lock for
		/// UpdateSubscriptionInfo.
		/// </summary>
		private readonly SemaphoreSlim _updateSubscriptionInfoGuard = new SemaphoreSlim(1, 1);

		private ICollection<ProductInfo> _availableProducts;
		private SubscriptionInfo _subscriptionInfo;

		public SubscriptionService(IApiClient apiClient, ValueProviderAggregator valueProviderAggregator)
		{
			ApiClient = Annotations.Check.NotNull(apiClient, "apiClient");
			ValueProviderAggregator = Annotations.Check.NotNull(valueProviderAggregator, "valueProviderAggregator");

			_availableProducts = CreateDefaultProducts();
			_subscriptionInfo = CreateDefaultSubscriptionInfo();

			// Fire-and-forget: both refreshes run concurrently, and their failures are only logged
			// inside the methods.
			Task.Run(UpdateSubscriptionConfiguration);
			Task.Run(UpdateSubscriptionInfo);
		}

		public event ValueEventHandler<ICollection<ProductInfo>> AvailableProductsChanged;

		public event ValueEventHandler<SubscriptionInfo> SubscriptionInfoChanged;

		private IApiClient ApiClient { get; }

		private ValueProviderAggregator ValueProviderAggregator { get; }

		/// <summary>
		/// Read from the aggregator on every call, so it reflects whatever configuration was stored
		/// last.
		/// </summary>
		public SubscriptionConfiguration SubscriptionConfiguration => ValueProviderAggregator.SubscriptionConfiguration.Value;

		public SubscriptionInfo SubscriptionInfo
		{
			get => _subscriptionInfo;
			private set
			{
				// Uses SubscriptionInfo's value equality, so an identical refreshed summary raises
				// no event.
				if (_subscriptionInfo == value)
				{
					return;
				}

				_subscriptionInfo = value;
				OnSubscriptionInfoChanged(value);
			}
		}

		public ICollection<ProductInfo> AvailableProducts
		{
			get => _availableProducts;
			private set
			{
				// No equality check here, so every successful configuration query raises
				// AvailableProductsChanged, even if the products didn't change.
				_availableProducts = value;
				OnAvailableProductsChanged(value);
			}
		}

		public async Task UpdateSubscriptionConfiguration()
		{
			// Continues on the thread pool, so the API call and any event handlers run off the
			// caller's context.
			await new SwitchToThreadPool();

			try
			{
				var subscriptionConfiguration = await ApiClient.QuerySubscriptionConfiguration();
				ValueProviderAggregator.SubscriptionConfiguration.Value = subscriptionConfiguration;

				// ToArray takes a snapshot, so the exposed collection doesn't re-run the
				// projection on each enumeration.
				AvailableProducts = subscriptionConfiguration.Products.Select(x => new ProductInfo(x)).ToArray();
			}
			catch (Exception exception)
			{
				// Any failure is logged and swallowed. The previous products and configuration
				// stay in place.
				Logger.Error(exception, "Failed to query subscription configuration");
			}
		}

		public async Task UpdateSubscriptionInfo()
		{
			// If another refresh holds the guard, this call returns immediately and its task
			// completes without updating anything. For example, when UserService's startup call
			// overlaps the constructor's, one of them does nothing.
			if (!await _updateSubscriptionInfoGuard.WaitAsync(0))
			{
				return;
			}

			try
			{
				// The switch happens inside the try, so the finally block releases the guard
				// whatever fails afterwards.
				await new SwitchToThreadPool();

				var subscriptionStatus = await ApiClient.QuerySubscription();
				ValueProviderAggregator.SubscriptionStatus.Value = subscriptionStatus;

				SubscriptionInfo = new SubscriptionInfo(subscriptionStatus);
			}
			catch (UnifiedApiException e)
			{
				// Only UnifiedApiException is caught. Other exceptions fault the returned task,
				// but the guard is still released.
				Logger.Error(e, "Failed to update subscription information");
			}
			finally
			{
				_updateSubscriptionInfoGuard.Release();
			}
		}

		public void Dispose()
		{
			_updateSubscriptionInfoGuard.Dispose();
		}

		private static SubscriptionInfo CreateDefaultSubscriptionInfo()
		{
			return new SubscriptionInfo();
		}

		/// <summary>
		/// Hard-coded fallback list of three offers, shown until the configuration query succeeds.
		/// </summary>
		private static ICollection<ProductInfo> CreateDefaultProducts()
		{
			return new[]
			{
				new ProductInfo
				{
					Id = "btmonth1199",
					DurationMonths = 1,
					PricePerMonth = "$11.99",
					PriceTotal = "$11.99",
					IsOptionTrial = false,
					SavePercent = string.Empty,
					LinkToWeb = new Uri("https://get.velbelor.co/?bid=1872")
				},
				new ProductInfo
				{
					Id = "btyear3599",
					DurationMonths = 12,
					PricePerMonth = "$2.99",
					PriceTotal = "$35.99",
					IsOptionTrial = false,
					SavePercent = "75%",
					LinkToWeb = new Uri("https://get.velbelor.co/?bid=1874")
				},
				new ProductInfo
				{
					Id = "btmonth1199trial",
					DurationMonths = 1,
					PricePerMonth = "$0",
					PriceTotal = "$11.99",
					IsOptionTrial = true,
					SavePercent = string.Empty,
					LinkToWeb = new Uri("https://get.velbelor.co/?bid=1875")
				}
			};
		}

		private void OnAvailableProductsChanged(ICollection<ProductInfo> e)
		{
			// Raised synchronously on the thread that assigned AvailableProducts.
			AvailableProductsChanged?.Invoke(this, new ValueEventArgs<ICollection<ProductInfo>>(e));
		}

		private void OnSubscriptionInfoChanged(SubscriptionInfo e)
		{
			SubscriptionInfoChanged?.Invoke(this, new ValueEventArgs<SubscriptionInfo>(e));
		}
	}
}
