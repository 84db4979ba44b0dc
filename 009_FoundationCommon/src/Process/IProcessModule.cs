using System;
namespace Foundation.Common.Process;

/// <summary>
/// Represents a single module within a Win32 process.
/// </summary>
public interface IProcessModule : IDisposable
{
    string ModuleName { get; }

    string FileName { get; }

    /// <summary>
    /// Pointer-sized, so the address keeps its full width in both 32-bit and 64-bit processes.
    /// </summary>
    nint BaseAddress { get; }

    int ModuleMemorySize { get; }

    nint EntryPointAddress { get; }

    IFileVersionInfo FileVersionInfo { get; }
}
