using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Foundation.Common.Reflection
{
    /// <summary>
    /// Types looked up once and compared by reference.
    /// </summary>
    public static class TypeCache
    {
        public static readonly Type Object = typeof(object);
        public static readonly Type Void = typeof(void);
        public static readonly Type Boolean = typeof(bool);
        public static readonly Type Int = typeof(int);
        public static readonly Type Int64 = typeof(long);
        public static readonly Type IntPtr = typeof(IntPtr);
        public static readonly Type String = typeof(string);
        public static readonly Type ByteArray = typeof(byte[]);
        public static readonly Type Guid = typeof(Guid);
        public static readonly Type DateTime = typeof(DateTime);
        public static readonly Type DateTimeOffset = typeof(DateTimeOffset);
        public static readonly Type TimeSpan = typeof(TimeSpan);
        public static readonly Type TimePoint = typeof(TimePoint);
        public static readonly Type TimeOffset = typeof(TimeOffset);
        public static readonly Type TimeDuration = typeof(TimeDuration);
        public static readonly Type GCHandle = typeof(GCHandle);
        public static readonly Type IFormattable = typeof(IFormattable);
        public static readonly Type ISerializable = typeof(ISerializable);
        public static readonly Type SerializationInfo = typeof(SerializationInfo);
        public static readonly Type StreamingContext = typeof(StreamingContext);
        public static readonly Type ISealable = typeof(ISealable);
        public static readonly Type ICloneableGeneric = typeof(ICloneable<>);
        public static readonly System.Reflection.MethodInfo ICloneableClone = typeof(ICloneable<>).GetMethod(nameof(ICloneable<DataContractType>.Clone));
        public static readonly Type DataContract = typeof(Data.DataContract);
        public static readonly Type DynamicBag = typeof(Data.DynamicBag);

        private sealed class DataContractType : ICloneable<DataContractType>
        {
            public DataContractType Clone() => this;
        }
    }

    /// <summary>
    /// Questions asked of types by the stores, codecs and contract builders.
    /// </summary>
    public static class TypeTraits
    {
        private static readonly HashSet<Type> WellKnownSystemTypes = new HashSet<Type>
        {
            typeof(Guid), typeof(TimeSpan), typeof(DateTimeOffset), typeof(Version), typeof(Uri),
            typeof(Bool), typeof(Integer), typeof(LongInteger), typeof(DoublePrecision),
            typeof(TimePoint), typeof(TimeOffset), typeof(TimeDuration)
        };

        /// <summary>
        /// The name as written in C#: List&lt;String&gt; rather than List`1.
        /// </summary>
        public static string GetPrettyTypeName<T>() => GetPrettyTypeName(typeof(T));

        public static string GetPrettyTypeName(this Type type)
        {
            if (type.IsArray)
                return GetPrettyTypeName(type.GetElementType()) + "[]";
            if (!type.IsGenericType)
                return type.Name;
            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(GetPrettyTypeName)) + ">";
        }

        public static TypeCode GetTypeCode<T>() => GetTypeCode(typeof(T));

        /// <summary>
        /// Nullable value types give the code of their underlying type.
        /// </summary>
        public static TypeCode GetTypeCode(this Type type) => Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type);

        /// <summary>
        /// Types a store keeps as they are, besides primitives and strings: byte arrays, the common
        /// system value types and this library's value wrappers (nullable forms included).
        /// </summary>
        public static bool IsWellKnownSystemType(this Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) ||
                   IsByteArray(type) || WellKnownSystemTypes.Contains(type);
        }

        /// <summary>
        /// True when the type's converter turns it into a string and back, as enums and Version do.
        /// </summary>
        public static bool HasStringRoundtripTypeConverter<T>()
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            return converter.GetType() != typeof(TypeConverter) &&
                   converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string));
        }

        /// <summary>
        /// Replaces this library's value wrappers with the plain value they hold.
        /// </summary>
        public static object Decay(object item)
        {
            switch (item)
            {
                case Bool b: return (bool)b;
                case Integer i: return (int)i;
                case LongInteger l: return (long)l;
                case DoublePrecision d: return (double)d;
                default: return item;
            }
        }

        public static bool IsCloneable<T>() => IsCloneable(typeof(T));

        /// <summary>
        /// True when the type is, or implements, ICloneable of itself.
        /// </summary>
        public static bool IsCloneable(this Type type) =>
            new[] { type }.Concat(type.GetInterfaces()).Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(ICloneable<>) && x.GetGenericArguments()[0] == type);

        public static bool IsSealable<T>() => IsSealable(typeof(T));

        public static bool IsSealable(this Type type) => typeof(ISealable).IsAssignableFrom(type);

        public static bool IsObject(this Type type) => type == typeof(object);

        public static bool IsDynamicBag(this Type type) => type == typeof(Data.DynamicBag);

        public static bool IsJToken(this Type type) => typeof(Newtonsoft.Json.Linq.JToken).IsAssignableFrom(type);

        /// <summary>
        /// A dictionary of named values (string keys, object values).
        /// </summary>
        public static bool IsPropertyBag(this Type type) => typeof(IDictionary<string, object>).IsAssignableFrom(type);

        public static bool IsCollectionOfObject(this Type type) => typeof(ICollection<object>).IsAssignableFrom(type);

        public static bool IsByteArray(this Type type) => type == typeof(byte[]);

        public static bool IsChar(this Type type) => type == typeof(char);

        public static bool IsBool(this Type type) => type == typeof(Bool);

        public static bool IsInteger(this Type type) => type == typeof(Integer);

        public static bool IsLongInteger(this Type type) => type == typeof(LongInteger);

        public static bool IsDoublePrecision(this Type type) => type == typeof(DoublePrecision);

        public static bool IsGuid(this Type type) => type == typeof(Guid);

        public static bool IsVersion(this Type type) => type == typeof(Version);

        public static bool IsTimeSpan(this Type type) => type == typeof(TimeSpan);

        public static bool IsDateTime(this Type type) => type == typeof(DateTime);

        public static bool IsDateTimeOffset(this Type type) => type == typeof(DateTimeOffset);

        public static bool IsTimePoint(this Type type) => type == typeof(TimePoint);

        public static bool IsTimeOffset(this Type type) => type == typeof(TimeOffset);

        public static bool IsTimeDuration(this Type type) => type == typeof(TimeDuration);
    }
}
