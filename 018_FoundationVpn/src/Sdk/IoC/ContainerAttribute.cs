using System;

namespace Foundation.Vpn.Sdk.IoC
{
    /// <summary>
    /// Injects the data container at <see cref="Path"/> below the root data container of the
    /// service registry; "/" is the root itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class ContainerAttribute : Attribute
    {
        public ContainerAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
