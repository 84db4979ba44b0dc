/*
 * Extension methods over data containers and read-only readers that choose how a typed value is
 * stored from its type code. Primitives, strings, byte arrays, well-known system types and types
 * with a string round-trip converter go to the container directly. Data contracts are serialized
 * to a byte array or a UTF-8 string, and other object types are refused. The secure methods pass
 * values through the codec for T and ObjectProtector and store a byte array. The Try methods turn
 * exceptions into a logged false result, SafeOpen falls back to a DummyDataContainer, and the
 * CreateValuable family picks a Valuable implementation by the same type rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

using Foundation.Annotations;
using Foundation.Common.Reflection;
using Foundation.Common.Serialization;
using Foundation.Common.Security;
using Foundation.Common.Data.Persistence;

using NLog;


namespace Foundation.Common.Data
{
	public static class DataContainerExtensions
	{
		/// <summary>
		/// Asks the reader for the key as typeof(T) and casts the returned object. Exceptions from
		/// the reader or from a failing cast are not caught here. On a miss, data is set to
		/// default(T).
		/// </summary>
		public static bool TryRead<T>(this IDataContainerReader reader, string key, [MaybeNullWhenAttribute(false)] out T data)
		{
			Check.NotNull(reader, nameof(reader));

			object value;
			if (reader.TryRead(key, typeof(T), out value))
			{
				data = (T)value;
				return true;
			}

			data = default(T);
			return false;
		}

		/// <summary>
		/// Same as the reader overload, but for a writable container.
		/// </summary>
		public static bool TryRead<T>(this IDataContainer container, string key, [MaybeNullWhenAttribute(false)] out T data)
		{
			Check.NotNull(container, nameof(container));

			object value;
			if (container.TryRead(key, typeof(T), out value))
			{
				data = (T)value;
				return true;
			}

			data = default(T);
			return false;
		}

		/// <summary>
		/// Returns defaultValue only when TryRead reports a miss. A stored value equal to
		/// default(T) is returned as is, so a stored 0 read with Read&lt;int&gt;(key, 5) yields 0,
		/// not 5.
		/// </summary>
		public static T Read<T>(this IDataContainerReader reader, string key, T defaultValue)
		{
			Check.NotNull(reader, nameof(reader));

			T value;
			if (!TryRead(reader, key, out value))
				return defaultValue;

			return value;
		}

		public static T Read<T>(this IDataContainer container, string key, T defaultValue)
		{
			Check.NotNull(container, nameof(container));

			T value;
			if (!TryRead(container, key, out value))
				return defaultValue;

			return value;
		}

		/// <summary>
		/// Picks the read path from T's type code the same way WriteAny picks the write path, so
		/// values written with WriteAny read back through the matching branch.
		/// </summary>
		public static bool TryReadAny<T>(this IDataContainerReader reader, string key, [MaybeNullWhenAttribute(false)] out T data)
		{
			switch (TypeTraits.GetTypeCode<T>())
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					data = default(T);
					return false;
				// The default label shares this section, so any type code not listed below also
				// takes the direct read path.
				default:
				case TypeCode.Boolean:
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
				case TypeCode.DateTime:
				case TypeCode.String:
					return TryRead(reader, key, out data);
				case TypeCode.Object:
					{
						var type = typeof(T);
						// Byte arrays and well-known system types are read as they are, with no
						// conversion step.
						if (TypeTraits.IsByteArray(type) ||
							TypeTraits.IsWellKnownSystemType(type))
							return TryRead(reader, key, out data);

						if (TypeTraits.HasStringRoundtripTypeConverter<T>())
							return TryRead(reader, key, out data);

						// An unsupported object type is logged and reported as a miss rather than
						// thrown, unlike WriteAny, which throws for the same type.
						if (!ObjectFormatter.IsDataContract<T>())
						{
							s_logger.Error(Error.TypeNotSupported(type)
								.Message);

							data = default(T);
							return false;
						}

						object dataContractItem;
						// The stored form is read as a plain object because WriteAny may have
						// stored either a byte array or a UTF-8 string, depending on what the
						// formatter produced.
						if (TryRead(reader, key, out dataContractItem))
						{
							try
							{
								data = ObjectFormatter.DeserializeDataContract<T>(dataContractItem);
								// A deserialized null counts as a miss, so a true result never
								// comes with a null data contract.
								return data != null;
							}
							catch (Exception ex)
							{
								s_logger.Error(ex, "Failed to read data contract {0} from {1}.", TypeTraits.GetPrettyTypeName<T>(), reader);
							}
						}
						data = default(T);
						return false;
					}
			}
		}

		/// <summary>
		/// Container twin of the reader overload above; the two must keep the same type rules so
		/// reads and writes stay symmetric.
		/// </summary>
		public static bool TryReadAny<T>(this IDataContainer container, string key, [MaybeNullWhenAttribute(false)] out T data)
		{
			switch (TypeTraits.GetTypeCode<T>())
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					data = default(T);
					return false;
				default:
				case TypeCode.Boolean:
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
				case TypeCode.DateTime:
				case TypeCode.String:
					return TryRead(container, key, out data);
				case TypeCode.Object:
					{
						var type = typeof(T);
						if (TypeTraits.IsByteArray(type) ||
							TypeTraits.IsWellKnownSystemType(type))
							return TryRead(container, key, out data);

						if (TypeTraits.HasStringRoundtripTypeConverter<T>())
							return TryRead(container, key, out data);

						if (!ObjectFormatter.IsDataContract<T>())
						{
							s_logger.Error(Error.TypeNotSupported(type)
								.Message);

							data = default(T);
							return false;
						}

						object dataContractItem;
						if (TryRead(container, key, out dataContractItem))
						{
							try
							{
								data = ObjectFormatter.DeserializeDataContract<T>(dataContractItem);
								return data != null;
							}
							catch (Exception ex)
							{
								s_logger.Error(ex, "Failed to read data contract {0} from {1}.", TypeTraits.GetPrettyTypeName<T>(), container);
							}
						}
						data = default(T);
						return false;
					}
			}
		}

		/// <summary>
		/// Reads the key as a byte array, exposes it through ObjectProtector and converts the
		/// result with the codec for T. A missing key, or any exception while exposing, casting or
		/// converting, yields false and default(T).
		/// </summary>
		public static bool TryReadSecure<T>(this IDataContainerReader reader, string key, [MaybeNullWhenAttribute(false)] out T value)
		{
			Check.NotNull(reader, nameof(reader));

			object protectedValue;
			if (reader.TryRead(key, TypeCache.ByteArray, out protectedValue))
			{
				try
				{
					value = BitCodec.GetCodec<T>()
						.Encode(ObjectProtector.ExposeBytesInternal((byte[])protectedValue));
					return true;
				}
				catch (Exception ex)
				{
					s_logger.Error(ex, CultureInfo.InvariantCulture, "Failed to read secure value {0} from {1}, key {2}.", TypeTraits.GetPrettyTypeName<T>(), reader, key);
				}
			}

			value = default(T);
			return false;
		}

		/// <summary>
		/// Same secure read for a writable container; only the log message differs.
		/// </summary>
		public static bool TryReadSecure<T>(this IDataContainer reader, string key, [MaybeNullWhenAttribute(false)] out T value)
		{
			Check.NotNull(reader, nameof(reader));

			object protectedValue;
			if (reader.TryRead(key, TypeCache.ByteArray, out protectedValue))
			{
				try
				{
					value = BitCodec.GetCodec<T>()
						.Encode(ObjectProtector.ExposeBytesInternal((byte[])protectedValue));
					return true;
				}
				catch (Exception ex)
				{
					s_logger.Error(ex, CultureInfo.InvariantCulture, "Failed to read secure value {0} from container {1}, key {2}.", TypeTraits.GetPrettyTypeName<T>(), reader, key);
				}
			}

			value = default(T);
			return false;
		}

		/// <summary>
		/// Like TryReadSecure, but returns defaultValue on a miss or a failure, and logs that
		/// default in the failure case.
		/// </summary>
		public static T ReadSecure<T>(this IDataContainerReader reader, string key, T defaultValue)
		{
			Check.NotNull(reader, nameof(reader));

			object protectedValue;
			if (reader.TryRead(key, TypeCache.ByteArray, out protectedValue))
			{
				try
				{
					return BitCodec.GetCodec<T>()
						.Encode(ObjectProtector.ExposeBytesInternal((byte[])protectedValue));
				}
				catch (Exception ex)
				{
					s_logger.Error(ex, CultureInfo.InvariantCulture, "Failed to read secure value {0} from {1}, key {2}; using default {3}.", TypeTraits.GetPrettyTypeName<T>(), reader, key, defaultValue);
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Container twin of the reader overload above.
		/// </summary>
		public static T ReadSecure<T>(this IDataContainer container, string key, T defaultValue)
		{
			Check.NotNull(container, nameof(container));

			object protectedValue;
			if (container.TryRead(key, TypeCache.ByteArray, out protectedValue))
			{
				try
				{
					return BitCodec.GetCodec<T>()
						.Encode(ObjectProtector.ExposeBytesInternal((byte[])protectedValue));
				}
				catch (Exception ex)
				{
					s_logger.Error(ex, CultureInfo.InvariantCulture, "Failed to read secure value {0} from container {1}, key {2}; using default {3}.", TypeTraits.GetPrettyTypeName<T>(), container, key, defaultValue);
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Stores data in the form TryReadAny expects. Simple and convertible types are written
		/// directly and data contracts are written as serialized output. Type codes Empty and
		/// DBNull, and object types matching no rule, throw.
		/// </summary>
		public static void WriteAny<T>(this IDataContainer container, string key, T data)
		{
			Check.NotNull(container, nameof(container));

			// The type code comes from the static type T, not from the runtime value, unlike
			// CreateValuable_Impl.
			switch (TypeTraits.GetTypeCode<T>())
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					throw new InvalidOperationException("Values of type Empty or DBNull cannot be stored.");
				default:
				// primitive types and strings are safe to store directly
				case TypeCode.Boolean:
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
				case TypeCode.DateTime:
				case TypeCode.String:
					container.Write(key, data);
					break;
				case TypeCode.Object:
					{
						var type = typeof(T);
						if (TypeTraits.IsByteArray(type) ||
							TypeTraits.IsWellKnownSystemType(type))
						{
							// we can store byte[] directly as well

							container.Write(key, data);
							return;
						}

						// Types whose converter round-trips through a string are written
						// unchanged, like primitives.
						if (TypeTraits.HasStringRoundtripTypeConverter<T>())
						{
							container.Write(key, data);
							return;
						}

						if (ObjectFormatter.IsDataContract<T>())
						{
							using (var ms = new MemoryStream())
							{
								var hint = ObjectFormatter.GetObjectFormatterHint<T>();
								object output;
								// The formatter writes into ms and reports which form it produced.
								// That form decides whether the container receives raw bytes or
								// the bytes decoded as a UTF-8 string.
								StreamFormatType formatType = ObjectFormatter.SerializeDataContract<T>(data, ms, hint);
								switch (formatType)
								{
									// Any format type not listed is stored as raw bytes.
									default:
									case StreamFormatType.ByteArray:
										output = ms.ToArray();
										break;
									case StreamFormatType.Utf8String:
										output = Encoding.UTF8
											.GetString(ms.ToArray());
										break;
								}

								container.Write(key, output);
								// This break leaves the outer switch, so the throw below is
								// reached only by object types that matched none of the rules
								// above.
								break;
							}
						}

						throw Error.TypeNotSupported(type);
					}
			}
		}

		/// <summary>
		/// Converts value with the codec for T, then protects the bytes with ObjectProtector before
		/// writing. A null codec result is written as null without protection.
		/// </summary>
		public static void WriteSecure<T>(this IDataContainer container, string key, T value)
		{
			Check.NotNull(container, nameof(container));

			var bytes = BitCodec.GetCodec<T>()
				.Encode(value);

			container.Write(key, bytes == null ? null : ObjectProtector.ProtectBytesInternal(bytes));
		}

		/// <summary>
		/// Uses the default equality comparer for T; the key must be non-empty before an
		/// implementation is chosen.
		/// </summary>
		public static Valuable<T> CreateValuable<T>(this IDataContainer container, string key, T defaultValue)
		{
			Check.NotNull(container, nameof(container));
			Check.NotEmpty(key, nameof(key));

			return CreateValuable_Impl(
				container,
				key,
				defaultValue,
				EqualityComparer<T>.Default);
		}

		/// <summary>
		/// Same as above, with a caller-supplied comparer that must not be null.
		/// </summary>
		public static Valuable<T> CreateValuable<T>(this IDataContainer container, string key, T defaultValue, IEqualityComparer<T> comparer)
		{
			Check.NotNull(container, nameof(container));
			Check.NotEmpty(key, nameof(key));
			Check.NotNull(comparer, nameof(comparer));

			return CreateValuable_Impl(
				container,
				key,
				defaultValue,
				comparer);
		}

		/// <summary>
		/// Always builds a DataContractValuable with the formatter hint for T, skipping the type
		/// checks in CreateValuable_Impl.
		/// </summary>
		public static Valuable<T> CreateDataContractValuable<T>(this IDataContainer container, string key, T defaultValue)
		{
			Check.NotNull(container, nameof(container));
			Check.NotEmpty(key, nameof(key));

			return new DataContractValuable<T>(
				container,
				key,
				defaultValue,
				EqualityComparer<T>.Default,
				s_logger,
				ObjectFormatter.GetObjectFormatterHint<T>());
		}

		/// <summary>
		/// Same as above, but the caller supplies the formatter hint instead of the one for T.
		/// </summary>
		public static Valuable<T> CreateDataContractValuable<T>(this IDataContainer container, string key, T defaultValue, ObjectFormatterHint hint)
		{
			Check.NotNull(container, nameof(container));
			Check.NotEmpty(key, nameof(key));

			return new DataContractValuable<T>(
				container,
				key,
				defaultValue,
				EqualityComparer<T>.Default,
				s_logger,
				hint);
		}

		/// <summary>
		/// Builds a value backed by the secure codec path; no equality comparer is passed.
		/// </summary>
		public static Valuable<T> CreateSecureValuable<T>(this IDataContainer container, string key, T defaultValue)
		{
			Check.NotNull(container, nameof(container));
			Check.NotEmpty(key, nameof(key));

			return new BitCodecSecureValuable<T>(
				container,
				key,
				defaultValue,
				s_logger);
		}

		/// <summary>
		/// Exceptions from Open are logged and reported as false with a null child. An empty
		/// container name still throws, because the argument check runs before the try.
		/// </summary>
		public static bool TryOpen(this IDataContainer root, string container, [MaybeNullWhenAttribute(false)] out IDataContainer child)
		{
			Check.NotNull(root, nameof(root));
			Check.NotEmpty(container, nameof(container));

			try
			{
				child = root.Open(container);
				return true;
			}
			catch (Exception ex)
			{
				s_logger.Error(ex, CultureInfo.InvariantCulture, "{0} failed for container {1}.", nameof(TryOpen), container);
			}
			child = null;
			return false;
		}

		/// <summary>
		/// Writes value unchanged. Only exceptions from the write itself are caught; a null key
		/// throws from the argument check.
		/// </summary>
		public static bool TryWrite(this IDataContainer root, string key, object value)
		{
			Check.NotNull(root, nameof(root));
			Check.NotNull(key, nameof(key));

			try
			{
				root.Write(key, value);
				return true;
			}
			catch (Exception ex)
			{
				s_logger.Error(ex, CultureInfo.InvariantCulture, "{0} failed for key {1}.", nameof(TryWrite), key);
			}
			return false;
		}

		/// <summary>
		/// Wraps WriteAny, so unsupported types and Empty or DBNull type codes become a logged
		/// false instead of an exception.
		/// </summary>
		public static bool TryWriteAny<T>(this IDataContainer root, string key, T value)
		{
			Check.NotNull(root, nameof(root));
			Check.NotNull(key, nameof(key));

			try
			{
				WriteAny(root, key, value);
				return true;
			}
			catch (Exception ex)
			{
				s_logger.Error(ex, CultureInfo.InvariantCulture, "{0} failed for key {1}.", nameof(TryWriteAny), key);
			}
			return false;
		}

		/// <summary>
		/// Wraps WriteSecure, so codec or protection failures become a logged false.
		/// </summary>
		public static bool TryWriteSecure<T>(this IDataContainer root, string key, T value)
		{
			Check.NotNull(root, nameof(root));
			Check.NotNull(key, nameof(key));

			try
			{
				WriteSecure(root, key, value);
				return true;
			}
			catch (Exception ex)
			{
				s_logger.Error(ex, CultureInfo.InvariantCulture, "{0} failed for key {1}.", nameof(TryWriteSecure), key);
			}
			return false;
		}

		/// <summary>
		/// On an open failure it returns a new DummyDataContainer instead of null, so callers can
		/// keep chaining. An empty name still throws from TryOpen's argument check.
		/// </summary>
		public static IDataContainer SafeOpen(this IDataContainer dataContainer, string container)
		{
			Check.NotNull(dataContainer, nameof(dataContainer));

			IDataContainer d;
			if (!TryOpen(dataContainer, container, out d))
			{
				var dummy = new DummyDataContainer();
				return dummy;
			}

			return d;
		}

		/// <summary>
		/// Read-only counterpart of TryOpen, with the same logging, the same null child on failure
		/// and the same argument checks ahead of the try.
		/// </summary>
		public static bool TryOpenReadOnly(this IDataContainerReader root, string container, [MaybeNullWhenAttribute(false)] out IDataContainerReader child)
		{
			Check.NotNull(root, "root");
			Check.NotEmpty(container, "container");

			try
			{
				child = root.OpenReadOnly(container);
				return true;
			}
			catch (Exception ex)
			{
				s_logger.Error(ex, CultureInfo.InvariantCulture, "{0} failed for container {1}.", nameof(TryOpenReadOnly), container);
			}
			child = null;
			return false;
		}

		private static Valuable<T> CreateValuable_Impl<T>(this IDataContainer container, string key, T defaultValue, IEqualityComparer<T> comparer)
		{
			// Convert.GetTypeCode looks at the runtime value: null gives Empty, and a value that
			// is not IConvertible gives Object. In both cases the static type T decides instead.
			// For example, T = object with default 5 gives Int32 and a GenericValuable, while T =
			// string with a null default falls back to typeof(string).
			var typeCode = Convert.GetTypeCode(defaultValue);
			Type type = null;
			if (typeCode == TypeCode.Empty ||
				typeCode == TypeCode.Object)
			{
				type = typeof(T);
				typeCode = TypeTraits.GetTypeCode(type);
			}

			switch (typeCode)
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					throw new InvalidOperationException("Values of type Empty or DBNull cannot be stored.");
				default:
					return new GenericValuable<T>(container, key, defaultValue, comparer);
				// type is always set here, because Object can only be reached through the fallback
				// above.
				case TypeCode.Object:
					if (TypeTraits.IsByteArray(type) ||
						TypeTraits.IsWellKnownSystemType(type))
					{
						// we can store byte[] directly as well
						return new GenericValuable<T>(container, key, defaultValue, comparer);
					}

					if (TypeTraits.HasStringRoundtripTypeConverter<T>())
					{
						return new GenericValuable<T>(container, key, defaultValue, comparer);
					}

					if (ObjectFormatter.IsDataContract<T>())
					{
						return new DataContractValuable<T>(
															container,
															key,
															defaultValue,
															comparer,
															s_logger,
															ObjectFormatter.GetObjectFormatterHint<T>());
					}

					// Object types matching no rule leave the switch and reach the
					// NotSupportedException.
					break;
			}

			throw new NotSupportedException("The value type is not supported.");
		}

		#region Implementation

		/// <summary>
		/// Shared by every method here and handed to the data contract and secure valuables, so
		/// their errors also go to this class's log.
		/// </summary>
		private static readonly ILogger s_logger = LogManager.GetCurrentClassLogger();

		#endregion
	}
}
