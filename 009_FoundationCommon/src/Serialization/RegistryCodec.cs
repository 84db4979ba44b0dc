/*
 * Converts values to and from forms that the Windows registry can hold. ToRegistryValue rewrites a
 * boxed value in place through its ref parameter and returns the RegistryValueKind to store it
 * under. With optimal false it favours readable strings; with optimal true it favours DWord, QWord
 * and Binary forms. TryDecode takes a value read back from the registry and rewrites it in place
 * into a requested target type, either through per-type branches or through TryDecodeEnum,
 * TryConvert, TryDecodeTime and TryDecodeGuid. Failures are logged by two helpers whose calls
 * compile only while the LOG symbol defined here is set.
 */
#define LOG

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Microsoft.Win32;
using NLog;
using Foundation.Common.Reflection;

namespace Foundation.Common.Serialization
{
   internal static class RegistryCodec
   {
      /// <summary>
      /// Read only by the two Conditional("LOG") helpers, so nothing uses it when LOG is undefined.
      /// </summary>
      private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

      #region Encoding

      /// <summary>
      /// Picks the registry kind for value and, where the raw value can't be written as is,
      /// replaces it through the ref parameter. Checks run in a fixed order: strings, enums,
      /// primitives, the wrapper types, date and time types, Guid, byte arrays, a TypeConverter
      /// that goes both ways to string, and then a registered bit codec. Anything else returns
      /// Unknown with value unchanged. value must not be null, because GetType is called on it
      /// first.
      /// </summary>
      public static RegistryValueKind ToRegistryValue(ref object value, bool optimal)
      {
         Type sourceType = value.GetType();
         // Convert.GetTypeCode asks the value itself through IConvertible, so a non-primitive type
         // can report Boolean, Int32, Int64, Double or DateTime here, and the wrapper checks
         // further down depend on that. A value that is not IConvertible gives Object.
         TypeCode sourceCode = Convert.GetTypeCode(value);

         // Strings are stored unchanged under the String kind.
         if (sourceCode == TypeCode.String)
         {
            return RegistryValueKind.String;
         }

         if (sourceType.IsEnum)
         {
            // Stores the member name from ToString. Combined flags give a comma list, and an
            // undefined value gives its number. TryDecodeEnum reads all of these back with a
            // case-insensitive Enum.Parse.
            if (!optimal)
            {
               value = value.ToString();
               return RegistryValueKind.String;
            }

            // Re-reads the type and code from the underlying integer so that the primitive
            // branches below handle the converted value. For example, an enum over byte whose
            // member has value 3 becomes the byte 3 and then leaves through the Byte branch as a
            // DWord.
            sourceType = Enum.GetUnderlyingType(sourceType);
            sourceCode = Type.GetTypeCode(sourceType);

            value = Convert.ChangeType(value, sourceCode, CultureInfo.InvariantCulture);
         }

         if (sourceType.IsPrimitive)
         {
            if (sourceCode == TypeCode.Boolean)
            {
               bool v = (bool) value;

               // The non-optimal form is "True" or "False". The optimal form is the int 1 or 0,
               // which TryDecode turns back into a Bool by testing for non-zero.
               if (!optimal)
               {
                  value = v ? bool.TrueString : bool.FalseString;
                  return RegistryValueKind.String;
               }
               value = v ? 1 : 0;
               return RegistryValueKind.DWord;
            }

            // A negative long with optimal false is written as text, so -5 becomes "-5". Every
            // other long stays the boxed long under QWord.
            if (sourceCode == TypeCode.Int64)
            {
               long v = (long) value;

               if (v < 0 && !optimal)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }
               return RegistryValueKind.QWord;
            }

            if (sourceCode == TypeCode.UInt64)
            {
               // Reinterprets the bits as signed, so ulong.MaxValue is stored as -1. TryConvert
               // restores it by casting an Int64 source back to UInt64.
               value = (long) (ulong) value;
               return RegistryValueKind.QWord;
            }

            if (sourceCode == TypeCode.Int32)
            {
               // With optimal true, any int, negatives included, is kept as a DWord.
               if (optimal)
               {
                  return RegistryValueKind.DWord;
               }
               int v = (int) value;

               // With optimal false, a negative int is written as text, so -1 becomes "-1".
               // Convert.ChangeType in TryConvert parses it back.
               if (v < 0)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }
               return RegistryValueKind.DWord;
            }

