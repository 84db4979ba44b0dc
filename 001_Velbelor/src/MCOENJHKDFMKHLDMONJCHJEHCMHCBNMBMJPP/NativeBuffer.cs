/*
 * Value struct pairing a kind value with a native-sized pointer and an integer size.
 */
namespace MCOENJHKDFMKHLDMONJCHJEHCMHCBNMBMJPP
{
	internal struct NativeBuffer
	{

#pragma warning disable 0649
		public BMAPGONPAIEIHMPGEINBJCALIJILCNKFMJNI Kind;
		public nint Pointer;
		public int Size;
#pragma warning restore 0649
	} // NativeBuffer
}
