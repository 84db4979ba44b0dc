/*
 * Holds a settable, process-wide prefix string that starts with a fixed value; UserHash reads it
 * once during its static initialization, so later assignments do not change that hash.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Common
{
    public static class PlatformPrefix
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static PlatformPrefix()
        {
            Value = "OC";
        }

        public static string Value { [MethodImplAttribute(MethodImplOptions.NoInlining)]get; [MethodImplAttribute(MethodImplOptions.NoInlining)]set; }
    }
}
