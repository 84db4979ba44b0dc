/*
 * Marks a property with the name of the performance counter whose raw value should fill it; the
 * name is required and DefaultValue is optional.
 */
using System;
using Foundation.Annotations;

namespace Foundation.Common.Diagnostics
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PerformanceCounterAttribute : Attribute
    {
        #region Notes
        private readonly string _name;
        #endregion

        #region Constructors
        public PerformanceCounterAttribute(string name)
        {
            _name = Check.NotNull(name, nameof(name));
        }
        #endregion

        #region Properties
        public string Name => _name;

        public string? DefaultValue { get; set; }
        #endregion
    }
}
