/*
 * Wraps a loaded library handle so its string resources can be looked up by numeric id, and
 * releases that handle on Dispose; the constructor loads the library by name and fails fast when
 * the load yields an invalid handle.
 */
using System;
using Foundation.Common.Interop;

namespace Foundation.Common
{
    /// <summary>
    /// Provides a managed wrapper for Win32 Resource Library
    /// </summary>
    public sealed class ResourceLibrary : IDisposable
    {
        private readonly SafeLoadLibrary _library;

        public ResourceLibrary(string libraryName)
        {
            if (string.IsNullOrEmpty(libraryName))
                throw new ArgumentException("Library name can't be null or empty string", nameof(libraryName));

            var libHandle = SafeLoadLibrary.LoadLibrary(libraryName, true);

            // Throwing here means that only instances whose handle was valid at load time are ever
            // constructed, so GetString always reads from a loaded library.
            if (libHandle.IsInvalid)
            {
                throw new DllNotFoundException("Resource Dll can't be found");
            }
            
            _library = libHandle;
        }

        public string GetString(int id)
        {
            return _library.LoadString(id);
        }

        public void Dispose()
        {
            _library?.Dispose();
        }
    }
}
