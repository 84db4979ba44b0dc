using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Foundation.Common.Data;
using Microsoft.Win32;

namespace Foundation.Common.Security.Instance
{
    /// <summary>
    /// The instance id of this machine: the prefix and the MD5 hex of the machine's traits and the
    /// layout version; with a registry key set, the id stored there (HKCU) is kept once made.
    /// </summary>
    internal sealed class InstanceIdProvider : IValueProvider<string>
    {
        private const string StoredIdName = "InstanceId";

        private readonly IValueProvider<byte> _versionProvider;
        private readonly string _prefix;
        private readonly string _storeKeyPath;
        private readonly bool _writeId;

        public InstanceIdProvider(IValueProvider<byte> versionProvider, string prefix, string storeKeyPath = null, bool writeId = false)
        {
            _versionProvider = versionProvider ?? throw new ArgumentNullException(nameof(versionProvider));
            _prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            _storeKeyPath = storeKeyPath;
            _writeId = writeId;
        }

        public string Value
        {
            get
            {
                if (_storeKeyPath == null)
                    return Compute(_versionProvider.Value);

                using (var key = Registry.CurrentUser.CreateSubKey(_storeKeyPath))
                {
                    if (key.GetValue(StoredIdName) is string stored)
                        return stored;

                    var id = Compute(_versionProvider.Value);
                    if (_writeId)
                        key.SetValue(StoredIdName, id);
                    return id;
                }
            }
        }

        internal string Compute(byte version)
        {
            if (version < InstanceIdVersions.MinVersion || version > InstanceIdVersions.MaxVersion)
                throw new ArgumentOutOfRangeException(nameof(version));

            // The host name takes part from version 3 on; the legacy layout has the machine GUID only.
            var traits = version.ToString() + "|" + MachineGuid.Value.ToString("D");
            if (version >= 3)
                traits += "|" + Dns.GetHostName();

            using (var md5 = MD5.Create())
                return _prefix + BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(traits))).Replace("-", string.Empty);
        }
    }
}
