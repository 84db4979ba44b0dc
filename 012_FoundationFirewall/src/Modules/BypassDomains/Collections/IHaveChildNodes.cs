/*
 * Contract for a keyed node's children: list them, add one, remove one by key, or look one up.
 */
using System.Collections.Generic;

namespace Foundation.Firewall.Modules.BypassDomains.Collections
{
    internal interface IHaveChildNodes<TKey, TValue>
    {
        IEnumerable<ITreeNode<TKey, TValue>> Children { get; }
        /// <summary>
        /// Returns the child as a tree node, which has this same child contract, so it can take
        /// children of its own.
        /// </summary>
        ITreeNode<TKey, TValue> AddChild(TKey key, TValue value);
        bool Remove(TKey key);
        bool TryGetChild(TKey key, out ITreeNode<TKey,TValue> childNode);
    }
}
