using System;
using System.Diagnostics.CodeAnalysis;
using Foundation.Annotations;

namespace Foundation.Common.Instrumentation {

    /// <summary>
    ///     Specifies a class that represents a base class with WMI class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class WmiClassAttribute : Attribute {

        /// <summary>
        /// Null until Name is set; the setter rejects empty values.
        /// </summary>
        private string _name;
        private bool _isNameSetExplicitly;


        /// <summary>
        ///     Initializes a new instance of the <see cref="WmiClassAttribute" /> class.
        /// </summary>
        public WmiClassAttribute() { }

        /// <summary>
        ///     Specifies the name of the WMI class.
        /// </summary>
        public string Name {
            get => _name;
            [param: DisallowNull]
            set {
                // Check.NotEmpty runs before the flag is set, so a rejected value leaves
                // IsNameSetExplicitly false.
                _name = Check.NotEmpty(value, nameof(Name));
                _isNameSetExplicitly = true;
            }
        }

        /// <summary>
        ///     Indicates whether <see cref="Name" /> property is set explicitly.
        /// </summary>
        [MemberNotNullWhen(true, nameof(Name))]
        public bool IsNameSetExplicitly => _isNameSetExplicitly;
    }
}
