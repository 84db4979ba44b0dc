namespace Foundation.Interop.Wfp
{
	using System;
	using System.Runtime.InteropServices;
	using Foundation.Common.Interop;

	/// <summary>
	/// Declarations of the filtering engine's management API (fwpuclnt.dll, fwpmu.h).
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		private const string FwpuClnt = "fwpuclnt.dll";

		internal static readonly Guid FWPM_CONDITION_IP_LOCAL_ADDRESS = new Guid("d9ee00de-c1ef-4617-bfe3-ffd8f5a08957");
		internal static readonly Guid FWPM_CONDITION_IP_REMOTE_ADDRESS = new Guid("b235ae9a-1d64-49b8-a44c-5ff3d9095045");
		internal static readonly Guid FWPM_CONDITION_IP_SOURCE_ADDRESS = new Guid("ae96897e-2e94-4bc9-b313-b27ee80e574d");
		internal static readonly Guid FWPM_CONDITION_IP_DESTINATION_ADDRESS = new Guid("2d79133b-b390-45c6-8699-acaceaafed33");
		internal static readonly Guid FWPM_CONDITION_IP_LOCAL_PORT = new Guid("0c1ba1af-5765-453f-af22-a8f791ac775b");
		internal static readonly Guid FWPM_CONDITION_IP_REMOTE_PORT = new Guid("c35a604d-d22b-4e1a-91b4-68f674ee674b");
		// fwpmu.h defines the source and destination ports as the local and remote ports.
		internal static readonly Guid FWPM_CONDITION_IP_SOURCE_PORT = FWPM_CONDITION_IP_LOCAL_PORT;
		internal static readonly Guid FWPM_CONDITION_IP_DESTINATION_PORT = FWPM_CONDITION_IP_REMOTE_PORT;
		internal static readonly Guid FWPM_CONDITION_INTERFACE_INDEX = new Guid("667fd755-d695-434a-8af5-d3835a1259bc");
		internal static readonly Guid FWPM_CONDITION_SOURCE_INTERFACE_INDEX = new Guid("2311334d-c92d-45bf-9496-edf447820e2d");
		internal static readonly Guid FWPM_CONDITION_DESTINATION_INTERFACE_INDEX = new Guid("35cf6522-4139-45ee-a0d5-67b80949d879");
		internal static readonly Guid FWPM_CONDITION_FLAGS = new Guid("632ce23b-5167-435c-86d7-e903684aa80c");
		internal static readonly Guid FWPM_CONDITION_DIRECTION = new Guid("8784c146-ca97-44d6-9fd1-19fb1840cbf7");
		internal static readonly Guid FWPM_CONDITION_IP_PROTOCOL = new Guid("3971ef2b-623e-4f9a-8cb1-6e79b806b9a7");
		internal static readonly Guid FWPM_CONDITION_ALE_APP_ID = new Guid("d78e1e87-8644-4ea5-9437-d809ecefc971");

		internal static Guid GetLayerGuid(Layer layer)
		{
			switch (layer)
			{
				case Layer.AleAuthConnectV4: return new Guid("c38d57d1-05a7-4c33-904f-7fbceee60e82");
				case Layer.AleAuthConnectV6: return new Guid("4a72393b-319f-44bc-84c3-ba54dcb3b6b4");
				case Layer.AleAuthRecvAcceptV4: return new Guid("e1cd9fe7-f4b5-4273-96c0-592e487b8650");
				case Layer.AleAuthRecvAcceptV6: return new Guid("a3b42c97-9f04-4672-b87e-cee9c483257f");
				default: throw new ArgumentOutOfRangeException(nameof(layer), layer, null);
			}
		}

		internal enum FWP_DATA_TYPE : uint
		{
			FWP_EMPTY = 0,
			FWP_UINT8 = 1,
			FWP_UINT16 = 2,
			FWP_UINT32 = 3,
			FWP_UINT64 = 4,
			FWP_INT8 = 5,
			FWP_INT16 = 6,
			FWP_INT32 = 7,
			FWP_INT64 = 8,
			FWP_BYTE_ARRAY16_TYPE = 11,
			FWP_BYTE_BLOB_TYPE = 12,
			FWP_V4_ADDR_MASK = 0x100,
			FWP_V6_ADDR_MASK = 0x101
		}

		internal enum FWP_MATCH_TYPE : uint
		{
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWP_VALUE0
		{
			public FWP_DATA_TYPE type;
			public IntPtr any;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWP_BYTE_BLOB
		{
			public uint size;
			public IntPtr data;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct FWPM_DISPLAY_DATA0
		{
			public string name;
			public string description;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_SESSION0
		{
			public Guid sessionKey;
			public FWPM_DISPLAY_DATA0 displayData;
			public uint flags;
			public uint txnWaitTimeoutInMSec;
			public uint processId;
			public IntPtr sid;
			public IntPtr username;
			public int kernelMode;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_PROVIDER0
		{
			public Guid providerKey;
			public FWPM_DISPLAY_DATA0 displayData;
			public uint flags;
			public FWP_BYTE_BLOB providerData;
			public IntPtr serviceName;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_SUBLAYER0
		{
			public Guid subLayerKey;
			public FWPM_DISPLAY_DATA0 displayData;
			public uint flags;
			public IntPtr providerKey;
			public FWP_BYTE_BLOB providerData;
			public ushort weight;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_ACTION0
		{
			public uint type;
			public Guid filterType;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_FILTER_CONDITION0
		{
			public Guid fieldKey;
			public FWP_MATCH_TYPE matchType;
			public FWP_VALUE0 conditionValue;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct FWPM_FILTER0
		{
			public Guid filterKey;
			public FWPM_DISPLAY_DATA0 displayData;
			public uint flags;
			public IntPtr providerKey;
			public FWP_BYTE_BLOB providerData;
			public Guid layerKey;
			public Guid subLayerKey;
			public FWP_VALUE0 weight;
			public uint numFilterConditions;
			public IntPtr filterCondition;
			public FWPM_ACTION0 action;
			// The union of rawContext (UINT64) and providerContextKey (GUID): 16 bytes, 8-aligned.
			public ulong rawContext;
			public ulong providerContextKeyHigh;
			public IntPtr reserved;
			public ulong filterId;
			public FWP_VALUE0 effectiveWeight;
		}

		[DllImport(FwpuClnt, CharSet = CharSet.Unicode)]
		internal static extern Win32Error FwpmEngineOpen0(string serverName, uint authnService, byte[] authIdentity, ref FWPM_SESSION0 session0, out FwpmEngineHandle engineHandle);

		[DllImport(FwpuClnt)]
		internal static extern Win32Error FwpmEngineClose0(IntPtr engineHandle);

		[DllImport(FwpuClnt)]
		internal static extern Win32Error FwpmProviderAdd0(FwpmEngineHandle engineHandle, ref FWPM_PROVIDER0 provider, byte[] securityDescriptor);

		[DllImport(FwpuClnt)]
		internal static extern Win32Error FwpmSubLayerAdd0(FwpmEngineHandle engineHandle, ref FWPM_SUBLAYER0 subLayer, byte[] securityDescriptor);

		[DllImport(FwpuClnt)]
		internal static extern Win32Error FwpmFilterAdd0(FwpmEngineHandle engineHandle, ref FWPM_FILTER0 filter, byte[] securityDescriptor, out ulong id);

		[DllImport(FwpuClnt)]
		internal static extern Win32Error FwpmFilterDeleteByKey0(FwpmEngineHandle engineHandle, ref Guid key);

		[DllImport(FwpuClnt)]
		internal static extern void FwpmFreeMemory0(ref IntPtr p);

		[DllImport(FwpuClnt, CharSet = CharSet.Unicode)]
		internal static extern Win32Error FwpmGetAppIdFromFileName0(string fileName, out FwpmMemory appId);
	}
}
