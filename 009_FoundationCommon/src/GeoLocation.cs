using System;
using System.Text;
using Foundation.Common.Interop;

namespace Foundation.Common
{
    /// <summary>
    /// Тип определяют дополнительные географические сведения.
    /// </summary>
    public static class GeoLocation
    {
        /// <summary>
        /// Код страны в соответствии с ISO 3166 с двухбуквенным идентификатором.
        /// </summary>
        /// <returns>Двухбуквенный код в соответствии с ISO 3166.</returns>
        public static string CountryCodeIso2
        {
            get
            {
                // The value is computed on first use and then cached for the life of the process.
                // Two threads may both compute it, and the last write wins.
                if (_countryCodeIso2 is not null)
                    return _countryCodeIso2;

                return _countryCodeIso2 = GetGeoCode( UnsafeNativeMethods.SYSGEOTYPE.GEO_ISO2 );
            }
        }

        /// <summary>
        /// Код страны в соответствии с ISO 3166 с трехбуквенным идентификатором.
        /// </summary>
        /// <returns>Трехбуквенный код в соответствии с ISO 3166.</returns>
        public static string CountryCodeIso3
        {
            get
            {
                if (_countryCodeIso3 is not null)
                    return _countryCodeIso3;

                return _countryCodeIso3 = GetGeoCode( UnsafeNativeMethods.SYSGEOTYPE.GEO_ISO3 );
            }
        }

        /// <summary>
        /// volatile makes a cached string written by one thread visible to other threads. An empty
        /// string is cached as well, so a missing geo ID is not queried again.
        /// </summary>
        private static volatile string? _countryCodeIso2;
        private static volatile string? _countryCodeIso3;
        private static volatile string? _currentUserGeoInfo;


        /// <summary>
        /// Строкой кода языка и страны/региона в формате RFC 1766 или строкой из четырех цифр Windows, идентифицирующей это расположение.
        /// </summary>
        public static string CurrentUserGeoInfo
        {
            get
            {
                if (_currentUserGeoInfo is not null)
                    return _currentUserGeoInfo;

                return _currentUserGeoInfo = GetCurrentUserGeoInfo();
            }
        }

        /// <summary>
        /// Returns an empty string when the user's nation is not available. Any other failure of
        /// GetGeoInfo is thrown as an exception.
        /// </summary>
        private static string GetCurrentUserGeoInfo()
        {
            int geoId = UnsafeNativeMethods.GetUserGeoID( UnsafeNativeMethods.SYSGEOCLASS.GEOCLASS_NATION );
            var infoType = UnsafeNativeMethods.SYSGEOTYPE.GEO_RFC1766;
            // The string is requested in the user's default language.
            ushort langId = UnsafeNativeMethods.GetUserDefaultLcid();

            if (geoId == UnsafeNativeMethods.GEOID_NOT_AVAILABLE)
                return string.Empty;

            // Starts with a small buffer. The loop grows it only when the call reports an
            // insufficient buffer.
            var buffer = new StringBuilder( 6 );
            int count;
            do
            {
                if (UnsafeNativeMethods.GetGeoInfo( geoId, infoType, buffer, buffer.Capacity, langId ) > 0)
                    return buffer.ToString();

                count = System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error();
                // Only an insufficient-buffer failure retries. Any other error leaves the loop and
                // is thrown below.
                if (count != UnsafeNativeMethods.HRESULT_FROM_WIN32( (int) Win32Error.ERROR_INSUFFICIENT_BUFFER ))
                    break;

                // Buffer too small! Get buffer length needed and resize buffer
                int pre = UnsafeNativeMethods.GetGeoInfo( geoId, infoType, buffer, 0, langId );
                if (pre == 0) // Failed to get size
                    System.Runtime.InteropServices.Marshal.ThrowExceptionForHR( System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error() );

                // One extra character is added on top of the size the size query reported.
                buffer.EnsureCapacity( pre + 1 );
            }
            while (true);

            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR( count );
            // Reached only if the HRESULT is not treated as a failure, so empty is returned.
            return string.Empty;
        }

        /// <summary>
        /// Shared by the ISO2 and ISO3 properties. Language 0 is passed instead of the user's
        /// language.
        /// </summary>
        private static string GetGeoCode( UnsafeNativeMethods.SYSGEOTYPE code )
        {
            int geoId = UnsafeNativeMethods.GetUserGeoID( UnsafeNativeMethods.SYSGEOCLASS.GEOCLASS_NATION );
            if (geoId == UnsafeNativeMethods.GEOID_NOT_AVAILABLE)
                return string.Empty;

            // A capacity of 4 covers a three-letter code plus its terminator. Longer results go
            // through the resize path.
            var buffer = new StringBuilder( 4 );
            int count;
            do
            {
                if (UnsafeNativeMethods.GetGeoInfo( geoId, code, buffer, buffer.Capacity, 0 ) > 0)
                    return buffer.ToString();

                count = System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error();
                if (count != UnsafeNativeMethods.HRESULT_FROM_WIN32( (int) Win32Error.ERROR_INSUFFICIENT_BUFFER ))
                    break;

                // Buffer too small! Get buffer length needed and resize buffer
                int pre = UnsafeNativeMethods.GetGeoInfo( geoId, code, buffer, 0, 0 );
                if (pre == 0) // Failed to get size
                    System.Runtime.InteropServices.Marshal.ThrowExceptionForHR( System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error() );

                buffer.EnsureCapacity( pre + 1 );
            }
            while (true);

            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR( count );
            return string.Empty;
        }
    }
}
