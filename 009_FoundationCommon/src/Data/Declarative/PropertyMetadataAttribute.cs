using System;
using Foundation.Annotations;

namespace Foundation.Common.Data.Declarative
{
    /// <summary>
    ///     Allows to specify additional metadata information on properties in class maps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyMetadataAttribute : Attribute
    {
        private readonly string _name;
        /// <summary>
        /// Stored as text; any conversion to the property's type happens elsewhere.
        /// </summary>
        private string _defaultValue;

        public PropertyMetadataAttribute()
        {
        }

        public PropertyMetadataAttribute([NotNull] string name)
        {
            // A name given through this constructor must not be null; the parameterless
            // constructor leaves Name null.
            _name = Check.NotNull(name, nameof(name));
        }

        /// <summary>
        ///     Name of the property.
        /// </summary>
        public string Name => _name;

        /// <summary>
        ///     Default value in case the property returns an empty value.
        /// </summary>
        public string DefaultValue
        {
            get => _defaultValue;
            set => _defaultValue = value;
        }
    }
}
