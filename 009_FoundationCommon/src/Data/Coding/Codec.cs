using System;
using System.Globalization;
using System.Linq;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data.Coding
{
    public class Codec : ICodec<object, object>
    {
        public Codec(TypeCode targetType, TypeCode convertTo)
        {
            TargetType = targetType;
            ConvertTo = convertTo;
        }

        protected Codec()
        {
        }

        protected Codec(TypeCode targetType)
        {
            TargetType = targetType;
        }

        /// <summary>
        ///     Target <see cref="TypeCode" /> to which the value will be converted.
        /// </summary>
        public TypeCode TargetType { get; set; }

        /// <summary>
        ///     Type to convert to, before returning the value. If <see cref="TypeCode.Empty" />, type conversion is not performed.
        /// </summary>
        public TypeCode ConvertTo { get; set; }

        public virtual object? Encode(object? value)
        {
            // With ConvertTo set, the result goes through Convert.ChangeType using invariant
            // culture; a null value then gives null for reference types and throws for value
            // types, and an unconvertible value throws.
            return ConvertTo != TypeCode.Empty
                ? Convert.ChangeType(value, ConvertTo, CultureInfo.InvariantCulture)
                : value;
        }

        protected internal virtual (Type, Type)[] GetSupportedCodecPairs()
        {
            // Reflects over the runtime type, so a subclass implementing more ICodec<,> interfaces
            // reports them without overriding; the ICodec<object, object> of this class is
            // dropped.
            return GetType().GetInterfaces().Where(x => x.IsGenericType
                                                        && x.GetGenericTypeDefinition() == typeof(ICodec<,>)).Select(
                                                        x => x.GetGenericArguments()).Select(x => (x[0], x[1]))
                            .Where(x => x.Item1 != TypeCache.Object).ToArray();
        }
    }
}
