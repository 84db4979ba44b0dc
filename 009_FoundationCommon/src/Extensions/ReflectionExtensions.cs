using Foundation.Annotations;
using System;
using System.Linq;
using System.Reflection;

namespace Foundation.Common.Extensions
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Gets the underlying member type of <paramref name="member"/>
        /// </summary>
        /// <returns>
        /// The underlying <see cref="Type"/> of <paramref name="member"/>
        /// </returns>
        /// <exception cref="ArgumentNullException"/>
        public static Type GetUnderlyingType(this MemberInfo member)
        {
            _ = Check.NotNull(member, nameof(member));

            // Events map to their handler delegate type and methods to their return type.
            // Constructors, nested types and other member kinds throw.
            return member.MemberType switch
            {
                MemberTypes.Event => ((EventInfo)member).EventHandlerType,
                MemberTypes.Field => ((FieldInfo)member).FieldType,
                MemberTypes.Method => ((MethodInfo)member).ReturnType,
                MemberTypes.Property => ((PropertyInfo)member).PropertyType,
                _ => throw new ArgumentOutOfRangeException(nameof(member), $"{member.MemberType} does not have a underlying type"),
            };
        }

        /// <summary>
        /// Returns all the Types that derived from <paramref name="type"/> in its <see cref="Assembly"/>
        /// </summary>
        public static Type[] GetKnownTypes(this Type type)
        {
            Check.NotNull(type, nameof(type));
            // Includes indirect subclasses, but only from the same assembly as type. Interfaces
            // are never matched, because IsSubclassOf does not cover implementation.
            return type.Assembly.GetTypes().Where(x => x.IsSubclassOf(type)).ToArray();
        }
    }
}
