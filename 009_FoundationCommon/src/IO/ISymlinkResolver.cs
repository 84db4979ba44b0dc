/*
 * Contracts for creating junctions and symlinks and for resolving a path's original target, each
 * reporting success as a bool.
 */
namespace Foundation.Common.IO;

public interface ISymlinkMaker
{
    bool TryCreateJunction(string source, string junction);
    bool TryCreateSymlink(string source, string symlink);
}

public interface ISymlinkResolver
{
    bool TryResolve(string path, out string? originalPath);
}
