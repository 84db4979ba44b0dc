/*
 * Brings a named Windows service into the Running state by waiting on it, resuming it or starting
 * it, according to the status it reports, with each wait capped at one minute. Failures from the
 * service controller are rethrown as VpnAdapterException with adapter status None, so callers deal
 * with a single exception type whatever went wrong.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;

namespace Foundation.Vpn
{
	/// <summary>
	/// Service configuration.
	/// </summary>
	public static class ServiceConfiguration
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Ensures that Windows service is started.
		/// </summary>
		/// <param name="serviceName">Service name.</param>
		public static void EnsureServiceStarted(string serviceName)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "{0} '{1}' is running.", "Ensuring if service", serviceName);

			using (var serviceController = new ServiceController(serviceName))
			{
				try
				{
					// Reading Status queries the service control manager. An unknown service name
					// surfaces here as InvalidOperationException, which is handled below.
					var status = serviceController.Status;

					var waitTimeout = TimeSpan.FromMinutes(1);
					switch (status)
					{
						case ServiceControllerStatus.Running:
							Logger.Info(CultureInfo.InvariantCulture, "Service {0} has been already started.", serviceName);
							// Returning here skips the final "has been started" log, which is only
							// written after a wait has succeeded.
							return;
						case ServiceControllerStatus.StartPending:
						case ServiceControllerStatus.ContinuePending:
							Logger.Info(CultureInfo.InvariantCulture, "Waiting {0} service to start due to '{1}' status.", serviceName, status);
							// If Running is not reached within the minute, WaitForStatus throws
							// System.ServiceProcess.TimeoutException, which is converted below.
							serviceController.WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
							break;
						case ServiceControllerStatus.PausePending:
						case ServiceControllerStatus.Paused:
							Logger.Info(CultureInfo.InvariantCulture, "Continuing {0} service from '{1}' state.", serviceName, status);
							// A paused or pausing service is resumed with Continue rather than
							// Start, and then awaited like the other cases.
							serviceController.Continue();
							serviceController.WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
							break;
						case ServiceControllerStatus.Stopped:
						case ServiceControllerStatus.StopPending:
							Logger.Info(CultureInfo.InvariantCulture, "Starting {0} service because of '{1}'.", serviceName, status);
							serviceController.Start();
							serviceController.WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
							break;
					}
				}
				catch (InvalidOperationException ex)
				{
					// Joins the outer and inner messages and drops a missing inner one. For
					// example, outer "A" with inner "B" gives "A B", while "A" alone stays "A".
					var message = string.Join(" ", new[] { ex.Message, ex.InnerException?.Message }.Where(s => s != null));
					throw new VpnAdapterException(Foundation.Common.Networking.NetworkAdapterStatus.None, message, ex);
				}
				catch (Win32Exception ex)
				{
					throw new VpnAdapterException(Foundation.Common.Networking.NetworkAdapterStatus.None, ex.Message, ex);
				}
				catch (System.ServiceProcess.TimeoutException ex)
				{
					throw new VpnAdapterException(Foundation.Common.Networking.NetworkAdapterStatus.None, ex.Message, ex);
				}

				Logger.Info(CultureInfo.InvariantCulture, "Service {0} has been started.", serviceName);
			}
		}
	}
}
