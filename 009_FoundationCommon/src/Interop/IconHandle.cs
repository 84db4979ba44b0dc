using Microsoft.Win32.SafeHandles;
using System.Drawing;
using System.Security.Permissions;

namespace Foundation.Common.Interop
{
    /// <summary>
    /// Represents a wrapper class for a HICON handle.
    /// </summary>
    [SecurityPermission( SecurityAction.LinkDemand, UnmanagedCode = true )]
    public sealed class IconHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IconHandle"/> class.
        /// </summary>
        public IconHandle() : base( true )
        {
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public Icon GetIcon() => Icon.FromHandle( handle );

        /// <summary>
        /// When overridden in a derived class, executes the code required to free the handle.
        /// </summary>
        /// <returns>
        /// true if the handle is released successfully; otherwise, in the event of a catastrophic failure, false. In this case, it generates a releaseHandleFailed MDA Managed Debugging Assistant.
        /// </returns>
        protected override bool ReleaseHandle()
        {
            // The return value comes straight from DestroyIcon; false is reported to the runtime
            // as a failed release.
            return UnsafeNativeMethods.DestroyIcon( handle );
        }
    }
}
