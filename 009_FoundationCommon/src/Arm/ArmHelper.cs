using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NLog;

namespace Foundation.Common.Arm
{
	public static class ArmHelper
	{
		private static readonly ILogger Log = LogManager.GetCurrentClassLogger();
		private static readonly object LockObj = new object();
		private static bool? _isArmMachine = null;

		public static bool IsNotArmMachine
		{
			get => !IsArmMachine();
		}

		/// <summary>
		/// The result is computed once per process and cached, including any result forced by a
		/// failure. The lock ensures that concurrent first calls run the check only once.
		/// </summary>
		public static bool IsArmMachine()
		{
			// Fast path that returns the cached value without taking the lock.
			if( _isArmMachine.HasValue )
				return _isArmMachine.Value;

			lock( LockObj )
			{
				// Checks again because another thread may have stored the result while this one
				// waited for the lock.
				if( _isArmMachine.HasValue )
					return _isArmMachine.Value;

				// We assume ARM architecture and only change it if we are certain it is not.
				bool isArm = true;

				try
				{
					System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
					if( IsWow64Process2( process.Handle, out ushort processMachine, out ushort nativeMachine ) )
					{
						// Logs the mapped true/false value, not the raw machine code.
						Log.Info( $"ProcessMachine={MachineTypeToIsArm( processMachine )}" );
						Log.Info( $"NativeMachine={MachineTypeToIsArm( nativeMachine )}" );

						// Only the native machine decides the result. The process machine is
						// logged for diagnosis only, so an x86 process on an ARM64 host still
						// counts as ARM.
						if( MachineTypeToIsArm( nativeMachine ) )
						{
							isArm = true;
						}
						else
						{
							isArm = false;
						}
					}
					else
					{
						Log.Info( "IsWow64Process2() returned false, meaning it's not a Win 10 on x64, so almost certainly not ARM" );
						isArm = false;
					}
				}
				catch( Exception ex )
				{
					// Any failure, including the entry point being absent on older Windows, yields
					// false. That false is cached like a normal result, so the check is never
					// retried.
					Log.Error( "Exception when checking IsWow64Process2: " + ex.Message );
					isArm = false;
				}

				_isArmMachine = isArm;
				return isArm;
			}
		}

		private static bool MachineTypeToIsArm( ushort machineType )
		{
			switch( machineType )
			{
				case 0x8664:
					// explicit listing of x64 architecture, not ARM
					return false;

				case 0x014C:
					// explicit listing of x86 architecture, not ARM
					return false;

				case 0x01C0:
					// explicit listing of ARM architecture
					return true;

				case 0xAA64:
					// explicit listing of ARM64 architecture
					return true;

				case 0:
					// can't detect architecture, probably not ARM	
					return false;
			}

			// assume unknown architectures not ARM
			return false;
		}

		[DllImport( "kernel32.dll", EntryPoint = "IsWow64Process2", SetLastError = true )]
		private static extern bool IsWow64Process2( IntPtr handle, out ushort processMachine, out ushort nativeMachine );
	}
}
