/*
 * Disposes the service registry passed in at construction, trying asynchronous disposal before
 * synchronous disposal and logging the outcome.
 */
namespace Velbelor.Windows.Sdk.Services {
  
  using System;
  using System.Threading.Tasks;
  using Foundation.Common;
  using Foundation.Vpn.Sdk;
  using NLog;

  internal sealed class VpnServiceRegistryFinalizer : Velbelor.Windows.Sdk.IServiceRegistryFinalizer {

    static private readonly ILogger Log = LogManager.GetCurrentClassLogger();
    private readonly IServiceRegistry registry;
    

    public VpnServiceRegistryFinalizer(IServiceRegistry e) {
      registry = e.EnsureNotNull<IServiceRegistry>("EPHKDIAHOPFAMCBJEKIMBHNLCDOJJEOBFEOG");
    }
    

    private IServiceRegistry Registry { get { return registry; } }

    async public Task Execute() {
      Log.Trace("Disposing VpnServiceRegistry...");
      try {
        // The || short-circuits, so TryDispose runs only when TryAsyncDispose returns false; if
        // both return false, a warning is logged instead.
        if (await Registry.TryAsyncDispose().ConfigureAwait(false) ||
            Registry.TryDispose()) {
          Log.Info("VpnServiceRegistry disposed");
        } else {
          Log.Warn("VpnServiceRegistry was missed");
        }
      } catch(Exception em) {
        Log.Error(em, "VpnServiceRegistry was missed");
      }
    }

  }

  
    
}
