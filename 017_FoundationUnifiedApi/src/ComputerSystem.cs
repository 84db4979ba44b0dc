using System;
using System.Management;
using NLog;

namespace Foundation.UnifiedApi
{
	/// <summary>
	/// The maker and model of the computer, which the API requests carry in their device information.
	/// </summary>
	public interface IComputerSystem
	{
		string Manufacturer { get; }

		string Model { get; }
	}

	/// <summary>
	/// Reads them from WMI's Win32_ComputerSystem; empty where WMI does not answer.
	/// </summary>
	public sealed class ComputerSystem : IComputerSystem
	{
		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		public ComputerSystem()
		{
			try
			{
				using (var searcher = new ManagementObjectSearcher("SELECT Manufacturer, Model FROM Win32_ComputerSystem"))
				using (var results = searcher.Get())
				{
					foreach (ManagementBaseObject item in results)
					{
						Manufacturer = item["Manufacturer"] as string ?? string.Empty;
						Model = item["Model"] as string ?? string.Empty;
						break;
					}
				}
			}
			catch (Exception x)
			{
				_log.Warn(x, "Unable to read the computer system from WMI.");
			}
		}

		public string Manufacturer { get; } = string.Empty;

		public string Model { get; } = string.Empty;
	}
}
