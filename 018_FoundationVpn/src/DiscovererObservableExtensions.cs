using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Reactive;
using Foundation.Vpn.ServiceDiscovery;

namespace Foundation.Vpn
{
	/// <summary>
	/// The configurations a discoverer tells as it changes them, as a stream.
	/// </summary>
	public static class DiscovererObservableExtensions
	{
		public static IObservable<TEntity> GetObservable<TEntity>(this IServiceConfigurationDiscoverer<TEntity> discoverer)
		{
			Check.NotNull(discoverer, nameof(discoverer));

			return new ConfigurationObservable<TEntity>(discoverer);
		}

		/// <summary>
		/// Holds the discoverer's event only while someone observes.
		/// </summary>
		private sealed class ConfigurationObservable<TEntity> : SubscriberCountAwareObservable<TEntity>
		{
			private readonly IServiceConfigurationDiscoverer<TEntity> mDiscoverer;

			public ConfigurationObservable(IServiceConfigurationDiscoverer<TEntity> discoverer)
			{
				mDiscoverer = discoverer;
			}

			protected override void FirstObserverSubscribed(IObserver<TEntity> observer)
			{
				mDiscoverer.ConfigurationChanged += OnConfigurationChanged;
				base.FirstObserverSubscribed(observer);
			}

			protected override void LastObserverUnsubscribed(IObserver<TEntity> observer)
			{
				mDiscoverer.ConfigurationChanged -= OnConfigurationChanged;
				base.LastObserverUnsubscribed(observer);
			}

			private void OnConfigurationChanged(object sender, ValueEventArgs<TEntity> e) => Push(e.Value);
		}
	}
}
