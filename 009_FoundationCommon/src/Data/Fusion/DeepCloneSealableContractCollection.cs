namespace Foundation.Common.Data.Fusion
{
    internal sealed partial class DeepCloneSealableContractCollection<TPrototype>
    {
        /// <summary>
        /// The copy Clone makes, as DeepCloneContractCollection's: the base builds it from the
        /// source items. The copy starts unsealed.
        /// </summary>
        private DeepCloneSealableContractCollection(IEnumerable<TPrototype> collection)
            : base(collection)
        {
        }
    }
}
