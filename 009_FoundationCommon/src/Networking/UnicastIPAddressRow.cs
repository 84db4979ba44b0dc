using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Foundation.Common.Networking;

/// <summary>
/// Represents an IP address on a specified interface.
/// </summary>
public sealed class UnicastIPAddressRow
{
    /// <summary>
    /// Gets the IP address.
    /// </summary>
    /// <value>The IP address.</value>
    public IPAddress Address { get; internal set; }

    /// <summary>
    /// Gets the interface LUID.
    /// </summary>
    /// <value>The interface LUID.</value>
    public long InterfaceLuid { get; internal set; }

    /// <summary>
    /// Gets the interface index.
    /// </summary>
    /// <value>The interface index.</value>
    public NetworkInterfaceIndex InterfaceIndex { get; internal set; }

    /// <summary>
    /// Gets the origin of the IP address prefix.
    /// </summary>
    /// <value>The origin of the IP address prefix.</value>
    public PrefixOrigin PrefixOrigin { get; internal set; }

    /// <summary>
    /// Gets the origin of the IP address suffix.
    /// </summary>
    /// <value>The origin of the IP address suffix.</value>
    public SuffixOrigin SuffixOrigin { get; internal set; }

    /// <summary>
    /// Gets or sets the valid lifetime of an IP address.
    /// </summary>
    /// <value>The valid lifetime of an IP address.</value>
    public TimeSpan ValidLifetime { get; internal set; }

    /// <summary>
    /// Gets or sets the preferred lifetime of an IP address.
    /// </summary>
    /// <value>The preferred lifetime of an IP address.</value>
    public TimeSpan PreferredLifetime { get; internal set; }

    /// <summary>
    /// Gets the length of the prefix for an IP address when isolated on the same physical link.
    /// </summary>
    /// <value>The length of the network prefix.</value>
    public byte OnLinkPrefixLength { get; internal set; }

    /// <summary>
    /// Gets the value that indicates whether the IP address should be used as a source IP address.
    /// </summary>
    /// <value>
    /// A value that indicates whether the IP address should be used as a source IP address.
    /// </value>
    public bool SkipAsSource { get; internal set; }

    /// <summary>
    /// Gets the state of the duplicate address detection for an IP address.
    /// </summary>
    /// <value>The state of the duplicate address detection for an IP address.</value>
    public DuplicateAddressDetectionState DadState { get; internal set; }

    /// <summary>
    /// Gets the scope of an IP address.
    /// </summary>
    /// <value>The scope of an IP address.</value>
    public ScopeId ScopeId { get; internal set; }

    /// <summary>
    /// Gets the creation timestamp of the IP address.
    /// </summary>
    /// <value>The creation timestamp of the IP address.</value>
    public DateTimeOffset CreationTimeStamp { get; internal set; }
}
