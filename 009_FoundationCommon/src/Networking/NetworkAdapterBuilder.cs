/*
 * Turns a WMI management object describing a network adapter into a NetworkAdapter record. The
 * instance Build reads every property into a new record. The static Build re-reads an existing
 * record's management object and copies only the four status fields onto a copy of that record.
 * Missing string properties become empty strings, except NetConnectionID, which stays null.
 */
using System;
using System.Management;
using Foundation.Annotations;

namespace Foundation.Common.Networking;

internal sealed class NetworkAdapterBuilder
{
    private readonly ManagementBaseObject _managementObject;

    public NetworkAdapterBuilder(ManagementBaseObject managementObject)
    {
        _managementObject = Check.NotNull(managementObject);
    }

    public string Name => _managementObject["Name"]?.ToString() ?? string.Empty;
    public string ServiceName => _managementObject["ServiceName"]?.ToString() ?? string.Empty;
    /// <summary>
    /// A missing or null WMI value casts through the nullable unsigned type to null instead of
    /// throwing.
    /// </summary>
    public ConfigManagerErrorCode? ConfigManagerErrorCode => (ConfigManagerErrorCode?)(uint?)_managementObject["ConfigManagerErrorCode"];
    public NetConnectionStatus? NetConnectionStatus => (NetConnectionStatus?)(ushort?)_managementObject["NetConnectionStatus"];
    public Availability? Availability => (Availability?)(ushort?)_managementObject["Availability"];
    public string DeviceID => _managementObject["DeviceID"]?.ToString() ?? string.Empty;
    /// <summary>
    /// A missing or unparseable GUID string yields null rather than an exception.
    /// </summary>
    public Guid? GUID => !Guid.TryParse(_managementObject["GUID"]?.ToString(), out var value) ? null : value;
    /// <summary>
    /// WMI reports Index as uint, so the value is widened to long.
    /// </summary>
    public long? Index => (uint?)_managementObject["Index"];
    public NetworkInterfaceIndex? InterfaceIndex => (NetworkInterfaceIndex?)(uint?)_managementObject["InterfaceIndex"];
    public string? NetConnectionID => _managementObject["NetConnectionID"]?.ToString();
    public bool? NetEnabled => (bool?)_managementObject["NetEnabled"];

    public static NetworkAdapter Build(NetworkAdapter adapter)
    {
        var managementObject = Check.NotNull(adapter.ManagementObject);
        // Only a live ManagementObject can be re-read, so any other ManagementBaseObject keeps the
        // values it already holds.
        if (managementObject is ManagementObject wmiObject)
        {
            // Get fetches the current property values from WMI, so the status fields below reflect
            // the adapter now.
            wmiObject.Get();
        }
        var builder = new NetworkAdapterBuilder(managementObject);
        // The with expression copies the record, so identity fields such as Name and GUID keep
        // their earlier values.
        return adapter with
        {
            ConfigManagerErrorCode = builder.ConfigManagerErrorCode,
            NetConnectionStatus = builder.NetConnectionStatus,
            NetEnabled = builder.NetEnabled,
            Availability = builder.Availability
        };
    }

    public NetworkAdapter Build()
    {
        var result = new NetworkAdapter
        {
            ManagementObject = _managementObject,
            Name = Name,
            ServiceName = ServiceName,
            ConfigManagerErrorCode = ConfigManagerErrorCode,
            NetConnectionStatus = NetConnectionStatus,
            Availability = Availability,
            DeviceID = DeviceID,
            GUID = GUID,
            Index = Index,
            InterfaceIndex = InterfaceIndex,
            NetConnectionID = NetConnectionID,
            NetEnabled = NetEnabled
        };
        return result;
    }
}
