/*
 * Pins a caller's array in memory and, on explicit disposal, zeroes its elements before releasing
 * the pin.
 */
using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Security
{
    public class ArrayProtector<T> : IDisposable
    {
        private readonly T[] array;

        private readonly GCHandle gcHandle;
        private bool disposed;

        public ArrayProtector(T[] array)
        {
            this.array = array;

            // Pinning stops the garbage collector from relocating the array until the handle is
            // freed.
            gcHandle = GCHandle.Alloc(this.array, GCHandleType.Pinned);
        }

        ~ArrayProtector()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only explicit disposal clears the elements; the finalizer path just frees the
                // pin.
                if (disposing)
                {
                    Array.Clear(array, 0, array.Length);
                }

                gcHandle.Free();
                disposed = true;
            }
        }
    }
}
