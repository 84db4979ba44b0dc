/*
 * Answers channel and brand feature conditions by comparing them with the product instance given
 * at construction. CanProcess accepts only these two condition types, and Resolve throws
 * InvalidOperationException for any other type.
 */
using System;

using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Features.ConditionResolvers
{
	internal sealed class ProductInstanceFeatureConditionResolver : IFeatureConditionResolver
	{
		public ProductInstanceFeatureConditionResolver(IProductInstance productInstance)
		{
			Foundation.Annotations.Check.NotNull(productInstance, "productInstance");

			_productInstance = productInstance;
		}

		public bool CanProcess(IFeatureCondition condition)
		{
			return condition is ChannelFeatureCondition || condition is BrandFeatureCondition;
		}

		public bool Resolve(IFeatureCondition condition)
		{
			Foundation.Annotations.Check.NotNull(condition, "condition");

			if (condition is ChannelFeatureCondition channelFeatureCondition)
			{
				// Channel.Value is read on every call, so the comparison uses the instance's
				// channel at resolve time.
				return channelFeatureCondition.Channel == _productInstance.Channel.Value;
			}
			if (condition is BrandFeatureCondition brandFeatureCondition)
			{
				return brandFeatureCondition.Brand == _productInstance.Brand;
			}
			// Reached for any other condition type, so callers are expected to check CanProcess
			// before calling Resolve.
			throw new InvalidOperationException("Unknown condition type: " + condition.GetType()?.ToString());
		}

		private readonly IProductInstance _productInstance;
	}
}
