/*
 * Exposes a System.Diagnostics.ProcessModule through IProcessModule, forwarding each property,
 * Dispose and ToString to the wrapped module. The file version info is wrapped only when first
 * requested.
 */
using Foundation.Annotations;
using System;

namespace Foundation.Common.Process;

public sealed class ProcessModuleInstance : IProcessModule, IDisposable
{
    private readonly System.Diagnostics.ProcessModule _processMod;
    private Lazy<IFileVersionInfo> _fileVersionInfoLazy;

    public ProcessModuleInstance([NotNull] System.Diagnostics.ProcessModule processModule)
    {
        // A null module fails here rather than on a later property access.
        Check.NotNull(processModule, nameof(processModule));
        _processMod = processModule;
        // The lambda reads the module's FileVersionInfo on first access, and later reads reuse the
        // same wrapper.
        _fileVersionInfoLazy = new Lazy<IFileVersionInfo>(() => new FileVersionInfoInstance(_processMod.FileVersionInfo));
    }
    
    public string? ModuleName => _processMod.ModuleName;
    public string FileName => _processMod.FileName;
    public nint BaseAddress => _processMod.BaseAddress;
    public int ModuleMemorySize => _processMod.ModuleMemorySize;
    public nint EntryPointAddress => _processMod.EntryPointAddress;
    public IFileVersionInfo FileVersionInfo => _fileVersionInfoLazy.Value;
    
    public void Dispose()
    {
        _processMod.Dispose();
    }

    public override string ToString()
    {
        return _processMod.ToString();
    }
}
