using System;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Represents read-only access to the specific shared storage like Preferences database
    /// </summary>
    public interface IReadOnlyDataStorage
    {
        /// <summary>
        /// Reads an object having the given name as an instance of the given type
        /// </summary>
        /// <param name="objectName">The name of the object</param>
        /// <param name="targetType">The type of object being read</param>
        /// <param name="data">The data presented asi object instance</param>
        /// <returns>Returns if the object was successfully read from the storage</returns>
        bool TryRead(string objectName, Type targetType, out object data);
    }
}
