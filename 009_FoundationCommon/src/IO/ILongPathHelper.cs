/*
 * Contract for file-system queries on a path: attributes, enumeration of entries, files or
 * directories, and existence checks for any entry, files or directories.
 */
namespace Foundation.Common.IO;

using System.Collections.Generic;
using System.IO;

public interface ILongPathHelper
{
    FileAttributes GetFileAttributes(string path);

    IEnumerable<string> EnumerateFileSystemEntries(string path);

    IEnumerable<string> EnumerateFiles(string path);

    IEnumerable<string> EnumerateDirectories(string path);

    bool PathExists(string path);
    bool FileExists(string path);
    bool DirectoryExists(string path);
}
