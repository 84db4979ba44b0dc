/*
 * Declares an Initialize call on a disposable type, so holders dispose it when done.
 */
using System;

namespace Velbelor.Windows.Services.VpnOptions
{
    public interface IVpnOptionsInitializer : IDisposable
    {
        void Initialize();
    }
}
