namespace Foundation.Common.Interop;

using Microsoft.Win32.SafeHandles;

/// <summary>
/// This class closes a generic native Handle
/// </summary>
/// <remarks>
/// Should be used for handles which values are either 0 or -1 to indicate failure
/// </remarks>
public class SafeHandleClose : SafeHandleZeroOrMinusOneIsInvalid
{
    /// <summary>
    /// Owns the handle by default, so CloseHandle runs on release.
    /// </summary>
    public SafeHandleClose()
        : this(ownsHandle: true)
    {
    }

    public SafeHandleClose(bool ownsHandle)
        : base(ownsHandle)
    {
    }

    protected sealed override bool ReleaseHandle()
    {
        // The handle field is reset only when CloseHandle succeeds; a false return tells the
        // runtime the release failed.
        if (UnsafeNativeMethods.CloseHandle(this.handle))
        {
            this.handle = default;

            return true;
        }

        return false;
    }
}
