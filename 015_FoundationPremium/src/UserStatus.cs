/*
 * Reports whether the user has active premium, lifetime, business or teams packages, and whether
 * they are anonymous, by reading a subscription status provider taken from the catalog. Each
 * package answer is cached in a ValueHolder that is built lazily on first read and installed with
 * compare-exchange, so concurrent readers settle on one holder without locks. For an active,
 * non-lifetime package the holder forgets its value at the package's expiration, so the next read
 * re-evaluates. A subscription change drops and disposes every cached holder, then raises
 * StatusChanged.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using NLog;
using System;
using System.Globalization;
using System.Threading;

namespace Foundation.Premium
{
	internal sealed class UserStatus : IUserStatus, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private readonly IDisposable _isPremiumBinding;
		private ValueHolder _isPremiumStatus;
		private ValueHolder _isLifetimeStatus;
		private ValueHolder _isBusinessStatus;
		private ValueHolder _isTeamsStatus;

		public UserStatus(IValueProviderCatalog valueProviderCatalog)
		{
			Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

			Subscription = valueProviderCatalog.Get<SubscriptionStatus>(nameof(SubscriptionStatus));
			Subscription.TryObserveValueChanged(HandleSubscriptionStatusChanged, out _isPremiumBinding);
		}

		public event EventHandler StatusChanged;
		
		public IValueProvider<SubscriptionStatus> Subscription { get; }

		public bool IsPremium => GetPackageStatus(ref _isPremiumStatus, PackageId.Premium, x => !x.HasExpired);
		public bool IsLifetime => GetPackageStatus(ref _isLifetimeStatus, PackageId.Premium, x => !x.HasExpired && x.IsLifetime);
		/// <summary>
		/// Business and Teams are cached separately; Teams is evaluated only when Business is
		/// false.
		/// </summary>
		public bool IsBusiness => GetPackageStatus(ref _isBusinessStatus, PackageId.Business, x => !x.HasExpired) || GetPackageStatus(ref _isTeamsStatus, PackageId.Teams, x => !x.HasExpired);
		public bool IsAnonymous => GetAnonymousStatus();

		public void Dispose()
		{
			_isPremiumBinding?.Dispose();
			_isPremiumStatus?.Dispose();
			_isLifetimeStatus?.Dispose();
			_isBusinessStatus?.Dispose();
			_isTeamsStatus?.Dispose();
		}
		
		private bool GetPackageStatus(ref ValueHolder statusHolder, PackageId id, Func<Package, bool> evaluator)
		{
			// An existing holder whose value is null (expired, or never set) falls through to
			// recomputation below.
			var holder = Interlocked.CompareExchange(ref statusHolder, default, default);
			while (true)
			{
				if (holder is not null)
				{
					object value = holder.Value;
					if (Box.IsTrue(value)) return true;
					if (Box.IsFalse(value)) return false;
				}

				var package = Subscription.Value.FindPackage(id);
				bool status = package is not null && evaluator(package);

				// Negative results and lifetime packages get MaxValue, so they start no timer and
				// stay cached until the subscription changes.
				var newHolder = new ValueHolder(Box.Create(status), status && !package.IsLifetime ? package.ExpirationDate : DateTime.MaxValue);
				var previousHolder = Interlocked.CompareExchange(ref statusHolder, newHolder, holder);
				// Only the thread whose holder was installed returns; a loser disposes its own
				// timer and retries with the winner's holder.
				if (ReferenceEquals(previousHolder, holder))
				{
					previousHolder?.Dispose();
					return status;
				}

				newHolder.Dispose();
				holder = previousHolder;
			}
		}
		
		private bool GetAnonymousStatus()
		{
			return Subscription.Value.IsAnonymous;
		}

		private void HandleSubscriptionStatusChanged(object sender, ValueEventArgs<SubscriptionStatus> args)
		{
			Logger.Trace(CultureInfo.InvariantCulture, $"Subscription status changed: <{args.Value.IsAnonymous}>");
			// Caches are cleared before the event fires, so handlers that read the properties get
			// freshly computed values.
			Interlocked.Exchange(ref _isPremiumStatus, default)?.Dispose();
			Interlocked.Exchange(ref _isLifetimeStatus, default)?.Dispose();
			Interlocked.Exchange(ref _isBusinessStatus, default)?.Dispose();
			Interlocked.Exchange(ref _isTeamsStatus, default)?.Dispose();
			EventHandlerExtensions.SafeInvoke(StatusChanged, this, EventArgs.Empty);
		}

		private sealed class ValueHolder : IDisposable
		{
			private static readonly TimeSpan MaxExpirationDelay = TimeSpan.FromHours(6d);

			private readonly Timer _expirationTimer;
			private object _value;

			public ValueHolder(object value, DateTime expirationDate)
			{
				var now = DateTime.UtcNow;
				// An already passed expiration leaves the value null, so every read recomputes.
				if (now >= expirationDate) return;

				_value = value;
				if (now < expirationDate && expirationDate != DateTime.MaxValue)
				{
					var delay = expirationDate - now;
					// Example: an expiration 30 hours away fires after 6 hours and clears the
					// value; the next read builds a holder with about 24 hours left.
					if (delay > MaxExpirationDelay)
					{
						delay = MaxExpirationDelay;
					}

					_expirationTimer = new Timer(HandleExpired);
					_expirationTimer.Change(delay, Timeout.InfiniteTimeSpan);
				}
			}

			public object Value => Interlocked.CompareExchange(ref _value, null, null);

			public void Dispose()
			{
				_expirationTimer?.Dispose();
			}

			private void HandleExpired(object state)
			{
				Interlocked.Exchange(ref _value, null);
			}
		}
	}
}
