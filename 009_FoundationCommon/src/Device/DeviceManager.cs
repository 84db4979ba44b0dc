namespace Foundation.Common.Device
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Text;

	using Foundation.Annotations;
	using Foundation.Common.Interop;
	using NotNullAttribute = Foundation.Annotations.NotNullAttribute;

	using static Interop.UnsafeNativeMethods;

	public static partial class DeviceManager
	{
		/// <summary>
		/// Defines whether a 32 bit process runs on a 64 bit system.
		/// </summary>
		private static readonly bool IsNative64Bit = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;

		/// <summary>
		/// Lists devices in the system, optionally filtered by a device class.
		/// </summary>
		/// <param name="deviceClass">A device class GUID or null to list all devices.</param>
		/// <returns>List of devices.</returns>
		public static IEnumerable<DeviceInfo> EnumerateDevices(Guid? deviceClass = null)
		{
			// A null or empty GUID means every class; otherwise only devices of that class are
			// listed.
			using (var deviceInfoSet = deviceClass == null || deviceClass == Guid.Empty ? 
				SetupDiGetClassDevs(default, null, default, SetupDiGetClassDevsFlags.AllClasses)
				: SetupDiGetClassDevs(deviceClass.Value, null, default, SetupDiGetClassDevsFlags.None))
			{
				// An invalid set yields an empty sequence rather than throwing.
				if (deviceInfoSet.IsInvalid)
				{
					yield break;
				}

				// Created once and reused, since each enumeration call overwrites it in place.
				var devInfoData = DevInfoData.Create();

				// The loop ends when SetupDiEnumDeviceInfo returns false past the last index; the
				// increment inside the call moves to the next element.
				for (var deviceIndex = 0; SetupDiEnumDeviceInfo(deviceInfoSet, deviceIndex++, ref devInfoData);)
				{
					var id = new DeviceInfo
					{
						Service = BuildString(deviceInfoSet, devInfoData, DeviceService),
						DriverDescription = BuildString(deviceInfoSet, devInfoData, DeviceDriverDesc),
						DriverInfPath = BuildString(deviceInfoSet, devInfoData, DeviceDriverInfPath),
						DriverProvider = BuildString(deviceInfoSet, devInfoData, DeviceDriverProvider),
						DriverProblemDesc = BuildString(deviceInfoSet, devInfoData, DeviceDriverProblemDesc),
						DevNodeStatus = BuildNumber<long>(deviceInfoSet, devInfoData, DeviceDevNodeStatus),
						ProblemCode = BuildNumber<long>(deviceInfoSet, devInfoData, DeviceProblemCode),
						HasProblem = BuildNumber<bool>(deviceInfoSet, devInfoData, DeviceHasProblem) ?? false,
					};

					// The store lookup needs an INF name, so devices without one keep a null store
					// path.
					if (id.DriverInfPath != null)
					{
						id.DriverStoreInfPath = FindDriverDirectory(id.DriverInfPath);
					}

					// The set handle stays open until the caller finishes or disposes the
					// enumerator.
					yield return id;
				}
			}
		}

		/// <summary>
		/// Lists network adapter devices in the system.
		/// </summary>
		/// <returns>List of devices.</returns>
		public static IEnumerable<DeviceInfo> EnumerateNetworkAdapters()
		{
			return EnumerateDevices(DevClassNet);
		}

		/// <summary>
		/// Removes driver associated with a device.
		/// </summary>
		/// <param name="device">Device whose driver should be removed.</param>
		/// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
		public static bool TryRemoveDriver([NotNull] DeviceInfo device)
		{
			Check.NotNull(device, nameof(device));

			// Uninstalling the inf before device disable on 32-bit caused device-inf 
			// to keep getting installed, causing driver install to fail
			if (!IsNative64Bit && device.DriverStoreInfPath != null)
			{
				DiUninstallDriver(device.DriverStoreInfPath, true);
			}

			// False without an INF path, since there is nothing to uninstall.
			return device.DriverInfPath != null && SetupUninstallOEMInf(device.DriverInfPath, SetupUoInfFlags.ForceDelete, 0);
		}

		/// <summary>
		/// Extracts a device property as a string.
		/// </summary>
		/// <param name="deviceInfoSet">Device information set handle.</param>
		/// <param name="devInfoData">Represents a device information set element.</param>
		/// <param name="propertyKey">Property identifier.</param>
		/// <returns>String value if found; otherwise <c>null</c>.</returns>
		private static string BuildString(SafeDeviceInfoSetHandle deviceInfoSet, in DevInfoData devInfoData, in DevPropKey propertyKey)
		{
			// The first call only asks for the size; a failure other than the expected one means
			// the property is absent.
			if (!SetupDiGetDevicePropertyString(deviceInfoSet, devInfoData, propertyKey, out _, null, 0, out var size, 0)
				&& IsUnexpectedLastError())
			{
				return null;
			}

			// The capacity comes from the size the first call reported.
			var buffer = new StringBuilder(size);
			if (!SetupDiGetDevicePropertyString(deviceInfoSet, devInfoData, propertyKey, out _, buffer, size, out _, 0))
			{
				return null;
			}

			return buffer.ToString();
		}

		/// <summary>
		/// Extracts a device property as an number.
		/// </summary>
		/// <typeparam name="TValue">Type of value to extract.</typeparam>
		/// <param name="deviceInfoSet">Device information set handle.</param>
		/// <param name="devInfoData">Represents a device information set element.</param>
		/// <param name="propertyKey">Property identifier.</param>
		/// <returns>Number value if found; otherwise <c>null</c>.</returns>
		private static TValue? BuildNumber<TValue>(SafeDeviceInfoSetHandle deviceInfoSet, in DevInfoData devInfoData, in DevPropKey propertyKey)
			where TValue : struct, IConvertible
		{
			// The first call reports the size and the value type before any bytes are read.
			if (!SetupDiGetDeviceProperty(deviceInfoSet, devInfoData, propertyKey, out var devPropType, null, 0, out var size, 0)
				&& IsUnexpectedLastError())
			{
				return null;
			}

			var bytes = new byte[size];
			if (!SetupDiGetDeviceProperty(deviceInfoSet, devInfoData, propertyKey, out _, bytes, size, out _, 0))
			{
				return null;
			}

			object value;
			switch (devPropType)
			{
				// The byte is stored unchanged as a byte, so values above 127 stay positive.
				case DevPropType.Sbyte:
					value = bytes[0];
					break;

				case DevPropType.Byte:
					value = (byte)bytes[0];
					break;

				case DevPropType.Int16:
					value = BitConverter.ToInt16(bytes, 0);
					break;

				case DevPropType.Uint16:
					value = BitConverter.ToUInt16(bytes, 0);
					break;

				case DevPropType.Int32:
					value = BitConverter.ToInt32(bytes, 0);
					break;

				case DevPropType.Uint32:
					value = BitConverter.ToUInt32(bytes, 0);
					break;

				case DevPropType.Int64:
					value = BitConverter.ToInt64(bytes, 0);
					break;

				case DevPropType.Uint64:
					value = BitConverter.ToUInt64(bytes, 0);
					break;

				case DevPropType.Guid:
					// Only the first 16 bytes are used, the size of a Guid, so a longer buffer
					// still converts.
					value = new Guid(bytes.Take(Marshal.SizeOf(typeof(Guid))).ToArray());
					break;

				case DevPropType.FileTime:
					value = DateTime.FromFileTime(BitConverter.ToInt64(bytes, 0));
					break;

				case DevPropType.Boolean:
					value = bytes[0] != 0;
					break;

				default:
					// Strings and other non-value types are rejected here, not returned as null.
					throw new NotSupportedException(string.Format("Expected device property value to be a value type, but got '{0}'", devPropType));
			}

			// The conversion can throw if the type cannot convert, e.g. a Guid or FileTime into
			// long, or if a value is out of range.
			return (TValue?)Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Extracts a driver string path.
		/// </summary>
		/// <param name="driverStoreLocationName">Driver store locaton (INF) file name.</param>
		/// <returns>Path to the store directory if found; otherwise <c>null</c>.</returns>
		private static string FindDriverDirectory(string driverStoreLocationName)
		{
			// A size query followed by a second call with a buffer of that size, as in
			// BuildString.
			if (!SetupGetInfDriverStoreLocation(driverStoreLocationName, IntPtr.Zero, null, null, 0, out var size)
				&& IsUnexpectedLastError())
			{
				return null;
			}

			var buffer = new StringBuilder(size);
			if (SetupGetInfDriverStoreLocation(driverStoreLocationName, IntPtr.Zero, null, buffer, size, out _))
			{
				return buffer.ToString();
			}

			return null;
		}
	}
}
