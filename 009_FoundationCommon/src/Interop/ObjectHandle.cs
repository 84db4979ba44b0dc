using Foundation.Annotations;
using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
    /// <summary>
    /// Wrapper class for safer handling of <see cref="GCHandle"/> instances.
    /// </summary>
    public abstract class ObjectHandle : SafeHandle
    {
        /// <summary>
        /// Keeps the target reachable by the managed code for as long as this wrapper exists,
        /// independently of the GC handle.
        /// </summary>
        private readonly object _target; // Strong reference to prevent GC.

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectHandle"/> class.
        /// </summary>
        /// <param name="invalidHandleValue">Handle representing an invalid value.</param>
        /// <param name="ownsHandle">A value indicating whether this instance owns the handle.</param>
        protected ObjectHandle( IntPtr invalidHandleValue, bool ownsHandle )
            : base( invalidHandleValue, ownsHandle )
        {
        }

        /// <summary>
        /// Gets a value indicating whether the handle value is invalid.
        /// </summary>
        public override bool IsInvalid => IsClosed || Address == IntPtr.Zero;

        /// <summary>
        /// Gets the target address pointed by a <see cref="GCHandle"/> instance.
        /// </summary>
        public IntPtr Address => handle;

        /// <summary>
        /// Gets the target pointed by a <see cref="GCHandle"/> instance.
        /// </summary>
        public object Target
        {
            get => _target;
            // Init-only and protected, so the target is set once by a derived constructor and
            // never changes afterward.
            protected init => _target = value;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ObjectHandle{T}"/> class with the specified object and default options.
        /// </summary>
        /// <returns>An <see cref="ObjectHandle{T}"/> instance containing a handle to the specified object using default <see cref="GCHandleType.Pinned"/> handle type.</returns>
        /// <typeparam name="T">Type of the target object.</typeparam>
        /// <param name="target">The target object to get a handle to.</param>
        [NotNull]
        public static ObjectHandle<T> Create<T>( T target )
            where T : class
        {
            // Rejects null before allocating, so no handle is ever created for a null target.
            Check.NotNull( target, nameof( target ) );
            // Whether the object is actually pinned depends on ObjectHandle<T>; that constructor
            // is defined elsewhere in this partial class.
            return new ObjectHandle<T>( target );
        }

        /// <summary>
        /// Returns a strongly-typed <typeparamref name="T"/> object from a pointer to its handle.
        /// </summary>
        /// <typeparam name="T">Type of the handle.</typeparam>
        /// <param name="handle">Pointer to a <see cref="GCHandle"/> containing the handle to the target object.</param>
        public static T FromHandle<T>( IntPtr handle ) => (T)GCHandle.FromIntPtr( handle ).Target;
    }

    /// <summary>
    /// Wrapper class for safer handling of <see cref="GCHandle"/> instances.
    /// </summary>
    /// <typeparam name="T">Type of the target class.</typeparam>
    public sealed partial class ObjectHandle<T> : ObjectHandle
        where T : class
    {
        private readonly GCHandle _gch;
        private readonly T _target;

        /// <summary>
        /// Gets the target pointed by a <see cref="GCHandle"/> instance.
        /// </summary>
        [NotNull]
        public new T Target => _target;

        /// <summary>
        /// Releases a <see cref="GCHandle"/> instance.
        /// </summary>
        /// <returns>
        /// true if the handle is released successfully;
        /// otherwise, in the event of a catastrophic failure, false.
        /// </returns>
        protected override bool ReleaseHandle()
        {
            // IsAllocated guards against freeing twice or freeing a handle that was never
            // allocated, since GCHandle.Free throws in that case.
            if ( _gch.IsAllocated )
                _gch.Free();

            // Clearing the address makes IsInvalid true afterward, because it tests for a zero
            // Address.
            handle = IntPtr.Zero;
            return true;
        }
    }
}
