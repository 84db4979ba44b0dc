namespace Foundation.Common.Features.Toggling.Conditions
{
    #region Using Directives


    using Annotations;

    #endregion
    
    /// <summary>
    /// Represents a condition that evaluates to true when the specified registry key and name combination are found in the local machine's registry with a value of 1.
    /// </summary>
    public sealed class RegistryFeatureCondition : IFeatureCondition
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="RegistryKey"/> property.
        /// </summary>
        private readonly string registryKey;

        /// <summary>
        /// Stores the value of the <see cref="Name"/> property.
        /// </summary>
        private readonly string name;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryFeatureCondition"/> class.
        /// </summary>
        /// <param name="registryKey">
        /// Specifies the registry key to check for a given flag.
        /// </param>
        /// <param name="name">
        /// Specifies the registry flag's name that must be 1 for the condition to be true.
        /// </param>
        public RegistryFeatureCondition(string registryKey, string name)
        {
            // Both the key path and the value name are required, and an empty value in either one
            // throws here.
            Check.NotEmpty(registryKey, "registryKey");
            Check.NotEmpty(name, "name");

            // The strings are kept unchanged, so any hive prefix or formatting is left for the
            // evaluator to interpret.
            this.registryKey = registryKey;
            this.name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the registry key to check for a given flag.
        /// </summary>
        public string RegistryKey
        {
            get
            {
                return this.registryKey;
            }
        }

        /// <summary>
        /// Gets the registry flag's name that must be 1 for the condition to be true.
        /// </summary>
        public string Name
        {
            // This is the value name under RegistryKey that the evaluator reads.
            get
            {
                return this.name;
            }
        }
        #endregion
    }
}
