/*
 * Answers whether a path or any of its ancestors is a symlink, caching a flag per node in a tree
 * built by PathsCache. GetPathHasSymlink first looks for a cached true on the node or any
 * ancestor. If none is found, it walks the path and the node tree upward together, computing and
 * storing the flag for each node not yet known. Flags start as null (unknown) and can be set once
 * to true or false; setting the opposite value later throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Foundation.Common.IO.Caching;

namespace Foundation.Common.IO;

/// <summary>
/// SymlinkCaching - File System Symlink/Junction Caching and Resolver
/// </summary>
public sealed class SymlinkCaching : Symlink, ISymlinkResolverCaching, IDisposable
{
    private readonly PathNodeCache
        _cache;

    public SymlinkCaching()
    {
        _cache = new PathNodeCache();
    }

    public void Dispose()
    {
        _cache.Dispose();
    }

    private sealed class PathNodeCache :
        IDisposable
    {
        private readonly PathsCache _pathsCache;

        private readonly ConcurrentDictionary<CacheTreeNode, bool?> _symlinkFlags;

        public PathNodeCache()
        {
            _pathsCache = PathsCache.Create();
            _symlinkFlags = new ConcurrentDictionary<CacheTreeNode, bool?>();
        }

        public void Dispose()
        {
            _symlinkFlags.Clear();
            _pathsCache.Dispose();
        }

        /// <summary>
        /// Registers the node and every ancestor with a null flag unless already present, so
        /// GetCachedValue never misses for a node reached through Parent. The create result is
        /// ignored, since the out node is set whether or not it was new.
        /// </summary>
        public CacheTreeNode GetOrCreateNode(
            string path, bool isDirectory)
        {
            CacheTreeNode result;

            if (isDirectory)
            {
                _pathsCache.TryCreateFolderByPath(
                    LongPathHelper.TrimWin32LongPath(path),
                    out _,
                    out result);
            }
            else
            {
                _pathsCache.TryCreateFileByPath(
                    LongPathHelper.TrimWin32LongPath(path),
                    out _,
                    out result);
            }

            var item = result;

            do
            {
                _symlinkFlags.TryAdd(item, null);
                item = item.Parent;
            } while (item != null);

            return result;
        }

        public bool? GetCachedValue(CacheTreeNode node)
        {
            if (_symlinkFlags.TryGetValue(node, out var value))
                return value;

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// The first update succeeds only from unknown, and the second only if the same value is
        /// already stored, so a flag can be set again to itself but never flipped.
        /// </summary>
        public void SetCachedValue(
            CacheTreeNode node, bool flag)
        {
            if (!_symlinkFlags.TryUpdate(node,
                    flag,
                    null) &&
                !_symlinkFlags.TryUpdate(node,
                    flag,
                    flag))
                throw new InvalidOperationException("Failed update of value.");
        }
    }

    protected override bool GetPathHasSymlink(
        string path, FileAttributes attributes)
    {
        var node = _cache.GetOrCreateNode(
            path,
            attributes.HasFlag(FileAttributes.Directory));

        if (TryGetCacheInternal(node) == true) return true;

        return HasSymlinkInternal(path, node);
    }

    /// <summary>
    /// Returns true when any node up to the top is cached as true, otherwise null; a cached false
    /// does not stop the walk.
    /// </summary>
    private bool? TryGetCacheInternal(CacheTreeNode node)
    {
        var symlink = _cache.GetCachedValue(node);

        if (symlink == true) return true;

        if (node.Parent == null) return null;

        return TryGetCacheInternal(node.Parent);
    }

    private bool HasSymlinkInternal(string path, CacheTreeNode node)
    {
        var tryGetSymlink = _cache.GetCachedValue(
            node);

        if (tryGetSymlink == true) return true;

        if (tryGetSymlink == null)
        {
            var thisNodeHasSymlink = GetPathIsSymlinkFromAttributes(path);

            _cache.SetCachedValue(node, thisNodeHasSymlink);

            if (thisNodeHasSymlink) return thisNodeHasSymlink;
        }

        var parent = GetParent(path);

        // The path and the node chain must run out together; if GetParent and the tree depth
        // disagree, the method throws.
        if (node.Parent == null && parent == null) return false;

        if (node.Parent != null && parent != null)
            return HasSymlinkInternal(parent, node.Parent);

        throw new InvalidOperationException();
    }
}
