/*
 * Root of a PathsCache tree: it has an empty name and no parent, refuses files directly beneath
 * it, and gives its children a null Parent so upward walks stop at top-level segments.
 */
using System;

namespace Foundation.Common.IO.Caching;

internal class RootCacheTreeNode : CacheTreeNode
{
    public RootCacheTreeNode()
        : base(string.Empty, null)
    {
    }

    public override bool TryAddFile(string name, out CacheTreeNode node)
    {
        throw new InvalidOperationException();
    }

    protected override CacheTreeNode GetParentForSubnode()
    {
        return null;
    }
}
