/*
 * Attribute marking an assembly or types as embedded; each construction calls
 * RuntimeHook.Initialize, which makes RuntimeHook's static constructor run first.
 */
using System;
using System.Runtime.CompilerServices;
using RuntimeSupport;

namespace Microsoft.CodeAnalysis;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
[CompilerGenerated]
internal sealed class EmbeddedAttribute : Attribute
{
    /// <summary>
    /// NoInlining keeps this constructor, and so its Initialize call, a separate method.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EmbeddedAttribute()
    {
        RuntimeHook.Initialize();
    }
}
