using Foundation.Annotations;

namespace Foundation.Common.Interop
{
    using static UnsafeNativeMethods;

    [PublicAPI]
    public static class DllSearchPath
    {
        /// <summary>
        /// Adds a directory to the search path used to locate DLLs for the application.
        /// </summary>
        /// <param name="path">The directory to be added to the search path. If this parameter is an empty string (""), the call removes the current directory from the default DLL search order. If this parameter is NULL, the function restores the default search order.</param>
        public static bool Set(string path)
        {
            return SetDllDirectory(path);
        }
    }
}
