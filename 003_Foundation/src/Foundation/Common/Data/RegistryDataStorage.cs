/*
 * Stores and reads named values under one registry key, converting .NET values to registry value
 * kinds on write and back to a requested type on read. The constructors open or create the key
 * once and keep it until Dispose releases it. Write passes each value through GetValueKind, which
 * may replace it with a string or a reinterpreted integer before SetValue. TryRead undoes those
 * mappings, so unsigned integers and dates round-trip through signed DWord/QWord values and
 * invariant strings. Writing null deletes the value.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Common.Data
{
    public sealed partial class RegistryDataStorage : IDataStorage, IReadOnlyDataStorage, IDisposable
    {
        /// <summary>
        /// Opened once at construction and shared by every read and write; this instance owns it
        /// and closes it in Dispose.
        /// </summary>
        private readonly RegistryKey Key;

        [MethodImplAttribute(MethodImplOptions.NoInlining)] public RegistryDataStorage(RegistryHive hive, string subkey)
            : this(hive, subkey, false)
        {

        }

        /// <summary>
        /// With readOnly true the subkey is only opened and never created, so OpenKey returns null
        /// when it does not exist; otherwise a missing subkey is created.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)] public RegistryDataStorage(RegistryHive hive, string subkey, bool readOnly)
            : this(OpenKey(hive, subkey, readOnly))
        {
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)] internal RegistryDataStorage(RegistryKey key)
        {
            Key = Guard.VerifyArgumentNotNull(key, "key");
        }

        internal RegistryKey RootKey
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return Key; }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static RegistryKey OpenKey(RegistryHive hive, string subkey, bool readOnly)
        {
            Guard.ThrowIfNullArgument(subkey, "subkey");
            // RegistryView.Default follows the process bitness, so a 32-bit process on 64-bit
            // Windows sees the redirected view.
            var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
            if (readOnly)
            {
                return baseKey.OpenSubKey(subkey, RegistryKeyPermissionCheck.ReadSubTree);
            }
            else
            {
                return baseKey.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
        }

        /// <summary>
        /// Builds a path under Software named after the product name of the assembly that defines
        /// IDataStorage.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static string GetDefaultSubkey()
        {
            return $"Software\\{SystemExtensions.GetProductName(typeof(IDataStorage).Assembly)}";
        }

        /// <summary>
        /// Chooses the registry kind for a value and, through ref, may replace the value with the
        /// form SetValue will store, so callers must pass on the replaced object. The order of
        /// checks matters: string, bool and enums are caught before the TypeConverter fallback, so
        /// they go through Convert.ToString instead.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static RegistryValueKind GetValueKind(ref object o)
        {
            Type type = o.GetType();
            if (type == typeof(string) || type == typeof(bool) || type.IsEnum)
            {
                o = Convert.ToString(o, CultureInfo.InvariantCulture);
                return RegistryValueKind.String;
            }
            if (type == typeof(Int32))
            {
                return RegistryValueKind.DWord;
            }
            if (type == typeof(UInt32))
            {
                // Reinterprets the bits so the full unsigned range fits a DWord; for example,
                // 4294967295 is stored as -1, and TryRead reverses this when asked for UInt32.
                o = unchecked((Int32)(UInt32)o);
                return RegistryValueKind.DWord;
            }
            // Int16, UInt16, byte and SByte are left unchanged here and only tagged as DWord.
            if (type == typeof(Int16) || type == typeof(UInt16))
            {
                return RegistryValueKind.DWord;
            }
            if (type == typeof(byte) || type == typeof(SByte))
            {
                return RegistryValueKind.DWord;
            }
            if (type == typeof(DateTime))
            {
                // Dates become strings in an invariant format so that TryRead can parse them back
                // with RoundtripKind.
                o = ((DateTime)o).ToString(RegistryValueConsts.InvariantDateTimeFormat, CultureInfo.InvariantCulture);
                return RegistryValueKind.String;
            }
            if (type == typeof(DateTimeOffset))
            {
                o = ((DateTimeOffset)o).ToString(RegistryValueConsts.InvariantDateTimeFormat, CultureInfo.InvariantCulture);
                return RegistryValueKind.String;
            }
            if (type == typeof(Int64))
            {
                return RegistryValueKind.QWord;
            }
            if (type == typeof(UInt64))
            {
                // Applies the same bit reinterpretation as for UInt32; for example,
                // UInt64.MaxValue is stored as -1 in a QWord.
                o = unchecked((Int64)(UInt64)o);
                return RegistryValueKind.QWord;
            }
            // Only one-dimensional byte arrays map to Binary; a byte[,] falls through to the
            // converter checks.
            if (type.IsArray && type.GetArrayRank() == 1 && type.GetElementType() == typeof(byte))
            {
                return RegistryValueKind.Binary;
            }
            var converter = TypeDescriptor.GetConverter(type);
            // A converter is used only if it works in both directions, so that the stored string
            // can be converted back on read.
            if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
            {
                o = converter.ConvertToInvariantString(o);
                return RegistryValueKind.String;
            }
            // DataContract types that lack a two-way string converter are rejected instead of
            // stored.
            if (type.IsDefined(typeof(DataContractAttribute)))
            {
                throw new NotSupportedException(RegistryValueConsts.DataContractNotSupported);
            }
            // With Unknown, SetValue infers the kind from the runtime type.
            return RegistryValueKind.Unknown;
        }

        /// <summary>
        /// Returns false when the value is missing or no conversion applies, but a null targetType
        /// or a blank objectName throws instead.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool TryRead(string objectName, Type targetType, out object data)
        {
            Guard.ThrowIfNullArgument(targetType, "targetType");
            data = null;
            if (string.IsNullOrWhiteSpace(objectName))
            {
                throw new ArgumentException(RegistryValueConsts.InvalidObjectNameMessage);
            }
            // DoNotExpandEnvironmentNames keeps ExpandString values as stored, with their %VAR%
            // references intact.
            var value = RootKey.GetValue(objectName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            if (value == null)
            {
                return false;
            }
            Type valueType = value.GetType();
            // Primitive targets first undo the signed reinterpretation done by GetValueKind, then
            // fall back to ChangeType; a failure there, such as overflow or non-numeric text,
            // yields false.
            if (targetType.IsPrimitive)
            {
                if (valueType == typeof(Int64) && targetType == typeof(UInt64))
                {
                    data = unchecked((UInt64)(Int64)value);
                    return true;
                }
                if (valueType == typeof(Int32) && targetType == typeof(UInt32))
                {
                    data = unchecked((UInt32)(Int32)value);
                    return true;
                }

                try
                {
                    data = System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                // Only DateTime and DateTimeOffset get special parsing; a failed parse falls
                // through to the assignability and converter checks below.
                if (valueType == typeof(string))
                {
                    if (targetType == typeof(DateTime))
                    {
                        DateTime d;
                        if (DateTime.TryParse((string)value, null, DateTimeStyles.RoundtripKind, out d))
                        {
                            data = d;
                            return true;
                        }
                    }
                    else
                    {
                        if (targetType == typeof(DateTimeOffset))
                        {
                            DateTimeOffset x;
                            if (DateTimeOffset.TryParse((string)value, null, DateTimeStyles.RoundtripKind, out x))
                            {
                                data = x;
                                return true;
                            }
                        }
                    }
                }
            }
            // Covers exact matches such as strings and byte arrays, and also object targets, which
            // receive the raw registry value.
            if (targetType.IsAssignableFrom(valueType))
            {
                data = value;
                return true;
            }
            // This is the last resort; for example, a Guid stored as a string is parsed back by
            // its TypeConverter.
            var converter = TypeDescriptor.GetConverter(targetType);
            if (converter.CanConvertFrom(valueType))
            {
                try
                {
                    data = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Write(string objectName, object data)
        {
            if (string.IsNullOrWhiteSpace(objectName))
            {
                throw new ArgumentException(RegistryValueConsts.InvalidObjectNameMessage, nameof(objectName));
            }
            // Null deletes the value. DeleteValue throws ArgumentException when the value is
            // absent, and that exception is swallowed, so deleting twice does no harm.
            if (data == null)
            {
                try
                {
                    RootKey.DeleteValue(objectName);
                }
                catch (ArgumentException)
                {
                    // value does not exist
                }
                return;
            }
            // GetValueKind may replace data, so the stored object can differ from the one the
            // caller passed.
            var valueKind = GetValueKind(ref data);
            RootKey.SetValue(objectName, data, valueKind);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            RootKey?.Dispose();
        }
    }
}
