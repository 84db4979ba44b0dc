namespace Foundation.Common.Diagnostics {
    /// <summary>
    /// Interface representing the target assembly details.
    /// </summary>
    public interface ITargetAssemblyDetails {
        /// <summary>
        /// The file version of the assembly.
        /// </summary>
        string FileVersion { get; set; }

        /// <summary>
        /// The current process name that the <see cref="System.Reflection.Assembly"/> loaded from.
        /// </summary>
        string HandledFrom { get; set; }

        /// <summary>
        /// The location where the <see cref="System.Reflection.Assembly"/> was loaded from.
        /// </summary>
        string AssemblyLocation { get; set; }

        /// <summary>
        /// The flag indicating whether the target assembly was found in the references.
        /// </summary>
        bool AssemblyFound { get; set; }
    }
}
