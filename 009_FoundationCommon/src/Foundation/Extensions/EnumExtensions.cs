/*
 * Tests whether two enum values share any set bit by converting both to long with a delegate,
 * without boxing. The nested generic class emits that delegate once per enum type in its static
 * constructor as three IL instructions: load the argument, convert it to 64 bits, return. HasFlags
 * then reuses the cached delegate on every call.
 */
using System;

namespace Foundation.Extensions
{
    public static class EnumExtensions
    {
        public static bool HasFlags<TEnum>(this TEnum left, TEnum right) where TEnum : struct, Enum
        {
            var toInt64 = UnsafeConversion<TEnum>.UnsafeConversionFunc;
            // True when any bit overlaps, not only when every bit of right is set: 0b0101 with
            // 0b0011 gives 1, so true.
            return (toInt64(left) & toInt64(right)) != 0L;
        }

        private static class UnsafeConversion<T> where T : struct, Enum
        {
            public static readonly Func<T, long> UnsafeConversionFunc;
            static UnsafeConversion() { UnsafeConversionFunc = GenerateToInt64(); }

            private static Func<T, long> GenerateToInt64()
            {
                var method = new System.Reflection.Emit.DynamicMethod(
                    "ToInt64",
                    typeof(long), new[] { typeof(T) },
                    typeof(UnsafeConversion<T>).Module, true);

                var generator = method.GetILGenerator();
                generator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                generator.Emit(System.Reflection.Emit.OpCodes.Conv_I8);
                generator.Emit(System.Reflection.Emit.OpCodes.Ret);

                return (Func<T, long>)method.CreateDelegate(typeof(Func<T, long>));
            }
        }
    }
}
