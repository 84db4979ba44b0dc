/*
 * Caches path names as a tree of nodes. Each node keeps its folder children and its file children
 * in two separate dictionaries keyed by name, so a folder and a file with the same name can sit
 * under one node. Adds and lookups lock only the dictionary they touch, and an add returns the
 * existing child instead of replacing it. New children get their parent from GetParentForSubnode,
 * which a derived node can override.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.IO.Caching;

public class CacheTreeNode
{
    private readonly Dictionary<string, CacheTreeNode> _folders;

    private readonly Dictionary<string, CacheTreeNode> _files;

    private readonly string _name;

    private readonly CacheTreeNode _parent;

    public CacheTreeNode(string name, CacheTreeNode parent)
    {
        _folders = new Dictionary<string, CacheTreeNode>();
        _files = new Dictionary<string, CacheTreeNode>();
        _name = name;
        _parent = parent;
    }

    public string Name => _name;

    public CacheTreeNode Parent => _parent;

    public virtual bool TryAddFolder(string name, out CacheTreeNode node)
    {
        return TryAddToDictionary(_folders,
            name,
            out node);
    }

    public virtual bool TryAddFile(string name, out CacheTreeNode node)
    {
        return TryAddToDictionary(_files,
            name,
            out node);
    }

    public bool TryGetFolder(string name,
        [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        return TryGetFromDictionary(_folders,
            name,
            out node);
    }

    public bool TryGetFile(string name, [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        return TryGetFromDictionary(_files,
            name,
            out node);
    }

    /// <summary>
    /// By default a child's Parent is this node. An override that returns null leaves the children
    /// with no Parent, which ends upward walks there.
    /// </summary>
    protected virtual CacheTreeNode GetParentForSubnode()
    {
        return this;
    }

    private static bool TryGetFromDictionary(
        Dictionary<string, CacheTreeNode> dictionary,
        string name,
        [MaybeNullWhen(false)] out CacheTreeNode node)
    {
        lock (dictionary)
        {
            return dictionary.TryGetValue(name, out node);
        }
    }

    /// <summary>
    /// Returns true and stores a new node only when the name is absent. Otherwise it returns false
    /// with the existing node, so adding "a" twice yields the same instance. The check and the
    /// insert share one lock, so two threads cannot both create the same child.
    /// </summary>
    private bool TryAddToDictionary(
        Dictionary<string, CacheTreeNode> dictionary, string name, out CacheTreeNode node)
    {
        lock (dictionary)
        {
            if (!dictionary.TryGetValue(name, out var result))
            {
                node = new CacheTreeNode(name,
                    GetParentForSubnode());
                dictionary.Add(name, node);

                return true;
            }

            node = result;

            return false;
        }
    }
}
