/*
 * Exception for network adapter failures, offering the usual message and inner-exception
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Networking;

[Serializable]
public class NetworkAdapterException : Exception
{
    public NetworkAdapterException() { }
    public NetworkAdapterException(string message) : base(message) { }
    public NetworkAdapterException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Deserialization constructor that rebuilds the exception state from serialized data.
    /// </summary>
    protected NetworkAdapterException(
        SerializationInfo info,
        StreamingContext context) : base(info, context) { }
}
