/*
 * Declares a method attribute and a parameter attribute; whenever either is instantiated, as when
 * reflection reads it, its constructor calls RuntimeGuard.Default.Check and then
 * RuntimeMonitor.Default.Notify.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ClientShell.Annotations
{
    /// <summary>
    /// Because of the Conditional DEBUG attribute, uses of this attribute stay in metadata only
    /// when the code applying it is compiled with DEBUG defined; the parameter attribute has no
    /// such condition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    internal sealed class MarkerMethodAttribute : Attribute
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkerMethodAttribute()
        {
            RuntimeGuard.Default.Check();
            RuntimeMonitor.Default.Notify();
        }

        #endregion
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class MarkerParameterAttribute : Attribute
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkerParameterAttribute()
        {
            RuntimeGuard.Default.Check();
            RuntimeMonitor.Default.Notify();
        }

        #endregion
    }
}
