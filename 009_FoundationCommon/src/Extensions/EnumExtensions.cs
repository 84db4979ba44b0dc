/*
 * Tests enum flags for overlap by converting both values to long through a per-type delegate,
 * built once from a dynamic method.
 */
using Foundation.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;

namespace Foundation.Common.Extensions
{
    public static class EnumExtensions
    {
        public static bool HasFlags<TEnum>(this TEnum left, TEnum right)
            where TEnum : struct, Enum
        {
            // This is true when any bit is shared, not when all bits of right are set. With Read=1
            // and Write=2, Read.HasFlags(Read|Write) gives 1&3=1, which is true. A right of zero
            // always gives false.
            return (EnumConverter<TEnum>.ToInt64(left) & EnumConverter<TEnum>.ToInt64(right)) != 0;
        }

        private static class EnumConverter<TValue>
            where TValue : struct, System.Enum
        {
            public static readonly Func<TValue, long> ToInt64;

            private static Func<T, long> CreateConverter<T>()
                where T : struct, Enum
            {
                var method = new DynamicMethod("", typeof(long), new[] { typeof(T) }, typeof(EnumConverter<T>).Module, true);

                var generator = method.GetILGenerator();
                
                // The emitted body loads the enum argument as its underlying integer and widens it
                // to long with conv.i8.
                generator.Emit(OpCodes.Ldarg_0);
                generator.Emit(OpCodes.Conv_I8);
                generator.Emit(OpCodes.Ret);
                
                return (Func<T, long>)method.CreateDelegate(typeof(Func<T, long>));
            }

            static EnumConverter()
            {
                ToInt64 = CreateConverter<TValue>();
            }
        }
    }
}
