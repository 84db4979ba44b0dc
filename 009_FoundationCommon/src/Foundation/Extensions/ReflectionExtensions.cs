/*
 * Maps a member to the type it carries, and finds every subclass of a type within that type's
 * assembly.
 */
namespace Foundation.Extensions;

using System;
using System.Linq;
using System.Reflection;
using Foundation.Annotations;

public static class ReflectionExtensions
{
    public static Type GetUnderlyingType(this MemberInfo member)
    {
        Check.NotNull(member, nameof(member));

        // Methods map to their return type and events to their handler delegate type, while
        // constructors, nested types and other member kinds throw.
        switch (member.MemberType)
        {
            case MemberTypes.Event:
                return ((EventInfo) member).EventHandlerType;
            case MemberTypes.Field:
                return ((FieldInfo) member).FieldType;
            case MemberTypes.Method:
                return ((MethodInfo) member).ReturnType;
            case MemberTypes.Property:
                return ((PropertyInfo) member).PropertyType;
            default:
                throw new ArgumentOutOfRangeException(nameof(member), "Input MemberInfo must be if type EventInfo, FieldInfo, MethodInfo, or PropertyInfo");
        }
    }

    public static Type[] GetKnownTypes(this Type type)
    {
        Check.NotNull(type, nameof(type));

        // Only the type's own assembly is scanned, and IsSubclassOf counts indirect subclasses but
        // not the type itself.
        return type.Assembly.GetTypes().Where(x => x.IsSubclassOf(type)).ToArray();
    }
}
