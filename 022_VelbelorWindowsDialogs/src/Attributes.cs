/*
 * Defines internal attributes that only tag code. Two are plain markers, and two store a Type
 * given to the constructor and return it unchanged through a read-only property. Those marked
 * Conditional("DEBUG") are kept in metadata only where DEBUG is defined at the point of use.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method), Conditional("DEBUG")]
internal sealed class MethodMarkerAttribute : Attribute
{
}
[AttributeUsage(AttributeTargets.Parameter)]
internal sealed class ParameterMarkerAttribute : Attribute
{
}
[Conditional("DEBUG"), AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
internal sealed class NamespaceTypeAttribute : Attribute
{
    private readonly Type namespaceType;

    public NamespaceTypeAttribute(Type e)
    {
        namespaceType = e;
    }
    public Type NamespaceType
    {
        get
        {
            return namespaceType;
        }
    }
}
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal sealed class ForcedTypeAttribute : Attribute
{
    private readonly Type forcedType;

    public ForcedTypeAttribute(Type e)
    {
        forcedType = e;
    }
    public Type ForcedType
    {
        get
        {
            return forcedType;
        }
    }
}