            if (sourceCode == TypeCode.UInt32)
            {
               uint v = (uint) value;

               // With optimal false, a uint above int.MaxValue widens to a long QWord, so
               // 3000000000 stays 3000000000. Otherwise the bits are reinterpreted as int, so with
               // optimal true 3000000000 becomes -1294967296, and TryConvert's Int32-to-UInt32
               // cast restores it.
               if (v > Int32.MaxValue && !optimal)
               {
                  value = (long) v;
                  return RegistryValueKind.QWord;
               }
               value = (int) v;
               return RegistryValueKind.DWord;
            }

            if (sourceCode == TypeCode.Int16)
            {
               short v = (short) value;

               // Same rule as for int: with optimal false, a negative short is written as text.
               // Any other short goes out under DWord as the boxed short.
               if (v < 0 && !optimal)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }

               return RegistryValueKind.DWord;
            }

            // Unsigned 16-bit values always fit a DWord, so they are returned under that kind
            // without conversion.
            if (sourceCode == TypeCode.UInt16)
            {
               return RegistryValueKind.DWord;
            }

            // Character types are stored under DWord without conversion.
            if (TypeTraits.IsChar(sourceType))
            {
               return RegistryValueKind.DWord;
            }

            if (sourceCode == TypeCode.Char)
            {
               sbyte v = (sbyte) value;

               if (v < 0 && !optimal)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }

