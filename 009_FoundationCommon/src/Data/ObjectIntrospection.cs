using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Reflection;
using Newtonsoft.Json.Linq;

namespace Foundation.Common.Data
{
    /// <summary>
    /// A helper collection to re-serialize and inspect a given value.
    /// </summary>
    internal static class ObjectIntrospection
    {
        /// <summary>
        /// Inspects serializable data and sends the event details into the specified introspection.
        /// </summary>
        /// <param name="value">A value to analyze.</param>
        /// <param name="inspector">An introspection interface.</param>
        public static void Inspect(object value, IObjectInspector inspector)
        {
            Check.NotNull(value, nameof(value));

            // Only values whose type code is Object can be a serializable, a dynamic bag or a
            // property bag; primitives, strings and DBNull fall through to the exception below.
            if (Convert.GetTypeCode(value) == TypeCode.Object)
            {
                var type = value.GetType();

                // The order of checks decides which walk a type gets when it qualifies for more
                // than one, so a serializable property bag is walked through GetObjectData, not
                // its pairs.
                if (DataContract.IsValidInternal(value, type))
                {
                    InspectSerializable((ISerializable)value, type, inspector);
                    return;
                }

                if (type.IsDynamicBag())
                {
                    InspectDynamicBag((DynamicBag)value, inspector);
                    return;
                }

                if (type.IsPropertyBag())
                {
                    InspectPropertyBag((IEnumerable<KeyValuePair<string, object>>)value, inspector);
                    return;
                }
            }

            // Reached for primitives as well as unrecognized object types, because the top level
            // must produce named properties, not a bare value.
            throw new ArgumentOutOfRangeException(nameof(value), value, null);
        }

        /// <summary>
        /// Inspects a collection of data and sends the event details into the specified introspection
        /// delegates.
        /// </summary>
        /// <param name="propertyBag">A property bag.</param>
        /// <param name="inspector">An introspection interface.</param>
        public static void InspectPropertyBag(IEnumerable<KeyValuePair<string, object>> propertyBag, IObjectInspector inspector)
        {
            // The caller must have opened the enclosing object; this method writes only key/value
            // pairs, so a top-level bag yields a property list with no braces of its own.
            foreach (var (key, value) in propertyBag)
            {
                inspector.PropertyKey(key);

                try
                {
                    InspectValue(value, default, inspector);
                }
                catch (Exception e)
                {
                    // The failing key and value are attached to the exception so the offending
                    // entry can be found; the original stack trace is kept by the bare rethrow.
                    e.Data["key"] = key;
                    e.Data["value"] = value;
                    throw;
                }
            }
        }

        /// <summary>
        /// Re-serializes the specified serializable object using the provided introspection.
        /// </summary>
        /// <param name="serializable">A serializable object.</param>
        /// <param name="type">The underlying type of the serializable instance.</param>
        /// <param name="inspector">An object inspector type instance.</param>
        public static void InspectSerializable(ISerializable serializable, Type type, IObjectInspector inspector)
        {
            // The shared formatter converter is reused for every call; the context claims all
            // streaming states so GetObjectData behaves as for any destination.
            var serializationInfo = new System.Runtime.Serialization.SerializationInfo(type, Statics.FormatterConverter);
            serializable.GetObjectData(serializationInfo, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All));

            var enumerator = serializationInfo.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;

