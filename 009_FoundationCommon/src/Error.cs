/*
 * Static factory methods that build exceptions with messages formatted under the invariant
 * culture, so the text does not change with the current locale. Each method only creates and
 * returns the exception object, and the caller throws it. The methods cover four kinds of failure:
 * collection misuse, key lookups in DynamicBag, rules for data-contract types and their
 * properties, and reflection lookups that fail. Messages that refer to DynamicBag.TryGetValue get
 * the name through nameof, so renaming that member keeps the text in step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Globalization;
using Foundation.Common.Data;

namespace Foundation.Common
{
    internal static class Error
    {
        public static InvalidOperationException CollectionModifiedWhileEnumerating()
        {
            return new InvalidOperationException( "Collection was modified while being enumerated." );
        }

        public static NotSupportedException CollectionReadOnly()
        {
            return new NotSupportedException( "Collection is read-only." );
        }


        /// <summary>
        /// Reports that retrieving the named property matched more than one entry, and points the
        /// caller to TryGetValue instead.
        /// </summary>
        public static AmbiguousMatchException AmbiguousMatchInDynamicBag( string name )
        {
            return new AmbiguousMatchException( String.Format( CultureInfo.InvariantCulture, "Ambiguous match when retrieving {0} property. Please use {1} instead.", name, nameof( DynamicBag.TryGetValue ) ) );
        }

        public static KeyNotFoundException KeyDoesNotExistInDynamicBag( string key )
        {
            return new KeyNotFoundException( String.Format( CultureInfo.InvariantCulture, "Item with {0} key MUST exist in the dynamic proxy. Please check the key or use {1} instead.", key, nameof( DynamicBag.TryGetValue ) ) );
        }

        public static ArgumentException SameKeyExistsInPropertyBag( string key )
        {
            return new ArgumentException( String.Format( CultureInfo.InvariantCulture, "Item with {0} key is already in the dynamic proxy. Consider renaming the key name or use {1} instead //!!!", key, nameof( DynamicBag.TryGetValue ) ) );
        }


        /// <summary>
        /// Passes the parameter name, the offending value and the message to
        /// ArgumentOutOfRangeException. A null type formats as an empty string in the message.
        /// </summary>
        public static ArgumentOutOfRangeException ArgumentTypeNotSupported( string name, object value, Type type )
        {
            return new ArgumentOutOfRangeException( name, value, String.Format( CultureInfo.InvariantCulture, "Argument type {0} is not supported.", type ) );
        }

        public static NotSupportedException ArrayTypeNotSupported( Type elementType )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Array type {0} is not supported by data contract.", elementType ) );
        }

        public static NotSupportedException ValueTypeNotSupported( Type type )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Value type {0} is not supported by data contract.", type ) );
        }

        /// <summary>
        /// The message uses the runtime type from GetType rather than TContract, so a derived
        /// contract passed as its base type reports its own type. The contract must not be null
        /// because GetType is called on it.
        /// </summary>
        public static InvalidOperationException DataContractIsNotValid<TContract>( TContract contract ) where TContract : class, ISerializable
        {
            return new InvalidOperationException( String.Format( CultureInfo.InvariantCulture, "{0} contract is not valid.", contract.GetType() ) );
        }

        /// <summary>
        /// The message includes the property name and its PropertyType, so the property must be
        /// non-null.
        /// </summary>
        public static NotSupportedException PropertyTypeIsNotSupported( PropertyInfo property )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Property {0} type {1} is not supported by data contract", property.Name, property.PropertyType ) );
        }

        public static NotSupportedException PropertyMustSupportReadAndWrite( PropertyInfo property )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Property {0} must support both read and write access", property.Name ) );
        }

        public static NotSupportedException ContractMustHaveProperties( Type contract )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Data contract {0} must have at least one property", contract ) );
        }

        public static NotSupportedException ContractMustNotHaveMethods( Type contract )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Data contract {0} must not have methods", contract ) );
        }

        /// <summary>
        /// Joins className and methodName with a dot. For example, ("Foo", "Bar") gives "Failed to
        /// get Foo.Bar method".
        /// </summary>
        public static InvalidOperationException RequiredMethodNotFound( string className, string methodName )
        {
            return new InvalidOperationException( String.Format( CultureInfo.InvariantCulture, "Failed to get {0}.{1} method", className, methodName ) );
        }

        /// <summary>
        /// Unlike ArrayTypeNotSupported and ValueTypeNotSupported, this message names
        /// DataContractSerializer explicitly.
        /// </summary>
        public static NotSupportedException TypeNotSupported( Type type )
        {
            return new NotSupportedException( String.Format( CultureInfo.InvariantCulture, "Type {0} is not supported by DataContractSerializer", type ) );
        }
    }
}
