using System;
using System.Linq;
using System.Reflection;
using Foundation.Annotations;
using Foundation.Common.Data.Coding;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data.Declarative
{
    /// <summary>
    ///     Base class for specifying an codec, that will convert the value from/to the given <see cref="TargetType" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class CodecAttribute : Attribute
    {
        private readonly TypeCode _targetType;
        private TypeCode _convertTo;

        protected CodecAttribute()
        {
        }

        /// <summary>
        /// TypeCode is a value type, so NotNull has nothing to reject here; an omitted target type
        /// stays TypeCode.Empty.
        /// </summary>
        protected CodecAttribute([NotNull] TypeCode targetType)
        {
            _targetType = targetType;
        }

        protected abstract Type CodecType { get; }

        /// <summary>
        ///     Optional custom type to which the value is to be converted in the end.
        /// </summary>
        public TypeCode TargetType => _targetType;

        /// <summary>
        ///     Optional custom type to which the value is to be converted in the end.
        /// </summary>
        public TypeCode ConvertTo
        {
            get => _convertTo;
            set => _convertTo = value;
        }

        /// <summary>
        /// Subclasses whose codec has a fixed pair list override this instead of relying on
        /// interface reflection.
        /// </summary>
        protected internal virtual (Type, Type)[] GetSupportedCodecPairs()
        {
            // Lists every closed ICodec<,> interface on CodecType as (source, target) pairs,
            // dropping those whose source is object, since the catch-all ICodec<object, object>
            // would match any value.
            return CodecType.GetInterfaces().Where(x => x.IsGenericType
                                                        && x.GetGenericTypeDefinition() == typeof(ICodec<,>)).Select(
                                                        x => x.GetGenericArguments()).Select(x => (x[0], x[1]))
                            .Where(x => x.Item1 != TypeCache.Object).ToArray();
        }

        public abstract Codec CreateCodec();
    }
}
