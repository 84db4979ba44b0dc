/*
 * Provides one lazily created shared instance that records in data storage whether the privacy
 * policy and terms were shown. SetPpTosShown writes the flag and WasPpTosShown reads it back under
 * the same key.
 */
using System;
using Foundation.Common.Data;
using Foundation.Vpn.VelbeLor;

namespace Velbelor.Windows.Logic.DynamicSpace
{
    public class FirstRunPrivacyPolicyAndTosService
    {
        private static readonly Lazy<FirstRunPrivacyPolicyAndTosService> LazyImpl = new Lazy<FirstRunPrivacyPolicyAndTosService>(() => new FirstRunPrivacyPolicyAndTosService());

        private readonly IDataStorage _dataStorage;

        private FirstRunPrivacyPolicyAndTosService()
        {
            _dataStorage = Utility.GetDataStorage();
        }

        public static FirstRunPrivacyPolicyAndTosService Instance => LazyImpl.Value;

        public bool WasPpTosShown()
        {
            bool wasPpTosShown = false;
            // The non-short-circuit & gives true only when the read succeeds and the stored value
            // is true, so a missing key yields false.
            return _dataStorage.TryRead("FirstRunPrivacyPolicyAndTosService_wasPpTosShown", ref wasPpTosShown) & wasPpTosShown;
        }

        public void SetPpTosShown()
        {
            _dataStorage.Write("FirstRunPrivacyPolicyAndTosService_wasPpTosShown", true);
        }
    }
}
