using Foundation.Annotations;
using System;

namespace Foundation.Common.Features.Toggling.Conditions
{
    /// <summary>
    /// Represents a feature evaluation condition that is satisfied if a value stored in the quirks section is true.
    /// </summary>
    public sealed class QuirkFeatureCondition : IFeatureCondition
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuirkFeatureCondition"/> class with the given key.
        /// </summary>
        /// <param name="sectionName">The name of the section to look for the key</param>
        /// <param name="key">Key name to test from the section</param>
        public QuirkFeatureCondition(string sectionName, string key)
        {
            // Only the key is required. The section name may be null, as in the single-argument
            // QuirkIsTrue overload.
            Check.NotEmpty(key, "key");

            // A null section name is stored as it is; the evaluator decides what a missing section
            // name means.
            SectionName = sectionName;

            this.Key = key;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the quirks section that contains the quirk key.
        /// </summary>
        public string SectionName { get; }

        /// <summary>
        /// Gets the name of the key in the quirks section.
        /// </summary>
        public String Key { get; }

        #endregion
    }
}
