/*
 * Returns the method two frames up by skipping GetCallerInfo and its caller; NoInlining keeps
 * GetCallerInfo a real stack frame.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Foundation.Common.Runtime
{
    public static class StackHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MethodBase GetCallerInfo()
        {
            var stackTrace = new StackFrame(2);
            return stackTrace.GetMethod();
        }
    }
}
