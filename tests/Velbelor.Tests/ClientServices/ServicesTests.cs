using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Serialization;
using Foundation.Common.Data;
using Foundation.Vpn;
using Foundation.Vpn.BandwidthLimit;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Common;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VpnOptions;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Services.VirtualLocation;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.FirstRun;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using Velbelor.Windows.Services.Subscription;
using Xunit;

namespace Velbelor.Tests.ClientServices
{
	public class ServicesTests
	{
		[Fact]
		public void PremiumComesFromAnUnexpiredPackageOfASignedInUser()
		{
			var soon = DateTime.UtcNow.AddDays(3);
			var packages = new[]
			{
				new Package { ExpirationDate = DateTime.UtcNow.AddDays(-1) },
				new Package { ExpirationDate = DateTime.UtcNow.AddDays(30) },
				new Package { ExpirationDate = soon },
			};
			var premium = new SubscriptionInfo(new SubscriptionStatus { IsAnonymous = false, Login = "a@b.c", Packages = packages });
			Assert.Equal(UserType.Premium, premium.UserType);
			// The package that runs out first gives the date.
			Assert.Equal(soon, premium.ExpirationDate);
			Assert.Equal("a@b.c", premium.Email);

			var anonymous = new SubscriptionInfo(new SubscriptionStatus { IsAnonymous = true, Login = "x", Packages = packages });
			Assert.Equal(UserType.Free, anonymous.UserType);
			Assert.Equal(string.Empty, anonymous.Email);
			Assert.Equal(UserType.Free, new SubscriptionInfo(new SubscriptionStatus { IsAnonymous = false, Packages = new[] { packages[0] } }).UserType);
		}

		[Fact]
		public void BandwidthStatesFollowUsageNotificationsAndReset()
		{
			// As ServicesModule.OnInitialized does: the state is stored through BitCodec.
			BitCodec.RegisterCodec(BitCodec.CreateEnumCodec<BandwidthLimitState>());
			var user = new User { UserType = UserType.Free };
			var events = new Events();
			var daily = new Daily { Status = new BandwidthStatus { Limit = 100, Consumed = 60 } };
			var watcher = new Watcher();
			var service = new BandwidthService(new MemoryDataContainer(), user, events, daily, watcher);
			Await(() => service.BandwidthLimitState == BandwidthLimitState.Reached50Limit);

			events.Raise(new BandwidthNotificationData { NotificationType = BandwidthNotificationType.Bandwidth, Usage = 80 });
			Assert.Equal(BandwidthLimitState.Reached80Limit, service.BandwidthLimitState);
			events.Raise(new BandwidthNotificationData { NotificationType = BandwidthNotificationType.BandwidthBlocked });
			Assert.Equal(BandwidthLimitState.Reached100Limit, service.BandwidthLimitState);
			events.Raise(new BandwidthNotificationData { NotificationType = BandwidthNotificationType.BandwidthAvailable });
			Assert.Equal(BandwidthLimitState.Limited, service.BandwidthLimitState);

			// A reset queries the day's usage again.
			daily.Status = new BandwidthStatus { Limit = 100, Consumed = 100, IsLimitReached = true };
			watcher.BandwidthReset(watcher, EventArgs.Empty);
			Await(() => service.BandwidthLimitState == BandwidthLimitState.Reached100Limit);

			user.UserType = UserType.Premium;
			events.Raise(new BandwidthNotificationData { NotificationType = BandwidthNotificationType.BandwidthBlocked });
			Assert.Equal(BandwidthLimitState.Unlimited, service.BandwidthLimitState);
		}

