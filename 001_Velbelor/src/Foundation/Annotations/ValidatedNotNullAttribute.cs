using System;

namespace Foundation.Annotations
{
    /// <summary>
    /// Instruct code analyzer the variable is verified to be not null before this occasion
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
