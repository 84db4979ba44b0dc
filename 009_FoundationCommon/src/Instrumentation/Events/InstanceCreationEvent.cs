/*
 * Wraps a WMI instance-creation event for one target type. Create reads the raw event's optional
 * security descriptor, its embedded target instance and its creation time, converts the target
 * through WmiClassFactory, and passes all three to the internal constructor. The constructor keeps
 * them in read-only fields exposed through WMI-attributed properties.
 */
#region Usings

using System;
using System.Management;
using System.Security.AccessControl;
using Foundation.Annotations;

#endregion

namespace Foundation.Common.Instrumentation.Events;

[WmiClass(Name = "__InstanceCreationEvent")]
public sealed class InstanceCreationEvent<TInstance> where TInstance : class
{
    private readonly RawSecurityDescriptor? m_SecurityDescriptor;

    private readonly TInstance m_TargetInstance;

    private readonly DateTimeOffset m_TimeCreated;

    internal InstanceCreationEvent(RawSecurityDescriptor? securityDescriptor, TInstance targetInstance, DateTimeOffset timeCreated)
    {
        m_SecurityDescriptor = securityDescriptor;
        m_TargetInstance = Check.NotNull(targetInstance, nameof(targetInstance));
        m_TimeCreated = timeCreated;
    }

    [WmiProperty(Name = "SECURITY_DESCRIPTOR")]
    public RawSecurityDescriptor? SecurityDescriptor => m_SecurityDescriptor;

    [WmiProperty]
    public TInstance TargetInstance => m_TargetInstance;

    [WmiProperty(Name = "TIME_CREATED")]
    public DateTimeOffset TimeCreated => m_TimeCreated;

    internal static InstanceCreationEvent<TInstance> Create(ManagementBaseObject raw)
    {
        var memory = raw["SECURITY_DESCRIPTOR"] as byte[];
        // The descriptor is optional: when the event carries no byte array the property stays
        // null; otherwise the bytes are parsed from offset 0 as a binary security descriptor.
        var securityDescriptor = memory is not null ? new RawSecurityDescriptor(memory, 0) : null;
        //  ReSharper disable once PossibleNullReferenceException
        var targetInstance = (raw["TargetInstance"] as ManagementBaseObject) ?? throw new InvalidOperationException("NULL target-instance in event.");
        var targetInstanceType = WmiClassFactory<TInstance>.Create(targetInstance);
        // Only an unsigned 64-bit value is accepted. It is cast to long and read as a Windows file
        // time (100-nanosecond intervals since 1601 UTC), giving a local-offset result; a missing
        // value or any other type throws.
        var timeCreated = raw["TIME_CREATED"] is ulong nanoseconds ? DateTimeOffset.FromFileTime((long)nanoseconds) : throw new InvalidOperationException("Unsupported representation of the creation time in the event.");

        return new InstanceCreationEvent<TInstance>(securityDescriptor, targetInstanceType, timeCreated);
    }
}
