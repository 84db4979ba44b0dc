namespace Foundation.Common.Features.Fluent
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;

    using Toggling;
    using Toggling.Conditions;

    #endregion

    /// <summary>
    /// Represents a factory for creating new instances of the <see cref="FeatureAvailability"/> type.
    /// </summary>
    public static class ConditionFactory
    {
        #region Methods

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> for a specific <paramref name="featureKey"/>.
        /// </summary>
        /// <param name="featureKey">
        /// Specifies the corresponding feature that is deemed to be avaialble.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability FeatureAvailable(FeatureKey featureKey)
        {
            // The result depends on the state of another feature, through
            // InheritedFeatureCondition.
            return new FeatureAvailability(new InheritedFeatureCondition(featureKey));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> for evaluating an experiment.
        /// </summary>
        /// <param name="experimentKey">
        /// Specifies the corresponding experiment that is deemed to be avaialble.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability ExperimentIsEnabled(string experimentKey)
        {
            // EqualToTrue is the policy used when the experiment must be switched on.
            return new FeatureAvailability(new ExperimentFeatureCondition(experimentKey, ExperimentFeatureConditionPolicy.EqualToTrue));
        }

        /// <summary>
        /// This differs from ExperimentIsEnabled only by the Contains policy. The name suggests
        /// that only the key's presence is checked, but the policy's meaning is applied elsewhere.
        /// </summary>
        public static FeatureAvailability ExperimentDefined(string experimentKey)
        {
            return new FeatureAvailability(new ExperimentFeatureCondition(experimentKey, ExperimentFeatureConditionPolicy.Contains));
        }

        /// <summary>
        /// Creates a <see cref="FeatureAvailability"/> instance with a <see cref="QuirkFeatureCondition"/> for the specified <paramref name="key"/> name.
        /// </summary>
        /// <param name="sectionName">
        /// Name of the section to look for the quirk.
        /// </param>
        /// <param name="key">
        /// Specifies the quirk that needs to be true for the condition to be evaluated as true.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability QuirkIsTrue(string sectionName, string key)
        {
            // A null or empty key throws from the QuirkFeatureCondition constructor.
            return new FeatureAvailability(new QuirkFeatureCondition(sectionName, key));
        }

        /// <summary>
        /// Creates a <see cref="FeatureAvailability"/> instance with a <see cref="QuirkFeatureCondition"/> for the specified <paramref name="key"/> name.
        /// </summary>
        /// <param name="key">
        /// Specifies the quirk that needs to be true for the condition to be evaluated as true.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability QuirkIsTrue(string key)
        {
            // The section is passed as null, and the evaluator resolves it.
            return new FeatureAvailability(new QuirkFeatureCondition(null, key));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> for a specific <paramref name="registryKey"/> and <paramref name="name"/>.
        /// </summary>
        /// <param name="registryKey">
        /// Specifies the registry key to check for the given <paramref name="name"/>.
        /// </param>
        /// <param name="name">
        /// Specifies the registry flag that must be 1 to evaluate the condition to true.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability RegistryKeyIsTrue(string registryKey, string name)
        {
            // Both arguments must be non-empty, or the condition constructor throws.
            return new FeatureAvailability(new RegistryFeatureCondition(registryKey, name));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> for a specific <paramref name="channel"/>.
        /// </summary>
        /// <param name="channel">
        /// Specifies the corresponding build channel for which the feature will become available.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability ChannelIs(string channel)
        {
            return new FeatureAvailability(new ChannelFeatureCondition(channel));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> for a specific <paramref name="brand"/>.
        /// </summary>
        /// <param name="brand">
        /// Specifies the corresponding brand for which the feature will become available.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability BrandIs(string brand)
        {
            return new FeatureAvailability(new BrandFeatureCondition(brand));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> with a <see cref="ConstantFeatureCondition"/> having a value of <c>false</c>.
        /// </summary>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability Never()
        {            
            // The value always evaluates to false. It can be combined, for example with Always() |
            // Never(), to build a disjunction that is true.
            return new FeatureAvailability(new ConstantFeatureCondition(value: false));
        }

        /// <summary>
        /// Returns a prepared <see cref="FeatureAvailability"/> with a <see cref="ConstantFeatureCondition"/> having a value of <c>true</c>.
        /// </summary>
        /// <returns>
        /// Returns an instance of <see cref="FeatureAvailability"/>.
        /// </returns>
        public static FeatureAvailability Always()
        {            
            return new FeatureAvailability(new ConstantFeatureCondition(value: true));
        }

        /// <summary>
        /// The bitness is read once, when this method is called, and frozen into a constant. The
        /// value does not change while the process runs, so caching it here is consistent.
        /// </summary>
        public static FeatureAvailability Is64BitOperatingSystem()
        {
            return new FeatureAvailability(new ConstantFeatureCondition(Environment.Is64BitOperatingSystem));
        }
        #endregion
    }
}
