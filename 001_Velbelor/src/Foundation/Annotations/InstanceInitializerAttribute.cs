using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    /// <summary>
    /// Marks known method with instance initialization inside
    /// </summary>
    [Conditional("DEBUG"), AttributeUsage(AttributeTargets.Method)]
    internal sealed class InstanceInitializerAttribute : Attribute
    {
    }
}
