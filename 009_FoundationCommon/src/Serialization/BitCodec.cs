/*
 * Keeps a registry mapping types to codecs that turn values into byte arrays and back. It has
 * built-in codecs for primitives, strings, dates, times, Guid and several library types. Each
 * built-in is created lazily into its per-type Cache<T> slot, and the static constructor reflects
 * over those public properties to build Producers, so every built-in can also be found by type.
 * Lookups read Cache<T> without locking first; the slow path, under the Active lock, checks
 * Codecs, then calls a producer, stores the result in Codecs and publishes it to Cache<T>.
 * RegisterCodec adds a producer or a finished codec, and TryGetCodec(Type) falls back to an
 * instance built by BitCodecEmitter and kept in Proxies. The TypeCode helpers FromBytes, GetBytes
 * and DecodeEnum back the enum codec.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Reflection;
using JetBrains.Annotations;
using Convert = System.Convert;

namespace Foundation.Common.Serialization
{
    public static class BitCodec {
        /// <summary>
        /// Keyed by the value type each producer yields; the static constructor fills in the
        /// built-ins and RegisterCodec adds more, and entries are never removed.
        /// </summary>
        internal static readonly Dictionary<Type, Func<object>> Producers;
        /// <summary>
        /// Codecs already resolved from a producer or registered as instances, keyed by value type;
        /// entries are only added, and only while holding Active.
        /// </summary>
        internal static readonly Dictionary<Type, Object>       Codecs  = new Dictionary<Type, object>();
        /// <summary>
        /// Objects from BitCodecEmitter, one per Type, used by TryGetCodec(Type) when no codec
        /// implementing IBitCodec exists for that type.
        /// </summary>
        internal static readonly Dictionary<Type, object>       Proxies = new Dictionary<Type, object>();
        /// <summary>
        /// One lock guards all three dictionaries; C# locks are re-entrant, so a producer that
        /// calls back into BitCodec on the same thread does not deadlock.
        /// </summary>
        private          readonly static  object                 Active  = new object();

        /// <summary>
        /// Static field initializers run before this body, so Codecs, Proxies, Active and the
        /// _True/_False arrays already exist when Producers is built.
        /// </summary>
        static BitCodec() {
            // Each Func calls the property getter, so no built-in codec is created until its type
            // is first resolved. Example: StringCodec is a ReferenceTypeCodec<string>, stored into
            // an IBitCodec<string> slot, so its key is string. Two properties with the same value
            // type would make ToDictionary throw during static initialization.
            Producers = typeof(BitCodec).GetProperties(BindingFlags.Static | BindingFlags.Public)
                                        .Where(x => x.Name.EndsWith("Codec", StringComparison.Ordinal))
                                        .ToDictionary(k => First(k.PropertyType.GetInterfaces()).GetGenericArguments()[0], x => new Func<object>(() => x.GetValue(null)), EqualityComparer<Type>.Default);

            // Picks the closed IBitCodec<> interface; First throws if a property type ending in
            // "Codec" implements none, which would break static initialization. A codec that also
            // offers IBitCodec<object> is keyed by its own type, whatever order the runtime lists
            // the interfaces in (Mono lists them otherwise than .NET Framework).
            Type First(Type[] types) {
                // OrderBy on a bool sorts false first, so a non-object argument comes before
                // IBitCodec<object>.
                return types.Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IBitCodec<>)).OrderBy(x => x.GetGenericArguments()[0] == typeof(object)).First();
            }
        }

        #region Built-in Types

        public static ReferenceTypeCodec<string> StringCodec {
            get {
                // Lazy publication: CompareExchange with a null comparand stores the new codec
                // only while the slot is empty. When threads race, one instance wins and all of
                // them return it; the others are dropped. Every property below uses the same
                // pattern, and this one uses UTF-8.
                if ( Cache<string>.Codec is null ) Interlocked.CompareExchange(ref Cache<string>.Codec, new ReferenceTypeCodec<string>(Encoding.UTF8.GetBytes, Encoding.UTF8.GetString), null);
                return (ReferenceTypeCodec<string>)Cache<string>.Codec!;
            }
        }

        public static ValueTypeCodec<double> DoubleCodec {
            get {
                // BitConverter writes in the machine's byte order (BitConverter.IsLittleEndian), 8
                // bytes for a double; decoding reads from index 0, so an array that is too short
                // throws.
                if ( Cache<double>.Codec is null ) Interlocked.CompareExchange(ref Cache<double>.Codec, new ValueTypeCodec<double>(BitConverter.GetBytes, x => BitConverter.ToDouble(x, 0)), null);
                return (ValueTypeCodec<double>)Cache<double>.Codec!;
            }
        }

        public static ValueTypeCodec<float> SingleCodec {
            get {
                if ( Cache<float>.Codec is null ) Interlocked.CompareExchange(ref Cache<float>.Codec, new ValueTypeCodec<float>(BitConverter.GetBytes, x => BitConverter.ToSingle(x, 0)), null);
                return (ValueTypeCodec<float>)Cache<float>.Codec!;
            }
        }

        public static ValueTypeCodec<long> Int64Codec {
            get {
                if ( Cache<long>.Codec is null ) Interlocked.CompareExchange(ref Cache<long>.Codec, new ValueTypeCodec<long>(BitConverter.GetBytes, x => BitConverter.ToInt64(x, 0)), null);
                return (ValueTypeCodec<long>)Cache<long>.Codec!;
            }
        }

        public static ValueTypeCodec<ulong> UInt64Codec {
            get {
                if ( Cache<ulong>.Codec is null ) Interlocked.CompareExchange(ref Cache<ulong>.Codec, new ValueTypeCodec<ulong>(BitConverter.GetBytes, x => BitConverter.ToUInt64(x, 0)), null);
                return (ValueTypeCodec<ulong>)Cache<ulong>.Codec!;
            }
        }

        public static ValueTypeCodec<int> Int32Codec {
            get {
                if ( Cache<int>.Codec is null ) Interlocked.CompareExchange(ref Cache<int>.Codec, new ValueTypeCodec<int>(BitConverter.GetBytes, x => BitConverter.ToInt32(x, 0)), null);
                return (ValueTypeCodec<int>)Cache<int>.Codec!;
            }
        }

        public static ValueTypeCodec<uint> UInt32Codec {
            get {
                if ( Cache<uint>.Codec is null ) Interlocked.CompareExchange(ref Cache<uint>.Codec, new ValueTypeCodec<uint>(BitConverter.GetBytes, x => BitConverter.ToUInt32(x, 0)), null);
                return (ValueTypeCodec<uint>)Cache<uint>.Codec!;
            }
        }

        public static ValueTypeCodec<short> Int16Codec {
            get {
                if ( Cache<short>.Codec is null ) Interlocked.CompareExchange(ref Cache<short>.Codec, new ValueTypeCodec<short>(BitConverter.GetBytes, x => BitConverter.ToInt16(x, 0)), null);
                return (ValueTypeCodec<short>)Cache<short>.Codec!;
            }
        }

        public static ValueTypeCodec<ushort> UInt16Codec {
            get {
                if ( Cache<ushort>.Codec is null ) Interlocked.CompareExchange(ref Cache<ushort>.Codec, new ValueTypeCodec<ushort>(BitConverter.GetBytes, x => BitConverter.ToUInt16(x, 0)), null);
                return (ValueTypeCodec<ushort>)Cache<ushort>.Codec!;
            }
        }

        public static ValueTypeCodec<sbyte> SByteCodec {
            get {
                // The cast keeps the bit pattern: -1 is stored as byte 255 and reads back as -1.
                if ( Cache<sbyte>.Codec is null ) Interlocked.CompareExchange(ref Cache<sbyte>.Codec, new ValueTypeCodec<sbyte>(value => new[] { (byte)value }, bytes => (sbyte)bytes[0]), null);
                return (ValueTypeCodec<sbyte>)Cache<sbyte>.Codec!;
            }
        }

        public static ValueTypeCodec<byte> ByteCodec {
            get {
                if ( Cache<byte>.Codec is null ) Interlocked.CompareExchange(ref Cache<byte>.Codec, new ValueTypeCodec<byte>(x => new[] { x }, bytes => bytes[0]), null);
                return (ValueTypeCodec<byte>)Cache<byte>.Codec!;
            }
        }

        public static ValueTypeCodec<bool> BooleanCodec {
            get {
                // Encoding returns the shared _True or _False array, not a new one. Decoding
                // treats any nonzero first byte as true, so {2} gives true, and an empty array
                // throws.
                if ( Cache<bool>.Codec is null ) Interlocked.CompareExchange(ref Cache<bool>.Codec, new ValueTypeCodec<bool>(x => x ? _True : _False, x => x[0] != 0), null);
                return (ValueTypeCodec<bool>)Cache<bool>.Codec!;
            }
        }


        /// <summary>
        /// The one-byte results BooleanCodec returns; they are declared below the properties but
        /// initialized with the other static fields before any getter can run.
        /// </summary>
        private static readonly byte[] _True  = { 1 };
        private static readonly byte[] _False = { 00 };


        public static ValueTypeCodec<char> CharCodec {
            get {
                // Two bytes, the UTF-16 code unit, in machine byte order.
                if ( Cache<char>.Codec is null ) Interlocked.CompareExchange(ref Cache<char>.Codec, new ValueTypeCodec<char>(BitConverter.GetBytes, x => BitConverter.ToChar(x, 0)), null);
                return (ValueTypeCodec<char>)Cache<char>.Codec!;
            }
        }

        public static DateTimeBitCodec DateTimeCodec {
            get {
                // Eight bytes from DateTime.ToBinary, which carries the Kind along with the ticks.
                if ( Cache<DateTime>.Codec is null ) Interlocked.CompareExchange(ref Cache<DateTime>.Codec, new DateTimeBitCodec(), null);
                return (DateTimeBitCodec)Cache<DateTime>.Codec!;
            }
        }

        public static TimeSpanBitCodec TimeSpanCodec {
            get {
                // Eight bytes holding the tick count.
                if ( Cache<TimeSpan>.Codec is null ) Interlocked.CompareExchange(ref Cache<TimeSpan>.Codec, new TimeSpanBitCodec(), null);
                return (TimeSpanBitCodec)Cache<TimeSpan>.Codec!;
            }
        }

        public static ValueTypeCodec<DateTimeOffset> DateTimeOffsetCodec {
            get {
                // Output is 8 or 16 bytes, depending on whether the offset is zero; see
                // ToBytes(DateTimeOffset).
                if ( Cache<DateTimeOffset>.Codec is null ) Interlocked.CompareExchange(ref Cache<DateTimeOffset>.Codec, new ValueTypeCodec<DateTimeOffset>(ToBytes, ToDateTimeOffset), null);
                return (ValueTypeCodec<DateTimeOffset>)Cache<DateTimeOffset>.Codec!;
            }
        }

        public static ReferenceTypeCodec<TimeOffset> TimeOffsetCodec {
            get {
                // Uses the same 8-or-16-byte layout as DateTimeOffsetCodec.
                if ( Cache<TimeOffset>.Codec is null ) Interlocked.CompareExchange(ref Cache<TimeOffset>.Codec, new ReferenceTypeCodec<TimeOffset>(ToBytes, ToTimeOffset), null);
                return (ReferenceTypeCodec<TimeOffset>)Cache<TimeOffset>.Codec!;
            }
        }

        public static ValueTypeCodec<Guid> GuidCodec {
            get {
                // ToByteArray yields 16 bytes, and the Guid(byte[]) constructor throws
                // ArgumentException for any other length.
                if ( Cache<Guid>.Codec is null ) Interlocked.CompareExchange(ref Cache<Guid>.Codec, new ValueTypeCodec<Guid>(x => x.ToByteArray(), x => new(x)), null);
                return (ValueTypeCodec<Guid>)Cache<Guid>.Codec!;
            }
        }

        public static ReferenceTypeCodec<Bool> BoolCodec {
            get {
                // Goes through Bool's explicit bool conversion both ways; BitConverter stores a
                // bool as one byte.
                if ( Cache<Bool>.Codec is null ) Interlocked.CompareExchange(ref Cache<Bool>.Codec, new ReferenceTypeCodec<Bool>(x => BitConverter.GetBytes((bool)x), x => (Bool)BitConverter.ToBoolean(x, 0)), null);
                return (ReferenceTypeCodec<Bool>)Cache<Bool>.Codec!;
            }
        }

        public static ReferenceTypeCodec<Integer> IntegerCodec {
            get {
                // Converts through int, so the payload is 4 bytes, as with Int32Codec.
                if ( Cache<Integer>.Codec is null ) Interlocked.CompareExchange(ref Cache<Integer>.Codec, new ReferenceTypeCodec<Integer>(x => BitConverter.GetBytes((int)x), x => (Integer)BitConverter.ToInt32(x, 0)), null);
                return (ReferenceTypeCodec<Integer>)Cache<Integer>.Codec!;
            }
        }

        public static ReferenceTypeCodec<LongInteger> LongIntegerCodec {
            get {
                // Converts through long, giving 8 bytes.
                if ( Cache<LongInteger>.Codec is null ) Interlocked.CompareExchange(ref Cache<LongInteger>.Codec, new ReferenceTypeCodec<LongInteger>(x => BitConverter.GetBytes((long)x), x => (LongInteger)BitConverter.ToInt64(x, 0)), null);
                return (ReferenceTypeCodec<LongInteger>)Cache<LongInteger>.Codec!;
            }
        }

        public static ReferenceTypeCodec<DoublePrecision> DoublePrecisionCodec {
            get {
                // Converts through double, giving 8 bytes.
                if ( Cache<DoublePrecision>.Codec is null ) Interlocked.CompareExchange(ref Cache<DoublePrecision>.Codec, new ReferenceTypeCodec<DoublePrecision>(x => BitConverter.GetBytes((double)x), x => (DoublePrecision)BitConverter.ToDouble(x, 0)), null);
                return (ReferenceTypeCodec<DoublePrecision>)Cache<DoublePrecision>.Codec!;
            }
        }

        public static ReferenceTypeCodec<TimePoint> TimePointCodec {
            get {
                // Converts to DateTime and reuses the ToBinary layout of DateTimeCodec.
                if ( Cache<TimePoint>.Codec is null ) Interlocked.CompareExchange(ref Cache<TimePoint>.Codec, new ReferenceTypeCodec<TimePoint>(x => ToBytes((DateTime)x), x => (TimePoint)ToDateTime(x)), null);
                return (ReferenceTypeCodec<TimePoint>)Cache<TimePoint>.Codec!;
            }
        }

        public static ReferenceTypeCodec<TimeDuration> TimeDurationCodec {
            get {
                // Converts to TimeSpan and reuses the tick layout of TimeSpanCodec.
                if ( Cache<TimeDuration>.Codec is null ) Interlocked.CompareExchange(ref Cache<TimeDuration>.Codec, new ReferenceTypeCodec<TimeDuration>(x => ToBytes((TimeSpan)x), x => (TimeDuration)ToTimeSpan(x)), null);
                return (ReferenceTypeCodec<TimeDuration>)Cache<TimeDuration>.Codec!;
            }
        }

        #endregion

        /// <summary>
        /// Returns false when the producer was stored and true when T already had one; this
        /// overload never throws for a duplicate.
        /// </summary>
        public static bool RegisterCodec<T>(Func<IBitCodec<T>> producer) {
            return RegisterCodec(producer, false);
        }

        public static bool RegisterCodec<T>(Func<IBitCodec<T>> producer, bool throwIfAlreadyRegistered) {
            producer.NotNull(nameof(producer));
            // The check runs before the lock and throws whatever throwIfAlreadyRegistered says.
            if (typeof(T).IsPrimitive) throw new InvalidOperationException("Cannot provide IBitCodec for primitive types.");
            try {
                lock ( Active ){
                    // Lookups check Codecs before Producers, so once a codec for T sits in Codecs
                    // a new producer would never be called; it is refused.
                    if ( Codecs.ContainsKey(typeof(T)) ) return AlreadyRegistered<T>(throwIfAlreadyRegistered);
                    // Add throws ArgumentException when T already has a producer, including every
                    // built-in type; the catch below reports that as already registered.
                    Producers.Add(typeof(T), producer); // If not exists, add it.
                    return false;
                }
            }
            catch ( ArgumentException ) { // could be ArgumentException
                return AlreadyRegistered<T>(throwIfAlreadyRegistered);
            }
        }

        public static bool RegisterCodec<T>(IBitCodec<T> codec) {
            return RegisterCodec(codec, false);
        }

        /// <summary>
        /// A ready instance goes into both Cache&lt;T&gt; and Codecs, so the lock-free and the
        /// locked lookups both return it from then on.
        /// </summary>
        public static bool RegisterCodec<T>(IBitCodec<T> codec, bool throwIfAlreadyRegistered) {
            codec.NotNull(nameof(codec));
            if (typeof(T).IsPrimitive) throw new InvalidOperationException("Cannot provide IBitCodec for primitive types.");

            try {
                lock ( Active ) {
                    // A producer for T (every built-in type has one) keeps T's codec, so the cache
                    // slot is left untouched.
                    if ( Producers.ContainsKey(typeof(T)) ) return AlreadyRegistered<T>(throwIfAlreadyRegistered);
                    // Publishing to the per-type cache makes GetCodec<T> see the codec at once; if
                    // the slot was already filled, nothing else is touched.
                    if(Interlocked.CompareExchange(ref Cache<T>.Codec, codec, null) is not null ) return AlreadyRegistered<T>(throwIfAlreadyRegistered);
                    // This runs after the cache slot is set; an ArgumentException from a duplicate
                    // key is caught below and also reported as already registered.
                    Codecs.Add(typeof(T), codec);
                    return false;
                }
            }
            catch ( ArgumentException ) { // could be ArgumentException
                return AlreadyRegistered<T>(throwIfAlreadyRegistered);
            }
        }

        /// <summary>
        /// Shared tail of the RegisterCodec overloads: true means already registered when throwing
        /// is off.
        /// </summary>
        private static bool AlreadyRegistered<T>(bool throwException) {
            if (!throwException) return true;
            throw new InvalidOperationException($"A codec for type {TypeTraits.GetPrettyTypeName<T>()} is already registered.");
        }

        /// <summary>
        /// Resolves by runtime Type for callers with no type argument: registered codec, then
        /// producer, then emitted proxy, all under one lock. The result must implement the
        /// non-generic IBitCodec. A stored codec that does not is passed over in favour of the
        /// proxy.
        /// </summary>
        public static bool TryGetCodec(Type type, [NotNullWhen(true)] out IBitCodec? codec) {
            type.NotNull(nameof(type));
            codec = null;
            object? activeCodec;
            lock ( Active ) {
                if ( !Codecs.TryGetValue(type, out activeCodec) && Producers.TryGetValue(type, out var producer) ) {
                    // The result goes into Codecs before the lock is released, so the producer
                    // runs once per type across all lookups. Cache<T> is not filled here;
                    // GetCodec<T> later copies the codec from Codecs.
                    activeCodec = producer();

                    if ( activeCodec is null )
                        throw new InvalidOperationException("The registered producer did not return a value.");

                    Codecs.Add(type, activeCodec);
                }

                codec = activeCodec is IBitCodec c ? c : null;

                // Short-circuit: when codec was found, Proxies is not read and activeCodec still
                // holds the codec; otherwise an existing proxy is reused, or a new one is built
                // and stored.
                if ( codec is null && !Proxies.TryGetValue(type, out activeCodec) ) {
                    activeCodec = new BitCodecEmitter(type).GetInstance();
                    Proxies.Add(type, activeCodec);
                }
            }

            // activeCodec now holds either the found codec or the proxy object.
            codec = (IBitCodec)activeCodec;
            return codec is not null;
        }

        /// <summary>
        /// Covers only the TypeCodes with a built-in codec; Empty, Object, DBNull and Decimal give
        /// null and false. No registry is touched, only the per-type caches through the properties.
        /// </summary>
        public static bool TryGetCodec(TypeCode typeCode, [NotNullWhen(true)] out IBitCodec? codec) {
            codec = typeCode switch {
                                  TypeCode.Boolean  => BooleanCodec,
                                  TypeCode.Char     => CharCodec,
                                  TypeCode.SByte    => SByteCodec,
                                  TypeCode.Byte     => ByteCodec,
                                  TypeCode.Int16    => Int16Codec,
                                  TypeCode.UInt16   => UInt16Codec,
                                  TypeCode.Int32    => Int32Codec,
                                  TypeCode.UInt32   => UInt32Codec,
                                  TypeCode.Int64    => Int64Codec,
                                  TypeCode.UInt64   => UInt64Codec,
                                  TypeCode.Single   => SingleCodec,
                                  TypeCode.Double   => DoubleCodec,
                                  TypeCode.DateTime => DateTimeCodec,
                                  TypeCode.String   => StringCodec,
                                  _                 => null
            };

            return codec is not null;
        }

        public static bool TryGetCodec<T>([NotNullWhen(true)]out IBitCodec<T>? codec) {
            // CompareExchange with null as both value and comparand never changes the slot; it
            // acts as a fenced read.
            codec = Interlocked.CompareExchange(ref Cache<T>.Codec, null, null);
            if ( codec is not null ) return true;

            lock ( Active ) {
                // A codec found here is returned without copying it into Cache<T>; GetCodec<T>
                // does that. The cast throws InvalidCastException if the stored object does not
                // implement IBitCodec<T>.
                if ( Codecs.TryGetValue(typeof(T), out var value) ) {
                    codec = (IBitCodec<T>)value;
                    return true;
                }

                // For a built-in such as string, the producer runs the StringCodec getter, which
                // has already filled Cache<string>. The CompareExchange below then finds that same
                // instance in the slot and leaves it.
                if ( Producers.TryGetValue(typeof(T), out var producer) ) {
                    codec = (IBitCodec<T>)producer();
                    if ( codec is null )
                        throw new InvalidOperationException("The registered producer did not return a value.");

                    Codecs.Add(typeof(T), codec);
                    Interlocked.CompareExchange(ref Cache<T>.Codec, codec, null);

                    return true;
                }

                // Unlike GetCodec<T>, a missing codec gives false instead of an exception, and no
                // proxy is built.
                codec = null;
                return false;
            }
        }

        /// <summary>
        /// Fast path reads the per-type cache without locking; the slow path resolves under the
        /// lock, caches the result and throws when nothing is registered for T.
        /// </summary>
        /// <summary>
        /// The codec of T, as GetCodec; the emitted proxies call it by this name.
        /// </summary>
        public static IBitCodec<T> Get<T>() => GetCodec<T>();

        /// <summary>
        /// Looks only at registered codecs and producers; there is no BitCodecEmitter fallback as
        /// in TryGetCodec(Type).
        /// </summary>
        public static IBitCodec<T> GetCodec<T>() {
            var first =  Interlocked.CompareExchange(ref Cache<T>.Codec, null, null);
            if (first is not null) return first;
            lock ( Active ) {
                if ( Codecs.TryGetValue(typeof(T), out var value) ) {
                    var c = (IBitCodec<T>)value;
                    // Publishes only into an empty slot; the instance returned is the one from
                    // Codecs either way.
                    first = Interlocked.CompareExchange(ref Cache<T>.Codec, c, null);
                    return c;
                }

                if ( Producers.TryGetValue(typeof(T), out var producer) ) {
                    value = producer();

                    if ( value is null )
                        throw new InvalidOperationException("The registered producer did not return a value.");

                    Codecs.Add(typeof(T), value);
                    var c = (IBitCodec<T>)value;
                    first = Interlocked.CompareExchange(ref Cache<T>.Codec, c, null);
                    return c;
                }

                throw new InvalidOperationException($"No codec for type {Reflection.TypeTraits.GetPrettyTypeName<T>()} was found registered.");
            }
        }

      

        #region Helper Mostly used by IBitCodecType implementations.

        /// <summary>
        /// Decodes bytes into a boxed value of the TypeCode's type; each codec's Encode(byte[]) is
        /// the decoding direction. Example: {1,0,0,0} with TypeCode.Int32 gives a boxed 1 on a
        /// little-endian machine.
        /// </summary>
        public static object? FromBytes(byte[] bytes, TypeCode typeCode) {
            return typeCode switch {
                       TypeCode.Boolean  => BooleanCodec.Encode(bytes),
                       TypeCode.Char     => CharCodec.Encode(bytes),
                       TypeCode.SByte    => SByteCodec.Encode(bytes),
                       TypeCode.Byte     => ByteCodec.Encode(bytes),
                       TypeCode.Int16    => Int16Codec.Encode(bytes),
                       TypeCode.UInt16   => UInt16Codec.Encode(bytes),
                       TypeCode.Int32    => Int32Codec.Encode(bytes),
                       TypeCode.UInt32   => UInt32Codec.Encode(bytes),
                       TypeCode.Int64    => Int64Codec.Encode(bytes),
                       TypeCode.UInt64   => UInt64Codec.Encode(bytes),
                       TypeCode.Single   => SingleCodec.Encode(bytes),
                       TypeCode.Double   => DoubleCodec.Encode(bytes),
                       TypeCode.String   => StringCodec.Encode(bytes),
                       TypeCode.DateTime => DateTimeCodec.Encode(bytes),
                       _                 => throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "This type of type-code cannot be encoded/decoded.")
            };
        }

        /// <summary>
        /// The type pattern matches only a boxed T exactly, so a boxed int passed to
        /// SafeUnbox&lt;long&gt; throws instead of widening; null throws too.
        /// </summary>
        public static void SafeUnbox<T>(object? value, out T unboxed) where T : struct {
            unboxed = value switch {
                          null => throw new InvalidOperationException(
                                                                      $"Cannot cast/unbox null reference to type of {Reflection.TypeTraits.GetPrettyTypeName<T>()}."),
                          T primitive => primitive,
                          _ => throw new
                                   InvalidOperationException($"Cannot convert the value to a value of type {Reflection.TypeTraits.GetPrettyTypeName<T>()}. The value is of type {value.GetType()}.")
                      };
        }

        /// <summary>
        /// Unlike SafeUnbox, null passes through as a null result; only a non-null value of another
        /// type throws.
        /// </summary>
        public static void SafeCast<[MeansImplicitUse] T>(object? value, out T casted) where T : class {
            if ( value is null ) {
                // ReSharper disable once AssignNullToNotNullAttribute
                casted = default!;
                return;
            }

            casted = value as T ?? throw new InvalidOperationException(
                                                                       $"Cannot convert the value to a value of type \"{typeof(T)}\". The value is of type \"{value.GetType()}\".");
        }

        /// <summary>
        /// The reverse of FromBytes. Its direct unboxing casts need the exact boxed type, so a
        /// boxed int with TypeCode.Int64 throws InvalidCastException. DateTime is not among the
        /// codes handled here, so it reaches the throwing arm.
        /// </summary>
        internal static byte[] GetBytes(object? value, TypeCode typeCode) {
            return typeCode switch {
                       TypeCode.Boolean  => BooleanCodec.Encode((bool)  value!),
                       TypeCode.Char     => CharCodec.Encode((char)     value!),
                       TypeCode.SByte    => SByteCodec.Encode((sbyte)   value!),
                       TypeCode.Byte     => ByteCodec.Encode((byte)     value!),
                       TypeCode.Int16    => Int16Codec.Encode((short)   value!),
                       TypeCode.UInt16   => UInt16Codec.Encode((ushort) value!),
                       TypeCode.Int32    => Int32Codec.Encode((int)     value!),
                       TypeCode.UInt32   => UInt32Codec.Encode((uint)   value!),
                       TypeCode.Int64    => Int64Codec.Encode((long)    value!),
                       TypeCode.UInt64   => UInt64Codec.Encode((ulong)  value!),
                       TypeCode.Single   => SingleCodec.Encode((float)  value!),
                       TypeCode.Double   => DoubleCodec.Encode((double) value!),
                       TypeCode.String   => StringCodec.Encode((string) value!),
                       _                 => throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "This type of type-code cannot be encoded/decoded.")
            };
        }

        #endregion

        /// <summary>
        /// value must be boxed as the exact underlying type named by valueTypeCode. Enum.ToObject
        /// then builds the enum, and a number with no named member is kept as it is.
        /// </summary>
        internal static T DecodeEnum<T>(object? value, TypeCode valueTypeCode) where T : struct, Enum {
            var enumTypeCode = typeof(T);

            return valueTypeCode switch {
                       TypeCode.Byte   => (T)Enum.ToObject(enumTypeCode, (byte)value!),
                       TypeCode.UInt16 => (T)Enum.ToObject(enumTypeCode, (ushort)value!),
                       TypeCode.UInt32 => (T)Enum.ToObject(enumTypeCode, (uint)value!),
                       TypeCode.UInt64 => (T)Enum.ToObject(enumTypeCode, (ulong)value!),
                       TypeCode.SByte  => (T)Enum.ToObject(enumTypeCode, (sbyte) value!),
                       TypeCode.Int16  => (T)Enum.ToObject(enumTypeCode, (short) value!),
                       TypeCode.Int32  => (T)Enum.ToObject(enumTypeCode, (int)   value!),
                       TypeCode.Int64  => (T)Enum.ToObject(enumTypeCode, (long)  value!),
                       _               => throw new ArgumentOutOfRangeException(nameof(valueTypeCode), valueTypeCode, "Not expected typecode")
            };
        }

        private static byte[] ToBytes(DateTime value) {
            // ToBinary packs the Kind and the ticks into one long, so FromBinary restores the Kind
            // as well.
            return BitConverter.GetBytes(value.ToBinary());
        }

        private static DateTime ToDateTime(byte[] bytes) {
            return DateTime.FromBinary(BitConverter.ToInt64(bytes, 0));
        }

        private static byte[] ToBytes(TimeSpan value) {
            return BitConverter.GetBytes(value.Ticks);
        }

        private static TimeSpan ToTimeSpan(byte[] bytes) {
            return TimeSpan.FromTicks(BitConverter.ToInt64(bytes, 0));
        }
        
        /// <summary>
        /// Layout: 8 bytes of the clock time's ToBinary, followed by 8 bytes of offset ticks only
        /// when the offset is nonzero. Example: +02:00 adds 72,000,000,000 ticks for 16 bytes in
        /// all; a zero offset gives just 8.
        /// </summary>
        private static byte[] ToBytes(DateTimeOffset dto) {
            // dto.DateTime is the clock time without the offset, with Kind Unspecified.
            var dateTimeBytes = BitConverter.GetBytes(dto.DateTime.ToBinary());

            if ( dto.Offset == TimeSpan.Zero ) 
                return dateTimeBytes;
            
            var offsetBytes             = BitConverter.GetBytes(dto.Offset.Ticks);
            var combinedDateTimeOffsets = new byte[dateTimeBytes.Length + offsetBytes.Length];
                
            Buffer.BlockCopy(dateTimeBytes,           0, combinedDateTimeOffsets, 0, dateTimeBytes.Length);
            Buffer.BlockCopy(offsetBytes, 0, combinedDateTimeOffsets, dateTimeBytes.Length, offsetBytes.Length);

            return combinedDateTimeOffsets;

        }
        
        private static DateTimeOffset ToDateTimeOffset(byte[] bytes) {
            Check.NotNull(bytes, nameof(bytes));
            
            // Any array longer than 8 bytes is read as carrying an offset at index 8, so it must
            // then hold at least 16 bytes.
            return new DateTimeOffset(ToDateTime(bytes), bytes.Length > 8
                                                              ? TimeSpan.FromTicks(BitConverter.ToInt64(bytes, 8))
                                                              : TimeSpan.Zero);
        }
        
        /// <summary>
        /// Same layout as the DateTimeOffset overload, so either decoder reads the other's output.
        /// </summary>
        private static byte[] ToBytes(TimeOffset dto) {
            var dateTimeBytes = BitConverter.GetBytes(dto.DateTime.ToBinary());

            if ( dto.Offset == TimeSpan.Zero ) 
                return dateTimeBytes;
            
            var offsetBytes             = BitConverter.GetBytes(dto.Offset.Ticks);
            var combinedDateTimeOffsets = new byte[dateTimeBytes.Length + offsetBytes.Length];
                
            Buffer.BlockCopy(dateTimeBytes,           0, combinedDateTimeOffsets, 0, dateTimeBytes.Length);
            Buffer.BlockCopy(offsetBytes, 0, combinedDateTimeOffsets, dateTimeBytes.Length, offsetBytes.Length);

            return combinedDateTimeOffsets;

        }
        
        private static TimeOffset ToTimeOffset(byte[] bytes) {
            Check.NotNull(bytes, nameof(bytes));
            
            // Decodes through a DateTimeOffset, then applies TimeOffset's explicit conversion.
            return (TimeOffset)new DateTimeOffset(ToDateTime(bytes), bytes.Length > 8
                                                              ? TimeSpan.FromTicks(BitConverter.ToInt64(bytes, 8))
                                                              : TimeSpan.Zero);
        }


        /// <summary>
        /// Returns a new instance on each call; nothing is registered or cached here.
        /// </summary>
        public static IBitCodec<T> CreateEnumCodec<T>() where T : struct, Enum {
            return new EnumBitCodec<T>();
        }

        /// <summary>
        /// Retrieve the value type handled by the codec that a property exposes.
        /// </summary>
        internal static Type GetCodecValueType(PropertyInfo property) {
            // Takes whichever closed IBitCodec<> the runtime lists first, with no preference
            // against object as in the static constructor; First throws if there is none.
            return property.PropertyType.GetInterfaces().First(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IBitCodec<>)).GetGenericArguments()[0];
        }



        /// <summary>
        /// Stores an enum as its underlying integer, using the TypeCode helpers in both directions.
        /// </summary>
        private sealed class EnumBitCodec<T>
            : IBitCodec<T>
            where T : struct, Enum {
            public T Encode(byte[] bytes) {
                bytes = Foundation.Annotations.Check.NotNull(bytes, nameof(bytes));
                T   t = default;
                // GetTypeCode on an enum reports its underlying type. Example: for an enum based
                // on byte, the value 3 is written as the single byte {3}.
                var typeCode = t.GetTypeCode();
                return BitCodec.DecodeEnum<T>(BitCodec.FromBytes(bytes, typeCode), typeCode);
            }

            public byte[] Encode(T value) {
                T   t = default;
                var typeCode = t.GetTypeCode();
                // Convert.ChangeType turns the enum into a boxed value of its underlying type,
                // which GetBytes needs exactly.
                return BitCodec.GetBytes(Convert.ChangeType(value, typeCode, CultureInfo.InvariantCulture), typeCode);
            }
        }


        /// <summary>
        /// Used by the codecs for datetimes since they store ToBinary values and can thus not just be passed straight off.
        /// </summary>
        public sealed class DateTimeBitCodec 
            : IBitCodec<DateTime>, IBitCodec<object?>, IBitCodec {
            
            public DateTime Encode(byte[] bytes) {
                return BitCodec.ToDateTime(Check.NotNull(bytes, nameof(bytes)));
            }

            public byte[] Encode(DateTime value) {
                return BitCodec.ToBytes(value);
            }

            /// <summary>
            /// The explicit object-typed members forward to the typed methods, boxing the result
            /// here.
            /// </summary>
            object? IInputBitCodec.Encode(byte[] bytes) {
                return Encode(bytes);
            }

            object? IInputBitCodec<object?>.Encode(byte[] bytes) {
                return Encode(bytes);
            }

            byte[] IOutputBitCodec.Encode(object? value) {
                // SafeUnbox throws on null or on anything other than a boxed DateTime.
                BitCodec.SafeUnbox<DateTime>(value, out var date);

                return Encode(date);
            }

            byte[] IOutputBitCodec<object?>.Encode(object? value) {
                BitCodec.SafeUnbox<DateTime>(value, out var date);

                return Encode(date);
            }
        }
        
        /// <summary>
        /// Used by the codecs for timespans since they store Ticks values and can thus not just be passed straight off.
        /// </summary>
        public sealed class TimeSpanBitCodec 
            : IBitCodec<TimeSpan>, IBitCodec<object?>, IBitCodec {
            
            /// <summary>
            /// Eight bytes of ticks in machine byte order; a shorter array throws.
            /// </summary>
            public TimeSpan Encode(byte[] bytes) {
                return BitCodec.ToTimeSpan(Check.NotNull(bytes, nameof(bytes)));
            }

            public byte[] Encode(TimeSpan value) {
                return BitCodec.ToBytes(value);
            }
            
            /// <summary>
            /// As in DateTimeBitCodec, the explicit object-typed members forward to the typed
            /// methods.
            /// </summary>
            object? IInputBitCodec.Encode(byte[] bytes) {
                return Encode(Check.NotNull(bytes, nameof(bytes)));
            }

            object? IInputBitCodec<object?>.Encode(byte[] bytes) {
                return Encode(bytes);
            }

            byte[] IOutputBitCodec.Encode(object? value) {
                // SafeUnbox accepts only a boxed TimeSpan.
                BitCodec.SafeUnbox<TimeSpan>(value.NotNull(), out var span);

                return Encode(span);
            }

            byte[] IOutputBitCodec<object?>.Encode(object? value) {
                BitCodec.SafeUnbox<TimeSpan>(value.NotNull(), out var span);

                return Encode(span);
            }
        }

        /// <summary>
        /// Each closed T gets its own static slot, which gives the lock-free fast path. In this
        /// class it is written only by CompareExchange against null, so once filled it is never
        /// replaced.
        /// </summary>
        [UsedImplicitly]
        internal static class Cache<T> {
            /// <summary>
            /// volatile makes a slot filled on one thread visible to readers on other threads.
            /// </summary>
            public static volatile IBitCodec<T>? Codec;
        }
    }
}
