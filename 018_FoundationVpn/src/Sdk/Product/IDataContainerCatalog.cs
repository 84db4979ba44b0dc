using Foundation.Common.Data;

namespace Foundation.Sdk
{
    /// <summary>
    /// The data containers the product keeps its settings in.
    /// </summary>
    public interface IDataContainerCatalog
    {
        /// <summary>
        /// The container shared by every user of the machine.
        /// </summary>
        IDataContainer SystemDataContainer { get; }
    }
}
