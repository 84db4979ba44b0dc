using System.Runtime.Serialization;

namespace Foundation.Common.Tracking
{
    /// <summary>
    /// A declarative event: an interface with properties whose instances come from
    /// <c>DataContract.Create</c>; its name comes from <see cref="Declarative.EventMetadataAttribute"/>.
    /// </summary>
    /// <typeparam name="TSelf">The event interface itself.</typeparam>
    public interface IMetaEvent<TSelf> : ISerializable
        where TSelf : class, IMetaEvent<TSelf>
    {
    }
}
