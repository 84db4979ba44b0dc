using System;
using System.Collections.Generic;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Premium;
using Xunit;

namespace Velbelor.Tests.Analytics
{
	public class PremiumTests
	{

		private static SubscriptionStatus Status(params Package[] packages) => new SubscriptionStatus { IsAnonymous = false, Packages = packages };

		private static Package Package(PackageId id, double daysLeft, bool lifetime = false) =>
			new Package { Id = id, ExpirationDate = DateTime.UtcNow.AddDays(daysLeft), IsLifetime = lifetime };

		private static (UserStatus, Valuable<SubscriptionStatus>) Create(SubscriptionStatus status)
		{
			var subscription = Valuable.Create(status);
			var catalog = new TestValueCatalog();
			catalog.Values["SubscriptionStatus"] = subscription;
			return (new UserStatus(catalog), subscription);
		}

		[Fact]
		public void StatusIsReadFromThePackagesAndTheirExpiry()
		{
			var (active, _) = Create(Status(Package(PackageId.Premium, 30)));
			Assert.True(active.IsPremium);
			Assert.False(active.IsLifetime);
			Assert.False(active.IsBusiness);
			Assert.False(active.IsAnonymous);

			var (expired, _) = Create(Status(Package(PackageId.Premium, -1), Package(PackageId.Business, -1)));
			Assert.False(expired.IsPremium);
			Assert.False(expired.IsBusiness);

			var (lifetime, _) = Create(Status(Package(PackageId.Premium, -365, lifetime: true)));
			Assert.True(lifetime.IsPremium);
			Assert.True(lifetime.IsLifetime);

			var (teams, _) = Create(Status(Package(PackageId.Teams, 5)));
			Assert.True(teams.IsBusiness);
			Assert.False(teams.IsPremium);

			var (anonymous, _) = Create(SubscriptionStatus.Undefined);
			Assert.True(anonymous.IsAnonymous);
			Assert.False(anonymous.IsPremium);
		}

		[Fact]
		public void ASubscriptionChangeClearsTheCachedStatusAndTellsListeners()
		{
			var (status, subscription) = Create(Status());
			Assert.False(status.IsPremium);
			var changes = 0;
			status.StatusChanged += (s, e) => changes++;

			subscription.Value = Status(Package(PackageId.Premium, 30));

			Assert.Equal(1, changes);
			Assert.True(status.IsPremium);
		}

		[Fact]
		public void IsPremiumValueFollowsTheUserStatus()
		{
			var (status, subscription) = Create(Status());
			var catalog = new TestValueCatalog();
			var isPremium = Valuable.Create(Bool.False);
			catalog.Values["is premium"] = isPremium;
			new IsPremiumSubscriptionValuableSynchronizer(status, catalog).Initialize();
			Assert.False((bool)isPremium.Value);

			subscription.Value = Status(Package(PackageId.Premium, 30));
			Assert.True((bool)isPremium.Value);

			subscription.Value = Status(Package(PackageId.Premium, -1));
			Assert.False((bool)isPremium.Value);
		}
	}
}
