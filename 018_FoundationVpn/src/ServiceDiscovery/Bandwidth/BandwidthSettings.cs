/*
 * Serializable bandwidth settings: an on/off flag, a threshold and a timeout. The timeout travels
 * as whole milliseconds and is exposed as a TimeSpan.
 */
using System;
using System.Runtime.Serialization;
namespace Foundation.Vpn.ServiceDiscovery.Bandwidth;

[DataContract(Name = "bw-info", Namespace = "urn:sd")]
public sealed class BandwidthSettings
{
    [DataMember(Name = "enable", IsRequired = true)]
    public bool IsEnabled { get; internal set; }

    [DataMember(Name = "threshold", IsRequired = true)]
    public int Threshold { get; internal set; }

    [IgnoreDataMember]
    public TimeSpan Timeout { get; private set; }
    
    /// <summary>
    /// Wire form of Timeout. Example: 1500 deserializes to 1.5 seconds. The getter's cast drops
    /// fractional milliseconds.
    /// </summary>
    [DataMember(Name = "timeout", IsRequired = true)]
    internal long TimeoutInternal
    {
        get => (long)Timeout.TotalMilliseconds;
        set => Timeout = TimeSpan.FromMilliseconds(value);
    }

    public BandwidthSettings()
    {
        // DataContractSerializer does not run this constructor, so the default only applies to
        // instances built in code.
        IsEnabled = true;
    }
}
