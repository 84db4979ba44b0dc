using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Features;
using Foundation.Common.Features.Fluent;
using Foundation.Common.Features.Toggling;
using Foundation.Vpn;
using Foundation.Vpn.Features;
using Foundation.Vpn.Features.Validators;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Experiments;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public class FeaturesTests
	{

		private sealed class Experiments : IServiceConfigurationDiscoverer<ExperimentsToggles>
		{
			public event EventHandler<ValueEventArgs<ExperimentsToggles>> ConfigurationChanged;

			public ExperimentsToggles DefaultConfiguration { get; } = new ExperimentsToggles();

			public Task<ExperimentsToggles> QueryConfigurationAsync(VpnLocation location, CancellationToken cancellationToken) => Task.FromResult(DefaultConfiguration);

			public void Change(ExperimentsToggles toggles) => ConfigurationChanged?.Invoke(this, new ValueEventArgs<ExperimentsToggles>(toggles));
		}

		private sealed class Toggles : IFeatureToggleCatalog
		{
			public IEnumerable<IFeatureToggle> GetFeatureToggles()
			{
				yield return FeatureToggle.Enable("FastConnect").When(ConditionFactory.ExperimentIsEnabled("fast_connect"));
				yield return FeatureToggle.Enable("FastReconnect").When(ConditionFactory.FeatureAvailable("FastConnect"));
			}
		}

		[Fact]
		public void ToggleFollowsItsExperimentAndTellsTheChange()
		{
			var experiments = new Experiments();
			IServiceRegistry registry = new ServiceRegistryBuilder(new TestProductInstance()).Initialize().RegisterBasicServices()
				.AddToRegistry(new FeaturesModule())
				.AddToRegistry(ServiceModule.Create(r =>
				{
					r.RegisterInstance(typeof(IServiceConfigurationDiscoverer<ExperimentsToggles>), experiments);
					r.AppendToSingletonCollection(typeof(IFeatureToggleCatalog), typeof(Toggles));
				}))
				.Build();
			var features = registry.GetInstance<IFeatureManager>();
			var changes = new List<(FeatureKey, bool)>();
			features.FeatureChanged += (s, e) => changes.Add((e.FeatureKey, e.IsFeatureEnabled));

			Assert.False(features.IsFeatureEnabled("FastConnect"));
			Assert.False(features.IsFeatureEnabled("FastReconnect"));
			Assert.False(features.IsFeatureEnabled("Unknown"));

			experiments.Change(new ExperimentsToggles { ["fast_connect"] = "True" });

			Assert.True(features.IsFeatureEnabled("FastConnect"));
			Assert.True(features.IsFeatureEnabled("FastReconnect"));
			Assert.Contains(((FeatureKey)"FastConnect", true), changes);
			registry.Dispose();
		}

		[Fact]
		public void ALoopThroughThreeFeaturesIsRejected()
		{
			var toggles = new IFeatureToggle[]
			{
				FeatureToggle.Enable("A").When(ConditionFactory.FeatureAvailable("B")),
				FeatureToggle.Enable("B").When(ConditionFactory.FeatureAvailable("C")),
				FeatureToggle.Enable("C").When(ConditionFactory.FeatureAvailable("A")),
			};

			Assert.False(new RecursionFeatureToggleValidator().Validate(toggles, out _));
		}
	}
}
