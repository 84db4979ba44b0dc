using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Foundation.Common.Serialization
{
    /// <summary>
    /// Converts enum values to and from their wire names: the [EnumMember] value where one is
    /// given, else the member name.
    /// </summary>
    public static class EnumFormatter<T> where T : struct, Enum
    {
        public static string ToString(T value)
        {
            string name = value.ToString();
            FieldInfo field = typeof(T).GetField(name);
            return field?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? name;
        }

        /// <summary>
        /// Names are matched ignoring case; an unknown name throws ArgumentException.
        /// </summary>
        public static T FromString(string text)
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string name = field.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? field.Name;
                if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
                {
                    return (T)field.GetValue(null);
                }
            }

            return (T)Enum.Parse(typeof(T), text, ignoreCase: true);
        }
    }
}
