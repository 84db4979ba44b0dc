/*
 * Holds a fixed default virtual location code, set in the constructor and exposed through a
 * get-only property.
 */
using Foundation.Sdk;

namespace Velbelor.Shared
{
    internal sealed class VelbelorProductSettings : IProductSettings
    {
        #region Constructors

        public VelbelorProductSettings()
        {
            DefaultVirtualLocationCode = "HybridNL";
        }

        #endregion

        #region IProductSettings members

        public string DefaultVirtualLocationCode { get; }

        #endregion
    }
}
