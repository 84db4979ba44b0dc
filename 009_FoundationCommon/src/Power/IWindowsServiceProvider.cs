/*
 * Exposes a service name and an optional extended control callback that takes a control code,
 * event type, event data and context.
 */
namespace Foundation.Common.Power;

using System;
using Microsoft.Win32.SafeHandles;

public delegate int ServiceControlHandlerEx(int control, int eventType, nint eventData, nint context);

public interface IWindowsServiceProvider
{
    string ServiceName { get; }
    ServiceControlHandlerEx? ServiceCommandCallbackEx { get; }
}
