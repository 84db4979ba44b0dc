/*
 * Contract for loading a library, returning an IDisposable that ends that load.
 */
using System;
namespace Foundation.Common.Interop;

public interface IDynamicLibraryLoader
{
    IDisposable Load();
}
