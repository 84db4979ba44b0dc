/*
 * Resolves registry feature conditions by opening the condition's key read-only for a single call
 * and reading the named boolean value. The container is disposed as soon as the value has been
 * read.
 */
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence.Registry;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;

namespace Foundation.Vpn.Features.ConditionResolvers
{
	internal sealed class RegistryFeatureConditionResolver : IFeatureConditionResolver
	{
		public bool CanProcess(IFeatureCondition condition)
		{
			return condition is RegistryFeatureCondition;
		}

		public bool Resolve(IFeatureCondition condition)
		{
			RegistryFeatureCondition registryFeatureCondition = Check.OfType<IFeatureCondition, RegistryFeatureCondition>(condition, "condition");
			// A key that cannot be opened makes the constructor throw rather than quietly yield false.
			using (RegistryDataContainer registryDataContainer = new RegistryDataContainer(new RegistryWatchPool(), RegistryDataContainer.OpenKey(registryFeatureCondition.RegistryKey, readOnly: true), isReadOnly: true))
			{
				// A value that is missing or cannot be read as a bool resolves to false, just like
				// a stored false.
				return registryDataContainer.TryRead<bool>(registryFeatureCondition.Name, out var value) && value;
			}
		}
	}
}
