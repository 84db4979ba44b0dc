/*
 * Typed form of a WMI __InstanceDeletionEvent: Create reads the raw ManagementBaseObject, turns
 * its security descriptor bytes, embedded target object and TIME_CREATED into typed values, and
 * passes them to the internal constructor, which keeps them read-only.
 */
using System;
using System.Management;
using System.Security.AccessControl;
using Foundation.Annotations;

namespace Foundation.Common.Instrumentation.Events;

[WmiClass(Name = "__InstanceDeletionEvent")]
public sealed class InstanceDeletionEvent<TInstance>
        where TInstance : class {

    /// <summary>
    /// Null when the raw event carries no descriptor bytes.
    /// </summary>
    private readonly RawSecurityDescriptor _securityDescriptor;
    private readonly TInstance _targetInstance;
    private readonly DateTimeOffset _timeCreated;

    internal InstanceDeletionEvent(RawSecurityDescriptor securityDescriptor, TInstance targetInstance, DateTimeOffset timeCreated) {
        _securityDescriptor = securityDescriptor;
        // Create throws before this point if the target is missing, so this check only meets a
        // null coming from WmiClassFactory.
        _targetInstance = Check.NotNull(targetInstance, nameof(targetInstance));
        _timeCreated = timeCreated;
    }

    [WmiProperty(Name = "SECURITY_DESCRIPTOR")]
    public RawSecurityDescriptor SecurityDescriptor {
        get { return _securityDescriptor; }
    }

    [WmiProperty]
    public TInstance TargetInstance {
        get { return _targetInstance; }
    }

    [WmiProperty(Name = "TIME_CREATED")]
    public DateTimeOffset TimeCreated {
        get { return _timeCreated; }
    }

    internal static InstanceDeletionEvent<TInstance> Create(ManagementBaseObject raw) {
        var bytes = raw["SECURITY_DESCRIPTOR"] as byte[];
        var securityDescriptor = bytes != null? new RawSecurityDescriptor(bytes, 0): null;
        // A missing or non-object TargetInstance throws InvalidOperationException.
        if (raw["TargetInstance"] is not ManagementBaseObject wmiTargetInstance) {
            throw new InvalidOperationException("TargetInstance cannot be resolved.");
        }
        var targetInstance = WmiClassFactory<TInstance>.Create(wmiTargetInstance);
        DateTimeOffset timeCreated;
        if (raw["TIME_CREATED"] is ulong) {
            var wmiTimeCreated = (ulong)raw["TIME_CREATED"];
            // TIME_CREATED is a FILETIME count of 100-ns ticks from 1601 UTC; FromFileTime gives a
            // local-offset DateTimeOffset, and a value past long.MaxValue turns negative in the
            // cast and is rejected with ArgumentOutOfRangeException.
            timeCreated = DateTimeOffset.FromFileTime((long)wmiTimeCreated);
        } else {
            throw new InvalidOperationException("TIME_CREATED cannot be resolved.");
        }
        return new InstanceDeletionEvent<TInstance>(securityDescriptor, targetInstance, timeCreated);
    }
}
