/*
 * Defines the feature key that UnifiedApiCustomHeaderInjector checks before adding the throttling
 * header.
 */
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// Representa las caracteristicas de api unificada en Feature Flags
	/// </summary>
	public static class UnifiedApiFeature
	{
		/// <summary>
		/// Se utilizo para desactivar los chequeos del serverside de throttling
		/// </summary>
		public static readonly FeatureKey UnifiedApiThrottlingDisable;

		static UnifiedApiFeature()
		{
			// Built once, in the static constructor, by explicit conversion from its string name.
			UnifiedApiThrottlingDisable = (FeatureKey) "UnifiedApiThrottlingDisable";
		}
	}
}
