#region Using Directives

using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Foundation.Common.Interop;

#endregion

namespace Foundation.Common
{
	/// <summary>
	/// Class GeoLocation.
	/// </summary>
	public static class GeoLocation
	{
		private static string Iso2;
		private static string Iso3;

		/// <summary>
		/// Gets the two-letter ISO 3166 country code of the user's geographical location.
		/// </summary>
		/// <value>The ISO2 code.</value>
		public static string CountryCodeIso2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Caches the first result; an empty string is cached too, so the OS lookup runs
				// once. Unsynchronised, so concurrent first calls may each query.
				if (Iso2 != null) return Iso2;

				Iso2 = GetCountryCode(NativeApi.SysGeoType.Iso2);
				return Iso2;
			}
		}

		/// <summary>
		/// Gets the three-letter ISO 3166 country code of the user's geographical location.
		/// </summary>
		/// <value>The ISO3 code.</value>
		public static string CountryCodeIso3
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Iso3 != null) return Iso3;

				Iso3 = GetCountryCode(NativeApi.SysGeoType.Iso3);
				return Iso3;
			}
		}

		/// <summary>
		/// Gets the country code of the user's geographical location in a specific format.
		/// </summary>
		/// <param name="geoType">The requested geographical information type.</param>
		/// <returns>The ISO code.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCountryCode(NativeApi.SysGeoType geoType)
		{
			const int ErrorInsufficientBuffer = 122;

			int geoId = NativeApi.GetUserGeoID(NativeApi.GeoClass.Nation);

			if (geoId != -1)
			{
				// Capacity 4 holds a three-letter code plus terminator; longer results go through
				// the resize path below.
				var target = new StringBuilder(4);
				int error;

				while (true)
				{
					int length = NativeApi.GetGeoInfo(geoId, geoType, target, target.Capacity, 0);

					// A nonzero return means success; zero means failure, with details in the last
					// Win32 error.
					if (length != 0)
					{
						return target.ToString();
					}

					error = Marshal.GetHRForLastWin32Error();

					// Only an insufficient-buffer failure is retried; every other error leaves the
					// loop and is thrown below.
					if (error != NativeApi.HResultFromWin32(ErrorInsufficientBuffer))
					{
						break;
					}

					// A buffer size of zero asks for the required length instead of data.
					int size = NativeApi.GetGeoInfo(geoId, geoType, target, 0, 0);

					if (size == 0)
					{
						Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
					}

					// One extra character is reserved on top of the reported size before the loop
					// retries.
					target.EnsureCapacity(size + 1);
				}

				Marshal.ThrowExceptionForHR(error);
			}

			// An empty string, not an exception, means the OS has no nation set for the user (-1).
			return string.Empty;
		}
	}
}
