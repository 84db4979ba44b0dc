/*
 * Reads the operating system's last boot time over WMI, converts the first result from the CIM
 * date format, and throws if the query returns no instance.
 */
using System;
using System.Linq;
using System.Management;

namespace Foundation.Common;

public class SystemBootTimeProvider : ISystemBootTimeProvider
{
    public DateTimeOffset GetBootTime()
    {
        using (var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_OperatingSystem")))
        {
            foreach (var item in searcher.Get().Cast<ManagementObject>())
            {
                return ManagementDateTimeConverter.ToDateTime(item.Properties["LastBootUpTime"].Value.ToString());
            }
        }
        throw new InvalidOperationException("Can neither find OS boot time");
    }
}
