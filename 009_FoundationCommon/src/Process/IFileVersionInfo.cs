namespace Foundation.Common.Process
{
	/// <summary>
	/// Version resource of a module file (see FileVersionInfoInstance).
	/// </summary>
	public interface IFileVersionInfo
	{
	}
}
