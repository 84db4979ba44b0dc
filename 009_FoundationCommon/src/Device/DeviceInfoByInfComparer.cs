/*
 * Treats two DeviceInfo records as equal when both their INF path and their driver store INF path
 * match ignoring case, so hashed collections and Distinct merge devices reporting the same pair of
 * paths.
 */
namespace Foundation.Common.Device
{
	using System.Collections.Generic;

	/// <summary>
	/// Compares devices by path of their driver declaration file.
	/// </summary>
	public sealed class DeviceInfoByInfComparer : IEqualityComparer<DeviceInfo>
	{
		/// <inheritdoc />
		public bool Equals(DeviceInfo x, DeviceInfo y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			return string.Equals(x.DriverInfPath, y.DriverInfPath, System.StringComparison.OrdinalIgnoreCase)
				&& string.Equals(x.DriverStoreInfPath, y.DriverStoreInfPath, System.StringComparison.OrdinalIgnoreCase);
		}

		/// <inheritdoc />
		public int GetHashCode(DeviceInfo obj)
		{
			Annotations.Check.NotNull(obj, nameof(obj));

			unchecked
			{
				// Uses the same case-insensitive comparer as Equals so equal records hash alike; a
				// null path adds 0, and the 397 factor keeps swapped paths from hashing the same.
				return ((obj.DriverInfPath == null ? 0 : System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj.DriverInfPath)) * 397)
					^ (obj.DriverStoreInfPath == null ? 0 : System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj.DriverStoreInfPath));
			}
		}
	}
 }
