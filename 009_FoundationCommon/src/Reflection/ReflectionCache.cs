using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace Foundation.Common.Reflection
{
    /// <summary>
    /// Members the contract binder emits calls to, looked up once.
    /// </summary>
    internal static class ObjectReflection
    {
        public static readonly ConstructorInfo DefaultConstructor = typeof(object).GetConstructor(Type.EmptyTypes);
        public static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod(nameof(MemberwiseClone), BindingFlags.Instance | BindingFlags.NonPublic);
    }

    internal static class ISealableReflection
    {
        public const string CanSealName = nameof(ISealable.CanSeal);
        public const string IsSealedName = nameof(ISealable.IsSealed);
        public static readonly MethodInfo CanSealGetter = typeof(ISealable).GetProperty(CanSealName).GetGetMethod();
        public static readonly MethodInfo IsSealedGetter = typeof(ISealable).GetProperty(IsSealedName).GetGetMethod();
        public static readonly MethodInfo SealMethod = typeof(ISealable).GetMethod(nameof(ISealable.Seal));
    }

    internal static class IntPtrReflection
    {
        public static readonly MethodInfo FromInt32Explicit = typeof(IntPtr).GetMethod("op_Explicit", new[] { typeof(int) });
        public static readonly MethodInfo FromInt64Explicit = typeof(IntPtr).GetMethod("op_Explicit", new[] { typeof(long) });
    }

    internal static class TypeReflection
    {
        public static readonly MethodInfo GetTypeFromHandleMethod = typeof(Type).GetMethod(nameof(Type.GetTypeFromHandle));
    }

    internal static class SerializationInfoReflection
    {
        public static readonly MethodInfo AddValueMethod = typeof(SerializationInfo).GetMethod(nameof(SerializationInfo.AddValue), new[] { typeof(string), typeof(object) });
        public static readonly MethodInfo AddValueWithTypeMethod = typeof(SerializationInfo).GetMethod(nameof(SerializationInfo.AddValue), new[] { typeof(string), typeof(object), typeof(Type) });
    }

    internal static class InvalidOperationExceptionReflection
    {
        public static readonly ConstructorInfo StringConstructor = typeof(InvalidOperationException).GetConstructor(new[] { typeof(string) });
    }

    internal static class TypeServices
    {
        /// <summary>
        /// A compiled factory calling the parameterless constructor of the given type, which
        /// must implement T.
        /// </summary>
        public static Func<T> CreateFactory<T>(Type type) =>
            Expression.Lambda<Func<T>>(Expression.Convert(Expression.New(type), typeof(T))).Compile();
    }
}
