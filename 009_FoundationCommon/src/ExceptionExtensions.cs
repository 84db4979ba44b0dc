using System;
using System.ComponentModel;
using Foundation.Annotations;
using Foundation.Common.Interop;

namespace Foundation.Common
{
    /// <summary>
    /// Тип определяет методы-расширения для <see cref="Exception"/>.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Возвращает значение НRESULT для заданного исключения.
        /// </summary>
        /// <param name="exception">Исключение.</param>
        /// <returns>Значение HRESULT.
        /// </returns>
        public static int GetHResult( this Exception exception )
        {
            // A null exception is rejected here before any type test.
            Check.NotNull( exception, nameof( exception ) );

            // Win32Exception is mapped from its native error code to an HRESULT, so callers get
            // one code space. The HResult property is used for every other exception.
            if (exception is Win32Exception win32Exception)
                return new Win32Error( win32Exception.NativeErrorCode ).ToHRESULT().Code;

            return exception.HResult;
        }

        /// <summary>
        /// Определяет, содержит ли исключение значение НRESULT.
        /// </summary>
        /// <param name="exception">Исключение.</param>
        /// <param name="result">Значение НRESULT.</param>
        /// <returns>Значение, указывающее, содержит ли исключение значение НRESULT.
        /// <b>true</b>, если значение НRESULT определено, в противном случае — <b>false</b>.</returns>
        public static bool TryGetHResult( this Exception exception, out int result )
        {
            result = GetHResult( exception );

            // When the code equals this constant, it counts as "no specific HRESULT" and the
            // method returns false. The out value is still set, though.
            return unchecked( (int) 0x80131500 ) != result;
        }

        /// <summary>
        /// Определяет, содержит ли исключение определенное значение НRESULT.
        /// </summary>
        /// <param name="exception">Исключение.</param>
        /// <param name="error">Значение НRESULT.</param>
        /// <returns>Значение, указывающее, содержит ли исключение определенное значение НRESULT.
        /// <b>true</b>, если значение НRESULT определено и совпадает с переданным, в противном случае — <b>false</b>.</returns>
        public static bool Match( this Exception exception, HRESULT error )
        {
            // Exceptions that report no specific HRESULT never match, even if error is that same
            // constant.
            return exception.TryGetHResult( out int code ) && error.Equals( new HRESULT( code ) );
        }
    }
}
