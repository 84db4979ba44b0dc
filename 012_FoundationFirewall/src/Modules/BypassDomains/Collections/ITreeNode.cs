/*
 * Keyed value node; its parent need only hold children, not itself be a node.
 */
namespace Foundation.Firewall.Modules.BypassDomains.Collections
{ 
    internal interface ITreeNode<TKey, TValue> : IHaveChildNodes<TKey, TValue>
    {
        IHaveChildNodes<TKey, TValue> Parent { get; }
        TKey Key { get; }
        TValue Value { get; }
    }
}
