using System;

namespace Foundation.Vpn.Sdk.IoC
{
    /// <summary>
    /// Marks a property setter that the service registry calls with the resolved service after
    /// the object is created.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class ExternallyAttribute : Attribute
    {
    }
}