                inspector.PropertyKey(current.Name);
                // The declared ObjectType from the serialization info is passed on unless it is an
                // interface or object, in which case the value is resolved from its runtime type.
                InspectValue(current.Value, current.ObjectType.IsInterface || current.ObjectType == TypeCache.Object ? null : current.ObjectType, inspector);
            }
        }

        /// <summary>
        /// Inspects a given value.
        /// </summary>
        /// <param name="value">A value to inspect.</param>
        /// <param name="valueType">A type of the value to inspect or <c>null</c> value will be resolved from the <paramref name="value"/> parameter.</param>
        /// <param name="inspector">An object inspector.</param>
        public static void InspectValue(object value, Type valueType, IObjectInspector inspector)
        {
            if (value is null)
            {
                inspector.Value(value);
                return;
            }

            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Object:
                    var type = valueType ?? value.GetType();

                    // Generic collection types recognized by the data contract are assumed to hold
                    // only serializable elements; the foreach cast throws InvalidCastException for
                    // any element that is not one.
                    if (type.IsGenericType && DataContract.IsCollectionTypeDefinition(type.GetGenericTypeDefinition()))
                    {
                        inspector.StartArray();

                        foreach (ISerializable serializable in (System.Collections.IEnumerable)value)
                        {
                            if (serializable is null)
                            {
                                inspector.Value(null);
                            }
                            else
                            {
                                inspector.StartObject();
                                InspectSerializable(serializable, serializable.GetType(), inspector);
                                inspector.EndObject();
                            }
                        }

                        inspector.EndArray();
                        break;
                    }

                    // Well-known system types are reported as single values before the array,
                    // token and bag checks, so they are never taken apart into properties.
                    if (type.IsWellKnownSystemType())
                    {
                        inspector.Value(value);
                        break;
                    }

                    if (type.IsArray)
                    {
                        InspectArray((Array)value, type.GetElementType(), inspector);
                        break;
                    }

                    if (type.IsJToken())
                    {
                        InspectJToken((JToken)value, inspector);
                        break;
                    }

                    // An exact type match is used here, so a type derived from DynamicBag does not
                    // take this branch and falls to the checks below.
                    if (type == TypeCache.DynamicBag)
                    {
                        inspector.StartObject();
                        InspectDynamicBag((DynamicBag)value, inspector);
                        inspector.EndObject();
                        break;
                    }

                    if (DataContract.IsValidImplementationType(type))
                    {
                        inspector.StartObject();
                        InspectSerializable((ISerializable)value, type, inspector);
                        inspector.EndObject();
                        break;
                    }

                    if (type.IsPropertyBag())
                    {
                        inspector.StartObject();
                        // The property bag is cast to IDictionary here, unlike the top-level
                        // Inspect, so a bag that is only an enumerable of pairs throws
                        // InvalidCastException.
                        InspectPropertyBag((IDictionary<string, object>)value, inspector);
                        inspector.EndObject();
                        break;
                    }

                    if (type.IsCollectionOfObject())
                    {
                        InspectCollection((ICollection<object>)value, inspector);
                        break;
                    }

                    // Any object that matches none of the recognized shapes stops the whole
                    // inspection rather than being skipped.
                    throw Error.ValueTypeNotSupported(type);
                // Empty and DBNull both become a JSON-style null, matching the null reference case
                // above.
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    inspector.Value(null);
                    break;
                default:
                    inspector.Value(value);
                    break;
            }
        }

        /// <summary>
        /// Inspects value collection.
        /// </summary>
        /// <param name="collection">A collection of values.</param>
        /// <param name="inspector">An object inspector.</param>
        public static void InspectCollection(ICollection<object> collection, IObjectInspector inspector)
        {
            inspector.StartArray();

            foreach (var item in collection)
                InspectValue(item, default, inspector);

            inspector.EndArray();
        }

        /// <summary>
        /// Inspects array.
        /// </summary>
        /// <param name="value">An array of values.</param>
        /// <param name="elementType">An element type.</param>
        /// <param name="inspector">An object inspector.</param>
        public static void InspectArray(Array value, Type elementType, IObjectInspector inspector)
        {
            switch (elementType.GetTypeCode())
            {
                case TypeCode.Object:
                    // An element type that is itself an array means a jagged array; it is rejected
                    // before StartArray so the inspector never sees an unclosed array.
                    if (elementType.IsArray)
                        throw new NotSupportedException("Multidimensional arrays are not supported.");

                    break;
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    throw Error.ArrayTypeNotSupported(elementType);
            }

            inspector.StartArray();

            // Index counts elements already reported, so on failure it points at the element that
            // threw; for a multidimensional array it is the flattened position.
            var index = 0;
            try
            {
                foreach (var item in value)
                {
                    // Interface and object element types carry no usable static type, so null is
                    // passed and each element is resolved from its runtime type instead.
                    InspectValue(item, elementType.IsInterface || elementType == TypeCache.Object ? null : elementType, inspector);
                    index++;
                }
            }
            catch (Exception e)
            {
                e.Data["index"] = index;
                throw;
            }

            // On failure EndArray is never called, leaving the inspector's output unbalanced;
            // callers must discard it.
            inspector.EndArray();
        }

        /// <summary>
        /// A helper method to support inspection of <see cref="DynamicBag"/> instances.
        /// </summary>
        /// <param name="dynamicBag">A dynamic bag of properties.</param>
        /// <param name="inspector">An implementation of the <see cref="IObjectInspector"/> interface to perform the actual inspection.</param>
        public static void InspectDynamicBag(DynamicBag dynamicBag, IObjectInspector inspector)
        {
            foreach (var (key, value) in dynamicBag)
            {
                // Keys are passed through Stress before reporting, unlike plain property bag keys.
                inspector.PropertyKey(Foundation.Common.Extensions.StringExtensions.Stress(key));
                InspectValue(value, default, inspector);
            }
        }

        /// <summary>
        /// Inspects a given object and sends the event details into the specified introspection.
        /// </summary>
        /// <param name="obj">A value to inspect.</param>
        /// <param name="inspector">An object inspector.</param>
        public static void InspectJObject(JObject obj, IObjectInspector inspector)
        {
            foreach (var (key, token) in obj)
            {
                inspector.PropertyKey(Foundation.Common.Extensions.StringExtensions.Stress(key));
                InspectJToken(token, inspector);
            }
        }

        /// <summary>
        /// Inspects a given token and sends the event details into the specified introspection.
        /// </summary>
        /// <param name="token">A value to inspect.</param>
        /// <param name="inspector">An introspection interface.</param>
        public static void InspectJToken(JToken token, IObjectInspector inspector)
        {
            if (token is null)
            {
                inspector.Value(null);
                return;
            }

            switch (token.Type)
            {
                case JTokenType.None:
                case JTokenType.Null:
                case JTokenType.Undefined:
                    inspector.Value(null);
                    break;
                case JTokenType.Object:
                    inspector.StartObject();
                    InspectJObject((JObject)token, inspector);
                    inspector.EndObject();
                    break;
                case JTokenType.Array:
                    inspector.StartArray();

                    foreach (var arrayToken in (JArray)token)
                        InspectJToken(arrayToken, inspector);

                    inspector.EndArray();
                    break;
                case JTokenType.Constructor:
                case JTokenType.Property:
                    // Constructor and Property tokens are rejected because neither maps to a plain
                    // value, object or array.
                    throw new InvalidOperationException($"{nameof(token.Type)} is not supported.");
                case JTokenType.Integer:
                case JTokenType.Float:
                case JTokenType.String:
                case JTokenType.Boolean:
                case JTokenType.Date:
                case JTokenType.Guid:
                case JTokenType.Uri:
                case JTokenType.TimeSpan:
                    inspector.Value(((JValue)token).Value);
                    break;
                case JTokenType.Raw:
                    // Raw tokens go through general value inspection instead of being reported
                    // directly, so their contents may be checked against the supported types.
                    InspectValue(((JValue)token).Value, default, inspector);
                    break;
                case JTokenType.Bytes:
                    throw new InvalidOperationException("The JToken type does not usually appear in a JSON object.");
            }
        }
    }
}
