/*
 * Typed form of a WMI __InstanceModificationEvent, carrying the object both before and after the
 * change: Create reads the raw event's descriptor bytes, PreviousInstance, TargetInstance and
 * TIME_CREATED, converts each embedded object through WmiClassFactory, and hands them all to the
 * internal constructor.
 */
using System;
using System.Management;
using System.Security.AccessControl;
using Foundation.Annotations;

namespace Foundation.Common.Instrumentation.Events;

[WmiClass(Name = "__InstanceModificationEvent")]
public sealed class InstanceModificationEvent<TInstance>
        where TInstance : class {

    /// <summary>
    /// Null when the raw event has no SECURITY_DESCRIPTOR bytes; both instance fields are checked
    /// non-null in the constructor.
    /// </summary>
    private readonly RawSecurityDescriptor _securityDescriptor;
    private readonly TInstance _previousInstance;
    private readonly TInstance _targetInstance;
    private readonly DateTimeOffset _timeCreated;

    internal InstanceModificationEvent(RawSecurityDescriptor securityDescriptor, TInstance previousInstance, TInstance targetInstance, DateTimeOffset timeCreated) {
        _securityDescriptor = securityDescriptor;
        // Both instances are required, so an event lacking either state cannot be built.
        _previousInstance = Check.NotNull(previousInstance, nameof(previousInstance));
        _targetInstance = Check.NotNull(targetInstance, nameof(targetInstance));
        _timeCreated = timeCreated;
    }

    [WmiProperty(Name = "SECURITY_DESCRIPTOR")]
    public RawSecurityDescriptor SecurityDescriptor {
        get { return _securityDescriptor; }
    }

    [WmiProperty]
    public TInstance PreviousInstance {
        get { return _previousInstance; }
    }

    [WmiProperty]
    public TInstance TargetInstance {
        get { return _targetInstance; }
    }

    [WmiProperty(Name = "TIME_CREATED")]
    public DateTimeOffset TimeCreated {
        get { return _timeCreated; }
    }

    internal static InstanceModificationEvent<TInstance> Create(ManagementBaseObject raw) {
        var bytes = raw["SECURITY_DESCRIPTOR"] as byte[];
        // Offset 0 parses the descriptor from the first byte of the array.
        var securityDescriptor = bytes != null? new RawSecurityDescriptor(bytes, 0): null;
        // PreviousInstance is resolved before TargetInstance, so when both are missing the
        // PreviousInstance message is the one thrown.
        if (raw["PreviousInstance"] is not ManagementBaseObject wmiPreviousInstance) {
            throw new InvalidOperationException("PreviousInstance cannot be resolved.");
        }
        var previousInstance = WmiClassFactory<TInstance>.Create(wmiPreviousInstance);
        if (raw["TargetInstance"] is not ManagementBaseObject wmiTargetInstance) {
            throw new InvalidOperationException("TargetInstance cannot be resolved.");
        }
        var targetInstance = WmiClassFactory<TInstance>.Create(wmiTargetInstance);
        DateTimeOffset timeCreated;
        // The type is tested first so a missing or differently typed TIME_CREATED throws
        // InvalidOperationException rather than an invalid-cast error from the unboxing on the
        // next line.
        if (raw["TIME_CREATED"] is ulong) {
            var wmiTimeCreated = (ulong)raw["TIME_CREATED"];
            timeCreated = DateTimeOffset.FromFileTime((long)wmiTimeCreated);
        } else {
            throw new InvalidOperationException("TIME_CREATED cannot be resolved.");
        }
        return new InstanceModificationEvent<TInstance>(securityDescriptor, previousInstance, targetInstance, timeCreated);
    }
}
