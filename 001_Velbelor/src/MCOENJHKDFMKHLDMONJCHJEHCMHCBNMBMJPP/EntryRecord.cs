/*
 * Value struct holding a header plus integer offset, length and count fields.
 */
namespace MCOENJHKDFMKHLDMONJCHJEHCMHCBNMBMJPP
{
	internal struct EntryRecord
	{

#pragma warning disable 0649
		public NFECLBIGCJKIIGDCKOLFEMKFJCDHAIBGAJKP Header;
		public int Offset;
		public int Length;
		public int Count;
#pragma warning restore 0649
	} // EntryRecord
}
