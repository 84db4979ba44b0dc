/*
 * Holds one socket's local endpoint, remote endpoint and protocol as an immutable value. The
 * constructor requires both endpoints. Equality, the == and != operators and hashing all use those
 * three parts, so values with equal endpoints and the same protocol count as equal. Equality works
 * by deconstructing each operand and comparing part by part.
 */
namespace Foundation.Common.Networking;

#region Using Directives

using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Foundation.Annotations;
#endregion

public readonly struct SocketInfo : IEquatable<SocketInfo>
{

#region Static Fields

/// <summary>
/// Wildcard endpoint on any IPv4 address with port 0, built once by the static constructor.
/// </summary>
public static readonly IPEndPoint AnyEndPoint;
#endregion

#region Instance Fields

private readonly IPEndPoint localAddress;
private readonly IPEndPoint remoteAddress;
private readonly ProtocolType protocolType;
#endregion

#region Constructors and Finalizer

public SocketInfo(IPEndPoint localAddress,
                  IPEndPoint remoteAddress,
                  ProtocolType protocolType)
{
    Check.NotNull(remoteAddress, nameof(remoteAddress));
    Check.NotNull(localAddress, nameof(localAddress));

    this.localAddress = localAddress;
    this.remoteAddress = remoteAddress;
    this.protocolType = protocolType;
}
#endregion

#region Instance Properties

public IPEndPoint LocalAddress => localAddress;

public IPEndPoint RemoteAddress => remoteAddress;

public ProtocolType ProtocolType => protocolType;
#endregion

#region Static Methods

/// <summary>
/// Takes both operands by reference to avoid copies and defers to the static three-part comparison
/// below.
/// </summary>
public static bool operator ==(in SocketInfo left,
                               in SocketInfo right) =>
    Equals(left, right);

public static bool operator !=(in SocketInfo left,
                               in SocketInfo right) =>
    !Equals(left, right);

public static bool Equals(in SocketInfo left,
                          in SocketInfo right)
{
    (var leftLocalAddress, var leftRemoteAddress, var leftProtocolType) = left;
    (var rightLocalAddress, var rightRemoteAddress, var rightProtocolType) = right;

    // The static object.Equals overload treats two nulls as equal and otherwise uses IPEndPoint's
    // value comparison of address and port.
    return Equals(leftLocalAddress, rightLocalAddress)
        && Equals(leftRemoteAddress, rightRemoteAddress)
        && (leftProtocolType == rightProtocolType);
}
#endregion

#region Instance Methods

public bool Equals(SocketInfo other)
{
    (var otherLocalAddress, var otherRemoteAddress, var otherProtocolType) = other;

    return Equals(LocalAddress, otherLocalAddress)
        && Equals(RemoteAddress, otherRemoteAddress)
        && (ProtocolType == otherProtocolType);
}

public override bool Equals(object obj) =>
    ((obj is SocketInfo other) && Equals(other));

public override int GetHashCode()
{
    unchecked
    {
        // Multiplies the local hash by 397, xors in the remote hash, multiplies by 397 again and
        // xors in the protocol number; unchecked lets the products wrap instead of throwing.
        return (((LocalAddress.GetHashCode() * 397) ^ RemoteAddress.GetHashCode()) * 397) ^ ((int) ProtocolType);
    }
}

public override string ToString() =>
    string.Format(CultureInfo.InvariantCulture,
        "Protocol: {0}, LocalAddress: {1}, RemoteAddress: {2}",
        ProtocolType,
        LocalAddress,
        RemoteAddress);

/// <summary>
/// Two-part form for callers that need only the local endpoint and protocol, leaving out the remote
/// one.
/// </summary>
public void Deconstruct(out IPEndPoint localAddress,
                        out ProtocolType protocolType)
{
    localAddress = LocalAddress;
    protocolType = ProtocolType;
}

public void Deconstruct(out IPEndPoint localAddress,
                        out IPEndPoint remoteAddress,
                        out ProtocolType protocolType)
{
    localAddress = LocalAddress;
    remoteAddress = RemoteAddress;
    protocolType = ProtocolType;
}
#endregion

static SocketInfo()
{
    AnyEndPoint = new IPEndPoint(IPAddress.Any, 0);
}
}
