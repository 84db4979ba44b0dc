/*
 * Models one Windows network adapter read through WMI's Win32_NetworkAdapter class, keeping its
 * raw WMI properties and deriving a simplified status from them. State is recomputed on every read
 * from NetConnectionStatus, falling back to ConfigManagerErrorCode, and Disabled is derived from
 * State. Enable and Disable invoke the matching WMI method on the held management object and then
 * return what NetworkAdapterBuilder.Build produces from this instance, so callers should use the
 * returned value. Only Name, ServiceName, State and Disabled take part in data-contract
 * serialization, while ToString prints every property.
 */
#nullable enable

using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

using Foundation.Common.Instrumentation;

namespace Foundation.Common.Networking;

[DataContract]
[WmiClass(Name = "Win32_NetworkAdapter")]
public sealed record class NetworkAdapter
{

    /// <summary>
    /// Shared instance with empty strings, null optional properties and no management object, so
    /// its State is Unknown and calling Enable or Disable on it throws InvalidOperationException.
    /// </summary>
    public static readonly NetworkAdapter EmptyAdapter = new();

    /// <summary>
    /// Kept out of both serialization and WMI property mapping; Enable and Disable cast it to
    /// ManagementObject, so a non-null value must actually be that type for them to work.
    /// </summary>
    [IgnoreDataMember]
    [IgnoreWmiMember]
    internal ManagementBaseObject? ManagementObject { get; init; }

    [DataMember]
    [WmiProperty]
    public string Name { get; internal init; } = "";


    [DataMember]
    [WmiProperty]
    public string ServiceName { get; internal init; } = "";


    [IgnoreDataMember]
    [WmiProperty]
    public ConfigManagerErrorCode? ConfigManagerErrorCode { get; internal init; }


    [IgnoreDataMember]
    [WmiProperty]
    public NetConnectionStatus? NetConnectionStatus { get; internal init; }


    [IgnoreDataMember]
    [WmiProperty]
    public Availability? Availability { get; internal init; }

    [IgnoreDataMember]
    [WmiProperty]
    public string? DeviceID { get; internal init; } = null;

    [IgnoreDataMember]
    [WmiProperty]
    public Guid? GUID { get; internal init; } = null;


    [IgnoreDataMember]
    [WmiProperty]
    public long? Index { get; internal init; } = null;


    [IgnoreDataMember]
    [WmiProperty]
    public NetworkInterfaceIndex? InterfaceIndex { get; internal init; } = null;


    [IgnoreDataMember]
    [WmiProperty]
    public string? NetConnectionID { get; internal init; } = null;


    [IgnoreDataMember]
    [WmiProperty]
    public bool? NetEnabled { get; internal init; } = null;


    /// <summary>
    /// Not stored: each read calls GetState on the current property values, so the status always
    /// matches those values.
    /// </summary>
    [DataMember]
    [IgnoreWmiMember]
    public NetworkAdapterStatus State =>
        GetState(ConfigManagerErrorCode, NetConnectionStatus);


    [DataMember]
    [IgnoreWmiMember]
    public bool Disabled
    {
        get
        {
            // Reads State once so GetState runs a single time for both comparisons.
            NetworkAdapterStatus ns = State;
            return ns is NetworkAdapterStatus.HardwareDisabled or NetworkAdapterStatus.Disabled;
        }
    }

    public NetworkAdapter Enable()
    {
        if (ManagementObject == null)
        {
            throw new InvalidOperationException($"{nameof(ManagementObject)} is null.");
        }

        // The result of the WMI call is discarded; only an exception from InvokeMethod stops the
        // rebuild below.
        _ = ((ManagementObject)ManagementObject).InvokeMethod("Enable", null);
        return NetworkAdapterBuilder.Build(this);
    }

    public NetworkAdapter Disable()
    {
        if (ManagementObject == null)
        {
            throw new InvalidOperationException($"{nameof(ManagementObject)} is null.");
        }

        _ = ((ManagementObject)ManagementObject).InvokeMethod("Disable", null);
        return NetworkAdapterBuilder.Build(this);
    }

    /// <summary>
    /// NetConnectionStatus wins whenever it has a value, so Disconnected with
    /// ThisDeviceIsWorkingProperly gives Disabled, not Ready; only when it is null is the error
    /// code used, and with both null the result is Unknown.
    /// </summary>
    private static NetworkAdapterStatus GetState(ConfigManagerErrorCode? c, NetConnectionStatus? e)
    {
        if (e.HasValue)
        {
            return GetNetworkAdapterStatus(e.Value);
        }

        return c.HasValue ? GetNetworkAdapterStatus(c.Value) : NetworkAdapterStatus.Unknown;
    }

