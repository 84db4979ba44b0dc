using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Foundation.Common
{
    /// <summary>
    /// Returns the method two frames above GetCallerInfo, that is, the caller of whoever called it.
    /// </summary>
    public static class StackHelper
    {
        [MethodImpl (MethodImplOptions.NoInlining)] // Need this so the JIT doesn't inline this method causing stack to move up
        public static MethodBase GetCallerInfo()
        {
            // Frame 0 is this method and frame 1 its caller, so 2 is the caller's caller; inlining
            // either would shift the count.
            return new StackFrame(2).GetMethod();
        }
    }
}
