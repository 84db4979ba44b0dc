namespace Foundation.Common.Data
{
    /// <summary>
    /// Represents read-write storage of data
    /// </summary>
    public interface IDataStorage : IReadOnlyDataStorage
    {
        /// <summary>
        /// Stores the given objec (data) having the given name
        /// </summary>
        /// <param name="objectName">The name of the object</param>
        /// <param name="data">The data to store</param>
        void Write(string objectName, object data);
    }
}
