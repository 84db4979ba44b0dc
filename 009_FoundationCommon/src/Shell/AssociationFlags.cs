using System;

namespace Foundation.Common.Shell
{
	/// <summary>
	/// ASSOCF flags of the shell association queries (AssocQueryString).
	/// </summary>
	[Flags]
	public enum AssociationFlags
	{
		None = 0,
		InitNoRemapClsid = 0x1,
		InitByExeName = 0x2,
		OpenByExeName = 0x2,
		InitDefaultToStar = 0x4,
		InitDefaultToFolder = 0x8,
		NoUserSettings = 0x10,
		NoTruncate = 0x20,
		Verify = 0x40,
		RemapRunDll = 0x80,
		NoFixups = 0x100,
		IgnoreBaseClass = 0x200,
		InitIgnoreUnknown = 0x400,
		InitFixedProgId = 0x800,
		IsProtocol = 0x1000,
		InitForFile = 0x2000,
	}
}
