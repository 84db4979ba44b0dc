using System;
using Foundation.Annotations;

namespace Foundation.Common.Tracking.Declarative
{
    /// <summary>
    /// Names the event a declarative event interface is tracked as, and the part of the product
    /// that sends it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, Inherited = false)]
    public sealed class EventMetadataAttribute : Attribute
    {
        public EventMetadataAttribute(string name)
            : this(name, null)
        {
        }

        public EventMetadataAttribute(string name, string source)
        {
            Name = Check.NotNull(name, nameof(name));
            Source = source;
        }

        public string Name { get; }

        public string Source { get; }
    }
}
