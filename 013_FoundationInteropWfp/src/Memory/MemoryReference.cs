using System;
using System.Runtime.InteropServices;

namespace Foundation.Interop.Memory
{
	/// <summary>
	/// Owns a block of unmanaged memory; the derived class says how the block is released.
	/// </summary>
	public abstract class MemoryReference : SafeHandle
	{
		protected MemoryReference()
			: base(IntPtr.Zero, true)
		{
		}

		public IntPtr Address => handle;

		public override bool IsInvalid => handle == IntPtr.Zero;

		/// <summary>
		/// Copies the bytes to a new block of the process heap.
		/// </summary>
		public static MemoryReference Create(byte[] data)
		{
			var memory = new HGlobalMemory(data.Length);
			Marshal.Copy(data, 0, memory.Address, data.Length);
			return memory;
		}

		public static implicit operator IntPtr(MemoryReference memory) => memory?.Address ?? IntPtr.Zero;

		private sealed class HGlobalMemory : MemoryReference
		{
			public HGlobalMemory(int size)
			{
				SetHandle(Marshal.AllocHGlobal(size));
			}

			protected override bool ReleaseHandle()
			{
				Marshal.FreeHGlobal(handle);
				return true;
			}
		}
	}
}
