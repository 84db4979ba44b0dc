using System;

namespace Foundation.Vpn.Sdk.IoC
{
    /// <summary>
    /// Injects the value provider that was registered in the service registry under
    /// <see cref="Key"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
