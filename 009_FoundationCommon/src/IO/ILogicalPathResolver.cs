/*
 * Contract that maps a device path string to its logical path.
 */
namespace Foundation.Common.IO;

public interface ILogicalPathResolver
{
    string GetLogicalPath(string devicePath);
}
