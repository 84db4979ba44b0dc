/*
 * Derives a 16-byte key once per process with Rfc2898DeriveBytes at 4096 iterations. The password
 * is the product name of ObjectProtector's assembly, the salt is the bytes of MachineGuid.Value,
 * and CompatKey128 exposes the result read-only.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Foundation.Common.Extensions;
using NLog;

namespace Foundation.Common.Security
{
    internal static class DataProtection
    {
        #region Private Fields

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        #endregion Private Fields

        #region Public Properties

        public static IReadOnlyList<byte> CompatKey128
        {
            get { return _compatKey128.Value; }
        }

        #endregion Public Properties

        #region Private Methods

        private static IReadOnlyList<byte> GetCompatKey128()
        {
            try
            {
                using (var generator = new Rfc2898DeriveBytes(typeof(ObjectProtector).Assembly.GetProductName(), MachineGuid.Value.ToByteArray(), 4096))
                {
                    // 128 >> 3 is 16, the key length in bytes.
                    return generator.GetBytes(128 >> 3);
                }
            }
            catch (Exception ex)
            {
                // Any failure here is logged and rethrown.
                _logger.Fatal(ex, "Failed to create system protection entropy.");
                throw;
            }
        }

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Lazy in its default thread-safety mode runs GetCompatKey128 at most once and caches a
        /// thrown exception, so after one failure every read of CompatKey128 rethrows it.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<byte>> _compatKey128 = new Lazy<IReadOnlyList<byte>>(GetCompatKey128);

        #endregion Private Fields
    }
}
