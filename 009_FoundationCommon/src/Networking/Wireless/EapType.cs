namespace Foundation.Common.Networking.Wireless;

/// <summary>
/// EAP method type information.
/// </summary>
public sealed record EapType
{
    /// <summary>
    /// The EAP type.
    /// </summary>
    public byte Type { get; internal init; }

    /// <summary>
    /// The vendor ID. Heavily documented as being 3 octets, but the type definition reveals a 4th.
    /// </summary>
    public int VendorId { get; internal init; }

    /// <summary>
    /// The vendor type.
    /// </summary>
    public int VendorType { get; internal init; }
}