    /// <summary>
    /// MediaDisconnected maps to Ready, Disconnected to Disabled, the three in-progress or
    /// connected states to Busy, and both hardware states to HardwareDisabled; any other value
    /// gives Invalid.
    /// </summary>
    private static NetworkAdapterStatus GetNetworkAdapterStatus(NetConnectionStatus c)
    {
        return c switch
        {
            Foundation.Common.Networking.NetConnectionStatus.MediaDisconnected => NetworkAdapterStatus.Ready,

            Foundation.Common.Networking.NetConnectionStatus.Disconnected => NetworkAdapterStatus.Disabled,

            Foundation.Common.Networking.NetConnectionStatus.Connected
                or Foundation.Common.Networking.NetConnectionStatus.Connecting
                or Foundation.Common.Networking.NetConnectionStatus.Disconnecting => NetworkAdapterStatus.Busy,

            Foundation.Common.Networking.NetConnectionStatus.HardwareNotPresent
                or Foundation.Common.Networking.NetConnectionStatus.HardwareDisabled => NetworkAdapterStatus.HardwareDisabled,

            _ => NetworkAdapterStatus.Invalid,
        };
    }

    /// <summary>
    /// Only the six listed codes map to Ready, Disabled or Busy; every other code, even one that
    /// does not describe a fault, yields Invalid.
    /// </summary>
    private static NetworkAdapterStatus GetNetworkAdapterStatus(ConfigManagerErrorCode c)
    {
        return c switch
        {
            Foundation.Common.Networking.ConfigManagerErrorCode.ThisDeviceIsWorkingProperly => NetworkAdapterStatus.Ready,
            Foundation.Common.Networking.ConfigManagerErrorCode.ThisDeviceIsDisabled => NetworkAdapterStatus.Disabled,

            Foundation.Common.Networking.ConfigManagerErrorCode.TheBootConfigurationForThisDeviceConflictsWithOtherDevices
                or Foundation.Common.Networking.ConfigManagerErrorCode.WindowsIsStillSettingUpThisDevice
                or Foundation.Common.Networking.ConfigManagerErrorCode.WindowsIsStillSettingUpThisDevice0
                or Foundation.Common.Networking.ConfigManagerErrorCode.ThisDeviceIsUsingAnInterruptRequestIrqResourceThatAnotherDeviceIsUsing =>
                    NetworkAdapterStatus.Busy,

            _ => NetworkAdapterStatus.Invalid,
        };
    }

    /// <summary>
    /// Produces text such as "NetworkAdapter { Name= x, ServiceName= y, ... Disabled= False }"; the
    /// space before the closing brace is always added because PrintMembers always returns true.
    /// </summary>
    public override string ToString()
    {

        StringBuilder builder = new();
        _ = builder.Append($"{nameof(NetworkAdapter)} {{");
        if (PrintMembers(builder))
        {
            _ = builder.Append(' ');
        }

        _ = builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException when too little stack remains, instead of
        // risking an uncatchable stack overflow.
        RuntimeHelpers.EnsureSufficientExecutionStack();

        // Null optional values interpolate as empty text, so an absent property prints as "Name= "
        // with nothing after it.
        _ = builder.Append($"{nameof(Name)}= ");
        _ = builder.Append($"{Name}");
        _ = builder.Append($", {nameof(ServiceName)}= ");
        _ = builder.Append($"{ServiceName}");
        _ = builder.Append($", {nameof(ConfigManagerErrorCode)}= ");
        _ = builder.Append($"{ConfigManagerErrorCode}");
        _ = builder.Append($", {nameof(NetConnectionStatus)}= ");
        _ = builder.Append($"{NetConnectionStatus}");
        _ = builder.Append($", {nameof(Availability)}= ");
        _ = builder.Append($"{Availability}");
        _ = builder.Append($", {nameof(DeviceID)}= ");
        _ = builder.Append($"{DeviceID}");
        _ = builder.Append($", {nameof(GUID)}= ");
        _ = builder.Append($"{GUID}");
        _ = builder.Append($", {nameof(Index)}= ");
        _ = builder.Append($"{Index}");
        _ = builder.Append($", {nameof(InterfaceIndex)}= ");
        _ = builder.Append($"{InterfaceIndex}");
        _ = builder.Append($", {nameof(NetConnectionID)}= ");
        _ = builder.Append($"{NetConnectionID}");
        _ = builder.Append($", {nameof(NetEnabled)}= ");
        _ = builder.Append($"{NetEnabled}");
        // Reading State and Disabled here runs GetState twice, once for each derived property.
        _ = builder.Append($", {nameof(State)}= ");
        _ = builder.Append($"{State}");
        _ = builder.Append($", {nameof(Disabled)}= ");
        _ = builder.Append($"{Disabled}");

        return true;
    }
}
