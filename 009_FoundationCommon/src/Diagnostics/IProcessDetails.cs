namespace Foundation.Common.Diagnostics {
    /// <summary>
    /// Interface representing the current process details.
    /// </summary>
    public interface IProcessDetails {
        /// <summary>
        /// The current process name.
        /// </summary>
        string ProcessName { get; set; }

        /// <summary>
        /// The current process working directory.
        /// </summary>
        string ProcessPath { get; set; }

        /// <summary>
        /// The current process product version.
        /// </summary>
        string ProductVersion { get; set; }

        /// <summary>
        /// The current file version.
        /// </summary>
        string FileVersion { get; set; }

        /// <summary>
        /// The current assembly version.
        /// </summary>
        string AssemblyVersion { get; set; }

        /// <summary>
        /// The parent process name.
        /// </summary>
        string ParentProcess { get; set; }

        /// <summary>
        /// The current process running time.
        /// </summary>
        long UpTime { get; set; }
    }
}
