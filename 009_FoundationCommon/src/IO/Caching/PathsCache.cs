/*
 * Maps text paths onto a tree of CacheTreeNode objects under a RootCacheTreeNode, with one node
 * per path segment. Each path is trimmed of trailing backslashes and split on both directory
 * separators. On create, each segment is swapped for an equal string from a table shared by all
 * instances, so equal names reuse one string object. A static registry tracks live instances, and
 * each instance remembers the names it interned so that Dispose can drop names no other live
 * instance still uses. Instances come only from Create, and the create methods throw once the
 * instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NLog;

namespace Foundation.Common.IO.Caching;

public sealed class PathsCache : IDisposable
{
    private static readonly ILogger
        Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Holds the live instances; its lock also guards reads and writes of _disposed.
    /// </summary>
    private static readonly HashSet<PathsCache>
        Instances = new HashSet<PathsCache>();

    /// <summary>
    /// Shared by all instances and guarded by InternLock; TryGetValue returns the equal string
    /// already stored, not the argument.
    /// </summary>
    private static readonly HashSet<string> InternedNames =
        new HashSet<string>();

    private static readonly object InternLock = new object();

    /// <summary>
    /// Names this instance interned; another instance's Dispose checks it to decide whether a
    /// shared name is still needed.
    /// </summary>
    private readonly HashSet<string> _usedNames =
        new HashSet<string>();

    private bool _disposed;

    private readonly RootCacheTreeNode _root =
        new RootCacheTreeNode();

    private PathsCache()
    {
    }

    public static PathsCache Create()
    {
        var result = new PathsCache();

        lock (Instances)
        {
            Instances.Add(result);
        }

        return result;
    }

    /// <summary>
    /// A second call finds the instance already gone from Instances and returns at once. After
    /// that, each name this instance used is removed from the shared table unless another live
    /// instance used it too. If no instances remain, the whole table is cleared and trimmed, and
    /// the loop stops.
    /// </summary>
    public void Dispose()
    {
        lock (Instances)
        {
            if (!Instances.Remove(this)) return;

            _disposed = true;
        }

        var stopwatch = Stopwatch.StartNew();
        // Count taken before cleanup, for the debug log.
        var num = InternedNames.Count;

        foreach (var oldDirectory in _usedNames)
            lock (InternLock)
            {
                var num2 = 0;

                lock (Instances)
                {
                    if (Instances.Count == 0)
                    {
                        InternedNames.Clear();
                        InternedNames.TrimExcess();

                        break;
                    }

                    foreach (var pathsCache in Instances)
                        if (pathsCache._usedNames.Contains(
                                oldDirectory))
                        {
                            num2++;

                            break;
                        }
                }

                if (num2 == 0) InternedNames.Remove(oldDirectory);
            }

        _usedNames.Clear();

        Logger.Debug("Disposed of {Elapsed} - Had {Total}, " +
                     "Left " +
                     "{Left}",
            stopwatch.Elapsed,
            num,
            InternedNames.Count);
    }

    public bool TryCreateFolderByPath(string path,
        out IReadOnlyList<string> pathList,
        out CacheTreeNode node)
    {
        path = Annotations.Check
            .NotNull(path,
                "path")
            .TrimEnd('\\');

        node = _root;
        var list =
            SplitPath(path).ToList();
        InternSegments(list);
        var result = CreateFolderNodes(ref node,
            list,
            0);
        pathList = list;

        return result;
    }

    /// <summary>
    /// A single-segment path such as a.txt throws InvalidOperationException, because the root
    /// refuses files; C:\a.txt creates folder C: and file a.txt beneath it.
    /// </summary>
    public bool TryCreateFileByPath(string path,
        out IReadOnlyList<string> pathList,
        out CacheTreeNode node)
    {
        path = Annotations.Check
            .NotNull(path,
                "path")
            .TrimEnd('\\');

        node = _root;
        var list =
            SplitPath(path).ToList();
        InternSegments(list);
        var result = CreateFileNodes(ref node,
            list,
            0);
        pathList = list;

        return result;
    }

    /// <summary>
    /// Lookups never intern or create. On a miss both out values are null. On a hit each entry of
    /// pathList is replaced by the matching node's Name, which is the interned string stored when
    /// the node was created.
    /// </summary>
    public bool TryGetFolderByPath(string path,
        out IReadOnlyList<string> pathList,
        [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        path = Annotations.Check
            .NotNull(path,
                "path")
            .TrimEnd('\\');

        node = _root;
        var list =
            SplitPath(path).ToList();

        if (!GetFolderNode(ref node,
                list,
                0))
        {
            pathList = null;
            node = null;

            return false;
        }

        pathList = list;

        return true;
    }

    public bool TryGetFileByPath(string path,
        out IReadOnlyList<string> pathList,
        [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        path = Annotations.Check
            .NotNull(path,
                "path")
            .TrimEnd('\\');

        node = _root;
        var list =
            SplitPath(path).ToList();

        if (!GetFileNode(ref node,
                list,
                0))
        {
            pathList = null;
            node = null;

            return false;
        }

        pathList = list;

        return true;
    }

    /// <summary>
    /// Every segment is added as a folder, but only the last add's result is returned. With C:\a
    /// already cached, C:\a\b returns true because b is new, while C:\a returns false.
    /// </summary>
    private static bool CreateFolderNodes(ref CacheTreeNode node,
        IList<string> segments, int index)
    {
        EnsureIndexInRange(segments,
            index);

        var result = InvokeAdd(node.TryAddFolder,
            segments,
            index,
            out node);

        if (index + 1 < segments.Count) return CreateFolderNodes(ref node, segments, index + 1);

        return result;
    }

    /// <summary>
    /// All but the last segment are added as folders, and whether they were new is ignored; the
    /// returned flag says whether the final file node was new.
    /// </summary>
    private static bool CreateFileNodes(ref CacheTreeNode node,
        IList<string> segments, int index)
    {
        EnsureIndexInRange(segments,
            index);

        if (index + 1 < segments.Count)
        {
            InvokeAdd(node.TryAddFolder,
                segments,
                index,
                out node);

            return CreateFileNodes(ref node, segments, index + 1);
        }

        return InvokeAdd(node.TryAddFile,
            segments,
            index,
            out node);
    }

    private static bool GetFolderNode(
        [MaybeNullWhen(false)] ref CacheTreeNode node, IList<string> segments, int index)
    {
        EnsureIndexInRange(segments,
            index);

        if (!InvokeGet(node.TryGetFolder,
                segments,
                index,
                out node))
            return false;

        if (index + 1 < segments.Count) return GetFolderNode(ref node, segments, index + 1);

        return true;
    }

    private static bool GetFileNode(
        [MaybeNullWhen(false)] ref CacheTreeNode node, IList<string> segments, int index)
    {
        EnsureIndexInRange(segments,
            index);

        if (index + 1 < segments.Count)
        {
            if (!InvokeGet(node.TryGetFolder,
                    segments,
                    index,
                    out node))
                return false;

            return GetFileNode(ref node, segments, index + 1);
        }

        return InvokeGet(node.TryGetFile,
            segments,
            index,
            out node);
    }

    private static bool InvokeAdd(
        AddNodeFunc add,
        IList<string> segments,
        int index,
        out CacheTreeNode node)
    {
        return add(segments[index],
            out node);
    }

    private static bool InvokeGet(
        GetNodeFunc get,
        IList<string> segments,
        int index,
        [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        var result = get(segments[index],
            out node);

        // Swaps in the string held by the node, so callers get the shared instance rather than the
        // one just split from their path.
        if (result) segments[index] = node.Name;

        return result;
    }

    private static string[] SplitPath(string path)
    {
        // Leading or repeated separators produce empty segments, which are cached like any other
        // name.
        return path.Split(System.IO.Path.DirectorySeparatorChar,
            System.IO.Path.AltDirectorySeparatorChar);
    }

    private static void EnsureIndexInRange(IList<string> segments, int index)
    {
        // Guards the recursive walks, which only move to the next index while index + 1 is below
        // Count.
        if (index >= segments.Count)
            throw new ArgumentException("Reached end of path",
                "path");
    }

    /// <summary>
    /// Throws ObjectDisposedException once disposed, before touching the shared table; each segment
    /// is looked up, added and recorded under InternLock one at a time.
    /// </summary>
    private void InternSegments(IList<string> segments)
    {
        ThrowIfDisposed();

        for (var i = 0; i < segments.Count; i++)
            lock (InternLock)
            {
                if (InternedNames.TryGetValue(segments[i],
                        out var item))
                    segments[i] = item;
                else
                    InternedNames.Add(segments[i]);

                _usedNames.Add(segments[i]);
            }
    }

    private void ThrowIfDisposed()
    {
        lock (Instances)
        {
            if (_disposed)
                throw new ObjectDisposedException("PathsCacheByDirectory");
        }
    }

    private delegate bool AddNodeFunc(
        string name,
        out CacheTreeNode node);

    private delegate bool GetNodeFunc(
        string name,
        [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out CacheTreeNode node);
}
