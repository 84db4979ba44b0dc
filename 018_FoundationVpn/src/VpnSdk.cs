/*
 * Holds two process-wide providers, the VPN service provider and the device hash source, in
 * write-once static slots. Each slot must be set through its Initialize method before its property
 * is read. Reading an unset slot throws InvalidOperationException, and so does a second
 * initialization.
 */
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using System;
using System.Runtime.CompilerServices;

namespace Foundation.Vpn
{
  public static class VpnSdk
  {
    private static IVpnServiceProvider serviceProvider;
    private static IValueProvider<string> deviceHashProvider;

    public static IVpnServiceProvider ServiceProvider
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // A missing setup therefore fails at first use instead of returning null to the caller.
        IVpnServiceProvider vpnServiceProvider = VpnSdk.serviceProvider ?? throw new InvalidOperationException(StringTable.Instance.Get(1662));
        return vpnServiceProvider;
      }
    }

    public static IValueProvider<string> DeviceHash
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        IValueProvider<string> valueProvider = VpnSdk.deviceHashProvider ?? throw new InvalidOperationException(StringTable.Instance.Get(1718));
        return valueProvider;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitializeServiceProvider(IVpnServiceProvider value)
    {
      // Only a null slot may be written, so passing null leaves the slot open and the getter still
      // throws.
      if (VpnSdk.serviceProvider != null)
        throw new InvalidOperationException(StringTable.Instance.Get(1782));
      VpnSdk.serviceProvider = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InitializeDeviceHashProvider(IValueProvider<string> value)
    {
      if (VpnSdk.deviceHashProvider != null)
        throw new InvalidOperationException(StringTable.Instance.Get(1838));
      VpnSdk.deviceHashProvider = value;
    }
  }
}
