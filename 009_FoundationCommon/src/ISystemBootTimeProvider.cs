/*
 * Contract that returns the system boot time as a DateTimeOffset.
 */
namespace Foundation.Common;

using System;

public interface ISystemBootTimeProvider
{
    DateTimeOffset GetBootTime();
}
