/*
 * Resolves quirk feature conditions to the boolean stored under the condition's key.
 */
using Foundation.Annotations;
using Foundation.Common.Debugging;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;

namespace Foundation.Vpn.Features.ConditionResolvers
{
	internal sealed class QuirkFeatureConditionResolver : IFeatureConditionResolver
	{
		public bool CanProcess(IFeatureCondition condition)
		{
			return condition is QuirkFeatureCondition;
		}

		public bool Resolve(IFeatureCondition condition)
		{
			QuirkFeatureCondition quirkFeatureCondition = Check.OfType<IFeatureCondition, QuirkFeatureCondition>(condition, "condition");
			// A null or empty SectionName uses the root Quirks container, and any other name uses
			// that named section.
			QuirkContainer quirkContainer = ((!string.IsNullOrEmpty(quirkFeatureCondition.SectionName)) ? Quirks.Instance[quirkFeatureCondition.SectionName] : Quirks.Instance);
			return quirkContainer.Get<bool>(quirkFeatureCondition.Key).Value;
		}
	}
}
