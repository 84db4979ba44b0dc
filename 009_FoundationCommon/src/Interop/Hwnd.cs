using Foundation.Annotations;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Foundation.Common.Interop
{
    /// <summary>
    /// Provides typesafe wrapping for unmanaged <c>HWND</c>s.
    /// </summary>
    [DebuggerDisplay( @"Handle:{_handle}, ClassName:{ClassName}, IsNull:{IsNull}, IsVisible:{IsVisible}" )]
    public readonly struct Hwnd : IEquatable<Hwnd>
    {
        /// <summary>
        /// Value of the Win32 BM_CLICK message; buttons handle it as if the user clicked them, and
        /// other window classes may ignore it.
        /// </summary>
        private const int BM_CLICK = 0x00F5;

        /// <summary>
        /// The only field, so equality, hashing and every native call go by this raw value; a
        /// handle that the system later reuses for another window compares equal.
        /// </summary>
        private readonly IntPtr _handle;

        /// <summary>
        /// Initializes a new instance of the <see cref="Hwnd"/> struct from a handle.
        /// </summary>
        /// <param name="preexistingHandle">Pre-existing <c>HWND</c>.</param>
        public Hwnd( IntPtr preexistingHandle )
        {
            // No validation happens here: a zero or stale handle is accepted and only shows up as
            // failures or empty results from the property getters.
            _handle = preexistingHandle;
        }

        /// <summary>
        /// Checks whether this instance is <c>null</c>, that is, having zero value of the handle.
        /// </summary>
        public bool IsNull => _handle == IntPtr.Zero;

        /// <summary>
        /// Checks whether the window is visible.
        /// </summary>
        public bool IsVisible => UnsafeNativeMethods.IsWindowVisible( (IntPtr)this );

        /// <summary>
        /// Retrieves window class name.
        /// </summary>
        public string ClassName
        {
            get
            {
                // Class names are limited to 256 characters, so 512 leaves headroom; a longer name
                // would be cut at the buffer size rather than failing.
                var sb = new StringBuilder( 512 );
                // GetClassName returns zero on failure, for example for a destroyed window, and
                // this maps that to an empty string instead of throwing.
                if ( UnsafeNativeMethods.GetClassName( (IntPtr)this, sb, sb.Capacity ) == 0 )
                    return string.Empty;

                return sb.ToString();
            }
        }

        /// <summary>
        /// Retrieves window control ID.
        /// </summary>
        public int CtrlId => UnsafeNativeMethods.GetDlgCtrlID( (IntPtr)this );

        /// <summary>
        /// Retrieves the text of the window.
        /// </summary>
        public string Text
        {
            get
            {
                // The extra character is room for the terminating null; when the text is empty the
                // buffer is 1 and GetWindowText returns 0, giving an empty string.
                var sb = new StringBuilder( UnsafeNativeMethods.GetWindowTextLength( (IntPtr)this ) + 1 );
                // The length and the text are read in two separate calls, so text that grows in
                // between comes back truncated to the earlier length.
                if ( UnsafeNativeMethods.GetWindowText( (IntPtr)this, sb, sb.Capacity ) == 0 )
                    return string.Empty;

                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns the value of the <see cref="Hwnd"/> as a <see cref="IntPtr"/> value.
        /// </summary>
        /// <param name="h">The source <see cref="Hwnd"/>.</param>
        /// <returns>The value of the <see cref="Hwnd"/> as a <see cref="IntPtr"/> value.</returns>
        [NotNull]
        public static explicit operator IntPtr( Hwnd h ) => h.DangerousGetHandle();

        /// <summary>
        /// Converts the value of a <see cref="IntPtr"/> object to a <see cref="Hwnd"/>.
        /// </summary>
        /// <param name="h">The source <see cref="IntPtr"/>.</param>
        /// <returns>A <see cref="Hwnd"/> object.</returns>
        [NotNull]
        public static implicit operator Hwnd( IntPtr h ) => new Hwnd( h );

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==( Hwnd left, Hwnd right ) => left.Equals( right );

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=( Hwnd left, Hwnd right ) => !( left == right );

        /// <summary>
        /// Converts the value of a <see cref="Hwnd"/> object to a <see cref="IntPtr"/> object.
        /// </summary>
        /// <param name="hwnd">The source <see cref="Hwnd"/>.</param>
        /// <returns>A <see cref="IntPtr"/> object.</returns>
        [NotNull]
        public static IntPtr ToIntPtr( [NotNull] Hwnd hwnd ) => hwnd._handle;

        /// <summary>
        /// Converts the value of a <see cref="IntPtr"/> object to a <see cref="Hwnd"/>.
        /// </summary>
        /// <param name="hwnd">The source <see cref="IntPtr"/>.</param>
        /// <returns>A <see cref="Hwnd"/> object.</returns>
        [NotNull]
        public static Hwnd FromIntPtr( IntPtr hwnd ) => new Hwnd( hwnd );

        /// <summary>
        /// Returns the value of the <see cref="Hwnd"/> as a <see cref="IntPtr"/> value.
        /// </summary>
        /// <returns>The value of the <see cref="Hwnd"/> as a <see cref="IntPtr"/> value.</returns>
        [NotNull]
        public IntPtr DangerousGetHandle() => _handle;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the <paramref name= "other" /> parameter; otherwise, <see langword="false"/>.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals( Hwnd other )
        {
            // Equality compares only the handle value, never window identity or state.
            return _handle.Equals( other._handle );
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>
        /// <see langword="true"/> if the specified object is equal to this instance; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // Boxed values of other types, including a raw IntPtr with the same value, are not
            // equal to an Hwnd.
            if ( obj is Hwnd )
            {
                var other = (Hwnd)obj;
                return Equals( other );
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the same field as Equals, so equal instances always hash alike.
            return _handle.GetHashCode();
        }

        /// <summary>
        /// Sends BM_CLICK message to the window.
        /// </summary>
        public void SendClickMessage() => SendMessage( BM_CLICK );

        /// <summary>
        /// Hides the window.
        /// </summary>
        /// <param name="wait">Whether to wait until window hides.</param>
        public void Hide( bool wait = false )
        {
            // The synchronous path blocks until the owning thread processes the change, so it can
            // hang on a window whose thread is unresponsive; the async path only posts the
            // request.
            if ( wait )
                // Modifies the window's visibility state and may do other things specific to the
                // window. For more information, see ShowWindow function. This function returns
                // only after the window has been shown and the visibility flag set.
                UnsafeNativeMethods.ShowWindow( _handle, UnsafeNativeMethods.ShowWindowCommand.SW_HIDE );
            else
                // Modifies the window's visibility state and may do other things specific to the
                // window. For more information, see ShowWindow function. This function returns
                // without waiting, even if the window has not been shown.
                UnsafeNativeMethods.ShowWindowAsync( _handle, UnsafeNativeMethods.ShowWindowCommand.SW_HIDE );
        }

        /// <summary>
        /// Posts unicode messages to this control.
        /// </summary>
        /// <typeparam name="TMessage">Specific type of the message.</typeparam>
        /// <param name="message">Message to send.</param>
        private void SendMessage<TMessage>( TMessage message ) where TMessage : struct, IConvertible
        {
            // Both message parameters are always zero, so this only suits messages that take no
            // arguments, such as BM_CLICK; SendMessage blocks until the target window handles the
            // message.
            UnsafeNativeMethods.SendMessage( _handle, Convert.ToUInt32( message, CultureInfo.InvariantCulture ), 0, 0 );
        }
    }
}