		[Fact]
		public async Task PrivacyPolicyPopupDatesComeFromTheExperimentOnTheFirstRunAfterUpdate()
		{
			var experiment = new Experiment { Key = "privacy_policy_update", Value = "{\"enable_popup_timestamp\":1600000000,\"policy_effective_timestamp\":1600086400}" };
			var withExperiment = new SubscriptionConfiguration { FeatureHint = new FeatureHint { Experiments = new[] { experiment } } };
			var data = new MemoryDataContainer();

			var info = await new PrivacyPolicyUpdateService(data, new Runs { AfterUpdate = true }, new Subscriptions(withExperiment)).QueryPrivacyPolicyUpdateInfo();
			Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1600000000), info.EnableDate);
			Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1600086400), info.EffectiveDate);
			Assert.Equal(DateTimeOffset.MinValue, info.LastShownDate);

			// Once shown, the date is kept for the next decision.
			var service = new PrivacyPolicyUpdateService(data, new Runs { AfterUpdate = true }, new Subscriptions(new SubscriptionConfiguration()));
			service.SetPrivacyPolicyPopupShown();
			info = await service.QueryPrivacyPolicyUpdateInfo();
			Assert.Equal(DateTimeOffset.MinValue, info.EnableDate);
			Assert.True(info.LastShownDate > DateTimeOffset.UtcNow.AddMinutes(-1));

			// Only the first run after an update asks at all.
			Assert.Same(PrivacyPolicyUpdateInfo.Default, await new PrivacyPolicyUpdateService(data, new Runs(), new Subscriptions(withExperiment)).QueryPrivacyPolicyUpdateInfo());
		}

		[Fact]
		public void AFreeUserStartsAndFallsBackOnTheDefaultLocation()
		{
			var stored = Valuable.Create("DE");
			var aggregator = new ValueProviderAggregator(Valuable.Create(Bool.False), stored, Valuable.Create(new SubscriptionStatus()), Valuable.Create(new SubscriptionConfiguration()), Valuable.Create(Bool.False), Valuable.Create(Bool.False));
			var user = new User { UserType = UserType.Premium };
			Assert.Equal("DE", new VirtualLocationService(new Locations(), new CountryNameResolver(), user, aggregator).CurrentLocation.Code);

			user.UserType = UserType.Free;
			var service = new VirtualLocationService(new Locations(), new CountryNameResolver(), user, aggregator);
			Assert.Null(service.CurrentLocation);

			user.UserType = UserType.Premium;
			service = new VirtualLocationService(new Locations(), new CountryNameResolver(), user, aggregator);
			user.Become(UserType.Free);
			Assert.Null(service.CurrentLocation);
			Assert.Equal(VpnLocation.Default.Code, stored.Value);
		}

		[Fact]
		public async Task UserSettingsReachTheVpnOptionsAndAutoConnect()
		{
			var settings = new UserSettingsService(new MemoryDataContainer());
			settings.TurnOnForUnsafeHotspots.Value = true;
			var options = new VelbelorVpnOptions();
			var autoConnect = new AutoConnect();
			var bandwidth = new Limit { BandwidthLimitState = BandwidthLimitState.Reached100Limit };
			var aggregator = new ValueProviderAggregator(Valuable.Create(Bool.False), Valuable.Create("DE"), Valuable.Create(new SubscriptionStatus()), Valuable.Create(new SubscriptionConfiguration()), Valuable.Create(Bool.False), Valuable.Create(Bool.False));
			using (var initializer = new VpnOptionsInitializer(bandwidth, options, autoConnect, settings, aggregator, Firewall.FirewallTests.CreateFirewall(new Firewall.FirewallTests.RecordingConsumer())))
			{
				initializer.Initialize();
				Assert.Equal((false, false, true, true), (autoConnect.IsEnabled, autoConnect.TurnOnForSafeHotspots, autoConnect.TurnOnForUnsafeHotspots, (bool)aggregator.ReconnectAutomatically.Value));
				Assert.True(await LeakPrevention(options));

				settings.PreventIPLeaks.Value = false;
				settings.TurnOnForSafeHotspots.Value = true;
				settings.ReconnectAutomatically.Value = false;
				bandwidth.BandwidthLimitStateChanged(bandwidth, new ValueEventArgs<BandwidthLimitState>(BandwidthLimitState.Limited));
				Assert.Equal((true, true, false), (autoConnect.IsEnabled, autoConnect.TurnOnForSafeHotspots, (bool)aggregator.ReconnectAutomatically.Value));
				Assert.False(await LeakPrevention(options));
			}
		}

		private static async Task<bool> LeakPrevention(IVelbelorVpnOptions options)
		{
			var builder = new VpnOptionsBuilder(null);
			await new VelbelorVpnConfigurator(new NoConfigurator(), options).ConfigureOptions(builder, CancellationToken.None);
			return builder.Build().EnableIPLeakPrevention;
		}

		private static void Await(Func<bool> condition)
		{
			Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));
		}

		private sealed class User : IUserService
		{
			public bool SignedIn { get; set; }
			public UserType UserType { get; set; }
			public event ValueEventHandler<bool> SignedInChanged;
			public event ValueEventHandler<UserType> UserTypeChanged;
			public void Become(UserType type) => UserTypeChanged(this, new ValueEventArgs<UserType>(UserType = type));
		}

		private sealed class Locations : IServiceConfigurationDiscoverer<VirtualLocationsSettings>
		{
			public event EventHandler<ValueEventArgs<VirtualLocationsSettings>> ConfigurationChanged;
			public VirtualLocationsSettings DefaultConfiguration => null;
			public Task<VirtualLocationsSettings> QueryConfigurationAsync(VpnLocation location, CancellationToken cancellationToken) => new TaskCompletionSource<VirtualLocationsSettings>().Task;
		}

		private sealed class Events : IBandwidthEvents
		{
			public event ValueEventHandler<BandwidthNotificationData> BandwidthNotification;
			public event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;
			public void Raise(BandwidthNotificationData data) => BandwidthNotification(this, new ValueEventArgs<BandwidthNotificationData>(data));
		}

		private sealed class Daily : IBandwidth24HoursService
		{
			public BandwidthStatus Status;
			public event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;
			public event ValueEventHandler<bool> IsEnabledChanged;
			public bool IsEnabled => true;
			public Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token = default) => Task.FromResult(Status);
			public Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token = default) => Task.FromResult(Status);
		}

		private sealed class Watcher : IBandwidthResetWatcher
		{
			public EventHandler BandwidthReset;
			event EventHandler IBandwidthResetWatcher.BandwidthReset { add => BandwidthReset += value; remove => BandwidthReset -= value; }
		}

		private sealed class AutoConnect : IAutoConnectPropertiesProvider
		{
			public bool IsEnabled { get; set; }
			public bool TurnOnForSafeHotspots { get; set; }
			public bool TurnOnForUnsafeHotspots { get; set; }
			public bool TurnOnForOtherNetworks { get; set; }
		}

		private sealed class Limit : IBandwidthService
		{
			public BandwidthLimitState BandwidthLimitState { get; set; }
			public ValueEventHandler<BandwidthLimitState> BandwidthLimitStateChanged;
			event ValueEventHandler<BandwidthLimitState> IBandwidthService.BandwidthLimitStateChanged { add => BandwidthLimitStateChanged += value; remove => BandwidthLimitStateChanged -= value; }
		}

		private sealed class NoConfigurator : IVpnConnectionConfigurator
		{
			public ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token) => default;
		}

		private sealed class Runs : IFirstRunService
		{
			public bool AfterUpdate;
			public bool FirstRun => AfterUpdate;
			public bool FirstRunAfterUpdate => AfterUpdate;
		}

		private sealed class Subscriptions : ISubscriptionServiceInternal
		{
			public Subscriptions(SubscriptionConfiguration configuration) => SubscriptionConfiguration = configuration;
			public SubscriptionConfiguration SubscriptionConfiguration { get; }
			public ICollection<ProductInfo> AvailableProducts => new ProductInfo[0];
			public SubscriptionInfo SubscriptionInfo => new SubscriptionInfo();
			public Task UpdateSubscriptionConfiguration() => Task.CompletedTask;
			public Task UpdateSubscriptionInfo() => Task.CompletedTask;
			public event ValueEventHandler<ICollection<ProductInfo>> AvailableProductsChanged;
			public event ValueEventHandler<SubscriptionInfo> SubscriptionInfoChanged;
		}
	}
}
