/*
 * Safe handle that owns a power-setting notification registration and unregisters it on release;
 * zero and -1 count as invalid and are never released.
 */
namespace Foundation.Common.Interop;

using Microsoft.Win32.SafeHandles;

internal sealed class SafePowerSettingNotifyHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    public SafePowerSettingNotifyHandle()
        : this(ownsHandle: true)
    {
    }

    public SafePowerSettingNotifyHandle(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    protected override bool ReleaseHandle()
    {
        return UnsafeNativeMethods.UnregisterPowerSettingNotification(this.handle);
    }
}
