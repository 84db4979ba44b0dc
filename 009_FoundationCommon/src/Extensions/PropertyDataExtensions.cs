/*
 * Lets a WMI PropertyData be split into its name and value, as in var (name, value) = data.
 */
using Foundation.Annotations;
using System.Management;

namespace Foundation.Common.Extensions
{
    public static class PropertyDataExtensions
    {
        public static void Deconstruct(this PropertyData data, out string name, out object value)
        {
            _ = Check.NotNull(data, nameof(data));
            name = data.Name;
            value = data.Value;
        }
    }
}
