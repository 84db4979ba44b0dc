using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
    public sealed partial class ObjectHandle<T>
    {
        /// <summary>
        /// Allocates a <see cref="GCHandleType.Pinned" /> handle to <paramref name="target" />; the
        /// handle value is the one <see cref="ObjectHandle.FromHandle{T}" /> takes back.
        /// </summary>
        public ObjectHandle( T target )
            : base( IntPtr.Zero, true )
        {
            _target = target;
            base.Target = target;
            _gch = GCHandle.Alloc( target, GCHandleType.Pinned );
            SetHandle( GCHandle.ToIntPtr( _gch ) );
        }
    }
}