               return RegistryValueKind.DWord;
            }

            // Bytes always fit a DWord and are left as they are.
            if (sourceCode == TypeCode.Byte)
            {
               return RegistryValueKind.DWord;
            }

            if (sourceCode == TypeCode.SByte)
            {
               sbyte v = (sbyte) value;

               // With optimal false, a negative sbyte becomes text such as "-8". Non-negative
               // values and all values with optimal true stay DWord.
               if (v < 0 && !optimal)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }

               return RegistryValueKind.DWord;
            }

            // Plain float and double are always written as invariant text in
            // Constant.FormatDouble, whatever the optimal flag says. Only the DoublePrecision
            // wrapper below has a QWord form.
            if (sourceCode == TypeCode.Single || sourceCode == TypeCode.Double)
            {
               value = ((IFormattable) value).ToString(Constant.FormatDouble, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
         }

         // Reached only by non-primitive values whose IConvertible reports Boolean. Only Bool is
         // handled here; any other such type drops through to the later checks.
         if (sourceCode == TypeCode.Boolean)
         {
            if (value is Bool boolean)
            {
               bool v = (bool) boolean;

               if (!optimal)
               {
                  value = v ? bool.TrueString : bool.FalseString;
                  return RegistryValueKind.String;
               }
               value = v ? 1 : 0;
               return RegistryValueKind.DWord;
            }
         }

         if (sourceCode == TypeCode.Int32)
         {
            // Integer follows the int rules above, except that value is always replaced by the
            // unwrapped int or its text.
            if (value is Integer integer)
            {
               if (optimal)
               {
                  value = (int) integer;
                  return RegistryValueKind.DWord;
               }
               int v = (int) integer;

               if (v < 0)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }
               return RegistryValueKind.DWord;
            }
         }

         if (sourceCode == TypeCode.Int64)
         {
            // The unwrapped long replaces value even on the QWord path, because the boxed wrapper
            // itself is not a long.
            if (value is LongInteger longInteger)
            {
               long v = (long) longInteger;

               if (v < 0 && !optimal)
               {
                  value = v.ToString(CultureInfo.InvariantCulture);
                  return RegistryValueKind.String;
               }
               value = v;
               return RegistryValueKind.QWord;
            }
         }

         if (sourceCode == TypeCode.Double)
         {
            if (value is DoublePrecision precision)
            {
               if (optimal)
               {
                  // Stores the IEEE 754 bit pattern as a long, so 1.0 becomes 4607182418800017408.
                  // TryDecode reverses this with Int64BitsToDouble for a DoublePrecision target.
                  value = BitConverter.ToInt64(BitConverter.GetBytes((double) precision), 0);
                  return RegistryValueKind.QWord;
               }
               // The non-optimal text uses the wrapper's default format with the invariant
               // culture, not Constant.FormatDouble.
               value = precision.ToString(CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
         }

         // Covers DateTime and any type whose IConvertible reports DateTime. The optimal form is
         // ToBinary, which keeps the Kind, and the Int64 branches in TryDecode read it back with
         // DateTime.FromBinary.
         if (sourceCode == TypeCode.DateTime)
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatDateTime, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            // TimePoint is matched by exact type and converted to DateTime first. Any other type
            // is unboxed directly as DateTime.
            value = sourceType == TypeCache.TimePoint ? ((DateTime) (TimePoint) value).ToBinary() : ((DateTime) value).ToBinary();
            return RegistryValueKind.QWord;
         }

         if (TypeTraits.IsTimeSpan(sourceType))
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatTimeSpan, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            // A TimeSpan is stored as its tick count, which TryDecode reads back with
            // TimeSpan.FromTicks. The text form uses the same Constant.FormatTimeSpan that
            // TryParseExact expects on the way back.
            value = ((TimeSpan) value).Ticks;
            return RegistryValueKind.QWord;
         }

         if (TypeTraits.IsTimeDuration(sourceType))
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatTimeSpan, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            // Same as TimeSpan, after converting the TimeDuration to a TimeSpan.
            value = ((TimeSpan) (TimeDuration) value).Ticks;
            return RegistryValueKind.QWord;
         }

         if (TypeTraits.IsDateTimeOffset(sourceType))
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatDateTime, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            var v = (DateTimeOffset) value;
            // With a zero offset, the clock time alone is kept as a QWord, and TryDecode rebuilds
            // it with TimeSpan.Zero. Any other offset needs the Binary codec to keep it. So 12:00
            // +00:00 goes out as a QWord, while 12:00 +02:00 goes out as Binary.
            if (v.Offset == TimeSpan.Zero)
            {
               value = v.DateTime.ToBinary();
               return RegistryValueKind.QWord;
            }
            value = BitCodec.DateTimeOffsetCodec.Encode(v);
            return RegistryValueKind.Binary;
         }

         if (TypeTraits.IsTimeOffset(sourceType))
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatDateTime, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            // Uses the same zero-offset rule as DateTimeOffset, after converting the TimeOffset.
            var v = (DateTimeOffset) (TimeOffset) value;
            if (v.Offset == TimeSpan.Zero)
            {
               value = v.DateTime.ToBinary();
               return RegistryValueKind.QWord;
            }
            value = BitCodec.DateTimeOffsetCodec.Encode(v);
            return RegistryValueKind.Binary;
         }

         if (TypeTraits.IsGuid(sourceType))
         {
            if (!optimal)
            {
               value = ((IFormattable) value).ToString(Constant.FormatGuid, CultureInfo.InvariantCulture);
               return RegistryValueKind.String;
            }
            // The optimal form is the bytes from GuidCodec. The text form uses
            // Constant.FormatGuid, which Guid.TryParse in TryDecodeGuid reads back.
            value = BitCodec.GuidCodec.Encode((Guid) value);
            return RegistryValueKind.Binary;
         }

         if (TypeTraits.IsByteArray(sourceType))
         {
            // Byte arrays are already in Binary form and stay as they are.
            return RegistryValueKind.Binary;
         }

         TypeConverter converter = TypeDescriptor.GetConverter(sourceType);

         // The converter is used only when it can go both to and from string, so TryDecode's
         // converter fallback can read the text back. The conversion uses the invariant culture.
         if (converter.CanConvertTo(TypeCache.String) && converter.CanConvertFrom(TypeCache.String))
         {
            value = converter.ConvertToInvariantString(value);
            return RegistryValueKind.String;
         }

         // Types with no two-way string converter fall back to a registered bit codec and are
         // stored as Binary.
         if (BitCodec.TryGetCodec(sourceType, out var codec))
         {
            value = ((IOutputBitCodec) codec).Encode(value);
            return RegistryValueKind.Binary;
         }

         // No form was found. value is left as passed, and the caller sees Unknown.
         return RegistryValueKind.Unknown;
      }

      #endregion

      #region Decoding

      /// <summary>
      /// Turns value, as read from the registry, into targetType in place and reports success.
      /// Failure paths usually set value to null. The TryConvert and enum paths leave value as
      /// read, and a thrown exception is stored in value. The order of checks is: exact type or
      /// object target, DBNull, enums, built-in TypeCode targets and byte arrays, the wrapper and
      /// framework types one by one, registered codecs, and finally a TypeConverter.
      /// </summary>
      public static bool TryDecode([MaybeNullWhen(false)] ref object value, Type targetType)
      {
         // value must not be null, because GetType is called on it first.
         Type sourceType = value.GetType();

         // An exact match, or a request for object, needs no work and leaves value untouched.
         if (sourceType == targetType || targetType == TypeCache.Object)
         {
            return true;
         }

         TypeCode targetCode = Type.GetTypeCode(targetType);

         // A DBNull target turns any value into DBNull.Value.
         if (targetCode == TypeCode.DBNull)
         {
            value = DBNull.Value;
            return true;
         }

         TypeCode sourceCode = Convert.GetTypeCode(value);

         // Enum.Parse, unboxing casts, Convert.ChangeType, codecs and converters can all throw.
         // The catch below turns any such exception into a false result.
         try
         {
            // Enums are tested before the TypeCode check because Type.GetTypeCode of an enum type
            // gives its underlying integer code, and TryDecodeEnum switches on that code.
            if (targetType.IsEnum)
            {
               return TryDecodeEnum(sourceCode, targetType, targetCode, ref value);
            }
            else if (targetCode != TypeCode.Object || TypeTraits.IsByteArray(targetType))
            {
               // Type.GetTypeCode returns Object for any type other than the built-in ones, so the
               // wrapper types below never reach this branch. TryConvert returns false only for a
               // DateTime target it can't parse; its other failures throw into the catch.
               if (TryConvert(sourceCode, targetCode, ref value))
               {
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               return false;
            }
            else if (TypeTraits.IsDateTimeOffset(targetType))
            {
               // Accepts the zero-offset QWord, round-trip text, or the Binary form that
               // ToRegistryValue writes for a non-zero offset.
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     value = new DateTimeOffset(DateTime.FromBinary((long) value), TimeSpan.Zero);
                     return true;
                  case TypeCode.String:
                     if (DateTimeOffset.TryParse((string) value, null, DateTimeStyles.RoundtripKind, out var offset))
                     {
                        value = offset;
                        return true;
                     }
                     break;
               }

               if (sourceType == TypeCache.ByteArray)
               {
                  // Rebuilds the offset from the Binary bytes that DateTimeOffsetCodec produced on
                  // the way out.
                  value = BitCodec.DateTimeOffsetCodec.Encode((byte[]) value);
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsTimeOffset(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     // A QWord came from the zero-offset case on the way out, so the offset is
                     // restored as zero.
                     value = new TimeOffset(DateTime.FromBinary((long) value), TimeSpan.Zero);
                     return true;
                  case TypeCode.String:
                     if (TimeOffset.TryParse((string) value, null, DateTimeStyles.RoundtripKind, out var offset))
                     {
                        value = offset;
                        return true;
                     }
                     break;
               }

               if (sourceType == TypeCache.ByteArray)
               {
                  value = BitCodec.TimeOffsetCodec.Encode((byte[]) value);
                  return true;
               }

               // Already-typed DateTimeOffset and DateTime sources are converted directly, without
               // going through a registry form.
               if (sourceType == TypeCache.DateTimeOffset)
               {
                  value = (TimeOffset) (DateTimeOffset) value;
                  return true;
               }

               if (sourceType == TypeCache.DateTime)
               {
                  value = (TimeOffset) (DateTime) value;
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsBool(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int32:
                     // Any non-zero number counts as true, so a DWord of 2 decodes to true. A
                     // Boolean source is rewrapped as Bool.
                     value = (Bool) ((int) value != 0);
                     return true;
                  case TypeCode.Int64:
                     value = (Bool) ((long) value != 0);
                     return true;
                  case TypeCode.Boolean:
                     value = (Bool) (bool) value;
                     return true;
                  case TypeCode.String:
                     // Bool.TryParse reads the "True" or "False" text written by the non-optimal
                     // encoding.
                     if (Bool.TryParse((string) value, out var b))
                     {
                        value = b;
                        return true;
                     }
                     break;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsInteger(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int32:
                     value = (Integer) (int) value;
                     return true;
                  case TypeCode.Int64:
                     long int64 = (long) value;
                     // An Int64 is accepted only within int range. 5 decodes, but 3000000000
                     // breaks out, is logged, and leaves value null.
                     if (int64 >= Int32.MinValue && int64 <= Int32.MaxValue)
                     {
                        value = (Integer) (int) int64;
                        return true;
                     }
                     break;
                  case TypeCode.String:
                     // NumberStyles.Any with the invariant culture reads the "-1" style text that
                     // the non-optimal encoding writes for negatives.
                     if (Integer.TryParse((string) value, NumberStyles.Any, CultureInfo.InvariantCulture, out var integer))
                     {
                        value = integer;
                        return true;
                     }
                     break;
                  case TypeCode.Boolean:
                     // A Boolean source maps to 1 or 0.
                     value = (Integer) ((bool) value ? 1 : 0);
                     return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsLongInteger(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     value = (LongInteger) (long) value;
                     return true;
                  case TypeCode.Int32:
                     // An Int32 source widens to long without loss.
                     value = (LongInteger) (long) (int) value;
                     return true;
                  case TypeCode.String:
                     if (LongInteger.TryParse((string) value, NumberStyles.Any, CultureInfo.InvariantCulture, out var longInteger))
                     {
                        value = longInteger;
                        return true;
                     }
                     break;
                  case TypeCode.Boolean:
                     value = (LongInteger) (long) ((bool) value ? 1 : 0);
                     return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsDoublePrecision(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     // The Int64 is taken as the IEEE 754 bits written by the optimal encoding,
                     // not as a number, so 4607182418800017408 gives 1.0.
                     value = (DoublePrecision) BitConverter.Int64BitsToDouble((long) value);
                     return true;
                  case TypeCode.Double:
                     value = (DoublePrecision) (double) value;
                     return true;
                  case TypeCode.String:
                     if (DoublePrecision.TryParse((string) value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doublePrecision))
                     {
                        value = doublePrecision;
                        return true;
                     }
                     break;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsTimePoint(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     // A QWord holds the ToBinary form, so FromBinary restores the Kind along with
                     // the ticks.
                     value = (TimePoint) DateTime.FromBinary((long) value);
                     return true;
                  case TypeCode.String:
                     if (TimePoint.TryParse((string) value, null, DateTimeStyles.RoundtripKind, out var timePoint))
                     {
                        value = timePoint;
                        return true;
                     }
                     break;
               }

               if (sourceType == TypeCache.DateTimeOffset)
               {
                  // The date and time of day of the offset value are kept. The offset is dropped.
                  value = (TimePoint) ((DateTimeOffset) value).DateTime;
                  return true;
               }

               if (sourceType == TypeCache.DateTime)
               {
                  value = (TimePoint) (DateTime) value;
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsTimeSpan(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.String:
                     // Text must match Constant.FormatTimeSpan exactly, the format the encoder
                     // writes. An Int64 is a tick count.
                     if (TimeSpan.TryParseExact((string) value, Constant.FormatTimeSpan, CultureInfo.InvariantCulture, out var span))
                     {
                        value = span;
                        return true;
                     }
                     break;
                  case TypeCode.Int64:
                     value = TimeSpan.FromTicks((long) value);
                     return true;
               }

               if (sourceType == TypeCache.TimeSpan)
               {
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsTimeDuration(targetType))
            {
               switch (sourceCode)
               {
                  case TypeCode.Int64:
                     // Same rules as TimeSpan, with the result wrapped as a TimeDuration.
                     value = (TimeDuration) TimeSpan.FromTicks((long) value);
                     return true;
                  case TypeCode.String:
                     if (TimeDuration.TryParseExact((string) value, Constant.FormatTimeSpan, CultureInfo.InvariantCulture, out var duration))
                     {
                        value = duration;
                        return true;
                     }
                     break;
               }

               if (sourceType == TypeCache.TimeSpan)
               {
                  // A TimeSpan that is already typed is wrapped without a round trip through text.
                  value = (TimeDuration) (TimeSpan) value;
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (TypeTraits.IsGuid(targetType))
            {
               return TryDecodeGuid(ref value, sourceCode);
            }
            else if (TypeTraits.IsVersion(targetType))
            {
               if (sourceCode == TypeCode.String && Version.TryParse((string) value, out var version))
               {
                  value = version;
                  return true;
               }
               MakeErrorBoxedCode(value, targetType);
               value = null;
               return false;
            }
            else if (sourceCode == TypeCode.Object && BitCodec.TryGetCodec(targetType, out var codec))
            {
               // An Object-coded source is taken to be the byte array written by the codec path in
               // ToRegistryValue. A source of any other kind throws InvalidCastException into the
               // catch.
               value = ((IInputBitCodec) codec).Encode((byte[]) value);
               return true;
            }
            else
            {
               // This last resort mirrors the converter path in ToRegistryValue. For example,
               // invariant text written by a type's converter is read back by the same converter.
               TypeConverter converter = TypeDescriptor.GetConverter(targetType);
               if (converter.CanConvertFrom(sourceType))
               {
                  value = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                  return true;
               }
            }
         }
         catch (Exception ex)
         {
            // The exception is logged and then placed in value, so the caller can inspect it after
            // a false result.
            MaskTypeConversionException(ex, value, targetType);
            value = ex;
            return false;
         }

         // Reached when the TypeConverter can't convert from the source type.
         MakeErrorBoxedCode(value, targetType);
         value = null;
         return false;
      }

      /// <summary>
      /// With Conditional("LOG"), the compiler drops every call, including its argument evaluation,
      /// unless LOG is defined where the call is made, as it is at the top of this code.
      /// </summary>
      [Conditional("LOG")]
      private static void MakeErrorBoxedCode(object value, Type targetType)
      {
         Logger.Error("Unable to convert data with type '{0}' to enum '{1}'", value, targetType);
      }

      [Conditional("LOG")]
      private static void MaskTypeConversionException(Exception exception, object value, Type targetType)
      {
         Logger.Error(exception, "An exception occurred while trying to convert data with type '{0}' to enum '{1}'", value, targetType);
      }

      /// <summary>
      /// targetCode is the enum's underlying integer code, as passed by TryDecode. Text goes
      /// through a case-insensitive Enum.Parse, which throws for an unknown name; TryDecode catches
      /// that and returns false. Int32 and Int64 sources are narrowed to the underlying type before
      /// Enum.ToObject.
      /// </summary>
      private static bool TryDecodeEnum(TypeCode sourceCode, Type targetType, TypeCode targetCode, ref object value)
      {
         if (sourceCode == TypeCode.String)
         {
            value = Enum.Parse(targetType, (string) value, true);
            return true;
         }
         else if (sourceCode == TypeCode.Int32)
         {
            switch (targetCode)
            {
               case TypeCode.Byte:
                  // Unsigned targets use explicit casts, which wrap in the default unchecked
                  // context. So a DWord of -1 for a uint-based enum becomes 4294967295, the
                  // inverse of the uint-to-int reinterpretation in ToRegistryValue.
                  value = Enum.ToObject(targetType, (byte) (int) value);
                  return true;
               case TypeCode.UInt16:
                  value = Enum.ToObject(targetType, (ushort) (int) value);
                  return true;
               case TypeCode.UInt32:
                  value = Enum.ToObject(targetType, (uint) (int) value);
                  return true;
               case TypeCode.UInt64:
                  value = Enum.ToObject(targetType, (ulong) (int) value);
                  return true;
               case TypeCode.SByte:
               case TypeCode.Int16:
               case TypeCode.Int32:
               case TypeCode.Int64:
                  // Signed targets go through Convert.ChangeType, which checks range. A value of
                  // 200 for an sbyte-based enum throws OverflowException, which TryDecode catches.
                  value = Enum.ToObject(targetType, Convert.ChangeType(value, targetCode, CultureInfo.InvariantCulture));
                  return true;
               default:
                  throw new ArgumentOutOfRangeException(nameof(targetCode), targetCode, null);
            }
         }
         else if (sourceCode == TypeCode.Int64)
         {
            switch (targetCode)
            {
               case TypeCode.Byte:
                  value = Enum.ToObject(targetType, (byte) (long) value);
                  return true;
               case TypeCode.UInt16:
                  value = Enum.ToObject(targetType, (ushort) (long) value);
                  return true;
               case TypeCode.UInt32:
                  value = Enum.ToObject(targetType, (uint) (long) value);
                  return true;
               case TypeCode.UInt64:
                  value = Enum.ToObject(targetType, (ulong) (long) value);
                  return true;
               case TypeCode.SByte:
               case TypeCode.Int16:
               case TypeCode.Int32:
               case TypeCode.Int64:
                  value = Enum.ToObject(targetType, Convert.ChangeType(value, targetCode, CultureInfo.InvariantCulture));
                  return true;
               default:
                  throw new ArgumentOutOfRangeException(nameof(targetCode), targetCode, null);
            }
         }
         // Any other source, such as a byte array or a Boolean, returns false with value unchanged
         // and nothing logged.
         return false;
      }

      /// <summary>
      /// Called only by TryConvert for DateTime targets. It accepts round-trip text or the ToBinary
      /// QWord, and gives DateTime.MinValue whenever it returns false.
      /// </summary>
      private static bool TryDecodeTime(object value, TypeCode sourceCode, out DateTime result)
      {
         if (sourceCode == TypeCode.String)
         {
            if (DateTime.TryParse((string) value, null, DateTimeStyles.RoundtripKind, out var time))
            {
               result = time;
               return true;
            }
            MakeErrorBoxedCode(value, TypeCache.DateTime);
            result = DateTime.MinValue;
            return false;
         }
         else if (sourceCode == TypeCode.Int64)
         {
            result = DateTime.FromBinary((long) value);
            return true;
         }
         MakeErrorBoxedCode(value, TypeCache.DateTime);
         result = DateTime.MinValue;
         return false;
      }

      private static bool TryDecodeGuid([MaybeNullWhen(false)] ref object value, TypeCode sourceCode)
      {
         switch (sourceCode)
         {
            // The when clause sends text that fails Guid.TryParse to the error path instead of
            // matching the case.
            case TypeCode.String when Guid.TryParse((string) value, out var uuid):
               value = uuid;
               return true;
            case TypeCode.Object:
               // An Object-coded source is cast to byte[]. The Guid constructor throws unless the
               // array has exactly 16 bytes, and TryDecode catches that and returns false.
               value = new Guid((byte[]) value);
               return true;
         }
         MakeErrorBoxedCode(value, TypeCache.Guid);
         value = null;
         return false;
      }

      /// <summary>
      /// Handles targets with a built-in TypeCode. It first undoes the sign and bit
      /// reinterpretations from ToRegistryValue, then handles DateTime, string and byte sources,
      /// and finally falls back to Convert.ChangeType. It returns false only from the DateTime
      /// branch; every other failure throws.
      /// </summary>
      private static bool TryConvert(TypeCode sourceCode, TypeCode targetCode, ref object value)
      {
         if (sourceCode == TypeCode.Int64)
         {
            if (targetCode == TypeCode.UInt64)
            {
               // Reverses the ulong-to-long step of the encoder, so -1 becomes
               // 18446744073709551615.
               value = (ulong) (long) value;
               return true;
            }
            else if (targetCode == TypeCode.Double)
            {
               // A Double target reads the Int64 as raw IEEE 754 bits.
               value = BitConverter.Int64BitsToDouble((long) value);
               return true;
            }
         }

         if (sourceCode == TypeCode.Int32)
         {
            if (targetCode == TypeCode.UInt32)
            {
               // Reverses the uint-to-int step, so -1294967296 becomes 3000000000.
               value = (uint) (int) value;
               return true;
            }
            else if (targetCode == TypeCode.Single)
            {
               value = BitConverter.ToSingle(BitConverter.GetBytes((int) value), 0);
            }
         }

         if (targetCode == TypeCode.DateTime)
         {
            if (TryDecodeTime(value, sourceCode, out var dateTime))
            {
               value = dateTime;
               return true;
            }
            return false;
         }

         // A byte array is turned into text by StringCodec, and text passes through unchanged.
         // Other sources fall through to Convert.ChangeType, so the int 5 becomes "5".
         if (targetCode == TypeCode.String)
         {
            switch (sourceCode)
            {
               case TypeCode.Object:
                  value = BitCodec.StringCodec.Encode((byte[]) value);
                  return true;
               case TypeCode.String:
                  return true;
               default:
                  break;
            }
         }

         if (sourceCode == TypeCode.Object)
         {
            // An Object-coded source with an Object target is a byte array, which is kept as is.
            if (targetCode == TypeCode.Object)
            {
               return true;
            }

            // A byte array bound for a primitive target is decoded by BitCodec for that type code.
            value = BitCodec.FromBytes((byte[]) value, targetCode);
            return true;
         }

         // Convert.ChangeType with the invariant culture reads text back into numbers, so "-1"
         // becomes the int -1. Bad or out-of-range input throws FormatException or
         // OverflowException, which TryDecode catches.
         value = Convert.ChangeType(value, targetCode, CultureInfo.InvariantCulture);
         return true;
      }

      #endregion
   }
}
