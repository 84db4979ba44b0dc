/*
 * Attribute for read-only structs, parameters and properties, itself marked embedded; its
 * constructor calls RuntimeHook.Initialize so RuntimeHook's static constructor runs first.
 */
using System;
using System.Runtime.CompilerServices;
using RuntimeSupport;

namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
[CompilerGenerated]
[Microsoft.CodeAnalysis.Embedded]
internal sealed class IsReadOnlyAttribute : Attribute
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IsReadOnlyAttribute()
    {
        RuntimeHook.Initialize();
    }
}
