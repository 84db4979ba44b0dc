namespace Foundation.Common.Features.Toggling
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Annotations;

    #endregion
    
    /// <summary>
    /// Represents a feature identifier used for toggling enabled and disabled features.
    /// </summary>
    /// <remarks>
    /// The <see cref="FeatureKey"/> is an immutable type and therefore all instances, 
    /// given their value, are equal regardless of whether they are different objects.
    /// </remarks>
    [Serializable]
    public readonly struct FeatureKey : IEquatable<FeatureKey>, ISerializable
    {
        #region  Variables

        /// <summary>
        /// Stores the value of the <see cref="FeatureKey"/> property.
        /// </summary>
        private readonly string key;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="FeatureKey"/> structure using the specified <paramref name="key"/> value.
        /// </summary>
        /// <param name="key">
        /// The value to associate with the new <see cref="FeatureKey"/> instance.
        /// </param>
        private FeatureKey(string key)
        {
            // The key is checked before it is stored, so ToFeatureKey and the implicit string
            // conversion both reject empty keys. A default(FeatureKey) skips this constructor and
            // holds a null key.
            Check.NotEmpty(key, "key");

            this.key = key;
        }

        /// <summary>
        /// Initializes the <see cref="FeatureKey"/> structure using the specified serialized data.
        /// </summary>
        /// <param name="serializationInfo">
        /// The information required to serialize the new <see cref="FeatureKey"/> instance.
        /// </param>
        /// <param name="streamingContext">
        /// The streaming context associated with the serialized data.
        /// </param>
        private FeatureKey(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            // Deserialization skips the emptiness check, so a payload with a null or empty "key"
            // produces an instance that the public constructor would refuse.
            this.key = serializationInfo.GetString("key");
        }
        #endregion

        #region Operators

        /// <summary>
        /// Converts the specified <paramref name="key"/> value to a <see cref="FeatureKey"/> instance.
        /// </summary>
        /// <param name="key">
        /// The feature identifier to convert.
        /// </param>
        /// <returns>
        /// A new <see cref="FeatureKey"/> instance.
        /// </returns>
        public static implicit operator FeatureKey(string key)
        {
            // An empty string converted implicitly throws here, so a literal assignment can fail
            // at runtime.
            return ToFeatureKey(key);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="left"/> feature key is equal 
        /// to the specified <paramref name="right"/> feature key.
        /// </summary>
        /// <param name="left">
        /// The first <see cref="FeatureKey"/> instance to compare.
        /// </param>
        /// <param name="right">
        /// The second <see cref="FeatureKey"/> instance to compare.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if the specified <paramref name="left"/> is equal 
        /// to the specified <paramref name="right"/>; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(FeatureKey left, FeatureKey right)
        {
            // Both operands are structs and so never null. Two default instances compare equal
            // because both keys are null.
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="left"/> feature key is not equal
        /// to the specified <paramref name="right"/> feature key.
        /// </summary>
        /// <param name="left">
        /// The first <see cref="FeatureKey"/> instance to compare.
        /// </param>
        /// <param name="right">
        /// The second <see cref="FeatureKey"/> instance to compare.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if the specified <paramref name="left"/> is not equal 
        /// to the specified <paramref name="right"/>; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(FeatureKey left, FeatureKey right)
        {
            return !left.Equals(right);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the specified <paramref name="key"/> value to a <see cref="FeatureKey"/> instance.
        /// </summary>
        /// <param name="key">
        /// The feature identifier to convert.
        /// </param>
        /// <returns>
        /// A new <see cref="FeatureKey"/> instance.
        /// </returns>
        public static FeatureKey ToFeatureKey(string key)
        {
            return new FeatureKey(key);
        }

        /// <summary>
        /// Gets hashcode for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // A default(FeatureKey) has a null key, and it hashes to 0 here instead of throwing.
            if (this.key == null)
                return 0;

            // The hash is the string's own hash, which keeps it consistent with the ordinal string
            // equality in Equals(FeatureKey).
            return this.key.GetHashCode();
        }

        /// <summary>
        /// Returns a value indicating whether this instance and a specified other object are equal.
        /// </summary>
        /// <param name="obj">
        /// The other object to compare.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if this instance and <paramref name="obj"/> are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A boxed FeatureKey is unboxed and compared by value. A string with the same text is
            // not equal, because no conversion is attempted here.
            if (obj is FeatureKey)
            {
                FeatureKey key = (FeatureKey)obj;
                return this.Equals(key);
            }

            return false;
        }

        /// <summary>
        /// Gets the <see cref="String"/> representation of the value of this instance.
        /// </summary>
        /// <returns>
        /// The string representation of the value of this <see cref="FeatureKey"/> instance.
        /// </returns>
        public override string ToString()
        {
            // This returns an empty string for a default instance, so callers never receive null.
            return this.key ?? string.Empty;
        }

        /// <summary>
        /// Returns a value indicating whether this instance and a specified other 
        /// <see cref="FeatureKey"/> instance represent the same value.
        /// </summary>
        /// <param name="other">
        /// The <see cref="FeatureKey"/> to compare.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if <paramref name="other"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(FeatureKey other)
        {
            // String == is ordinal and case-sensitive, so "Foo" and "foo" are different keys.
            return this.key == other.key;
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">
        /// A <see cref="SerializationInfo"/> object to populate with serialization data.
        /// </param>
        /// <param name="context">
        /// A <see cref="StreamingContext"/> structure that describes information regarding the serialized stream.
        /// </param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The name "key" must match the one read in the serialization constructor, or
            // round-tripping loses the value.
            info.AddValue("key", this.key);
        }

        #endregion
    }
}
