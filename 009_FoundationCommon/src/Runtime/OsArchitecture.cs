namespace Foundation.Common.Runtime;

/// <summary>
/// Describes the processor architecture of the operating system.
/// Unlike .NET's <see cref="System.Runtime.InteropServices.Architecture"/> enum,
/// this enum includes the IA-64 architecture.
/// </summary>
public enum OsArchitecture
{
    /// <summary>
    /// The operating system is 32-bit x86.
    /// </summary>
    X86,

    /// <summary>
    /// The operating system is 64-bit x86 (AMD64/x64).
    /// </summary>
    AMD64,

    /// <summary>
    /// The operating system is ARM 32-bit.
    /// </summary>
    ARM,

    /// <summary>
    /// The operating system is 64-bit ARM.
    /// </summary>
    ARM64,

    /// <summary>
    /// The operating system is Intel Itanium (IA-64) 64-bit.
    /// </summary>
    IA64,

    /// <summary>
    /// The operating system architecture is unknown.
    /// </summary>
    Unknown,
}
