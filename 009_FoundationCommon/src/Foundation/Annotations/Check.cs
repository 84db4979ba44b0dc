using System;
using System.Collections;
using System.Globalization;

namespace Foundation.Annotations
{
	/// <summary>
	/// Argument guards: each returns the checked value, or throws the argument exception that fits.
	/// </summary>
	public static class Check
	{
		public static T NotNull<T>( [NoEnumeration] this T value, string parameterName = null )
		{
			if( value == null ) throw new ArgumentNullException( parameterName );
			return value;
		}

		public static T ThrowOnNull<T>( [NoEnumeration] T value, string parameterName ) => NotNull( value, parameterName );

		public static string NotEmpty( this string value, string parameterName = null )
		{
			if( value == null ) throw new ArgumentNullException( parameterName );
			if( value.Length == 0 ) throw new ArgumentException( "The string is empty.", parameterName );
			return value;
		}

		public static T NotEmpty<T>( T value, string parameterName ) where T : IEnumerable
		{
			if( value == null ) throw new ArgumentNullException( parameterName );
			var enumerator = value.GetEnumerator();
			if( !enumerator.MoveNext() ) throw new ArgumentException( "The collection is empty.", parameterName );
			return value;
		}

		public static string NotNullOrEmpty( string value, string parameterName ) => NotEmpty( value, parameterName );

		public static string NotNullOrWhiteSpace( string value, string parameterName )
		{
			if( string.IsNullOrWhiteSpace( value ) ) throw new ArgumentException( "The string is null or white space.", parameterName );
			return value;
		}

		public static T InRange<T>( ref T value, T minimum, T maximum, string parameterName ) where T : IComparable<T>
		{
			if( value.CompareTo( minimum ) < 0 || value.CompareTo( maximum ) > 0 )
			{
				throw new ArgumentOutOfRangeException( parameterName, value, string.Format( CultureInfo.InvariantCulture, "The value must lie in [{0}, {1}].", minimum, maximum ) );
			}
			return value;
		}

		public static T InRange<T>( ref T value, string parameterName, T minimum, T maximum ) where T : IComparable<T> => InRange( ref value, minimum, maximum, parameterName );

		public static void Condition( Func<bool> condition, string parameterName, string message = null )
		{
			if( !condition() ) throw new ArgumentException( message ?? "The condition is not met.", parameterName );
		}

		public static TResult OfType<T, TResult>( T value, string parameterName ) where TResult : T
		{
			if( value is TResult result ) return result;
			throw new ArgumentException( string.Format( CultureInfo.InvariantCulture, "The value must be of type {0}.", typeof( TResult ) ), parameterName );
		}
	}

	[AttributeUsage( AttributeTargets.All )] public sealed class NotNullAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class CanBeNullAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class ItemNotNullAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class ItemCanBeNullAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class PublicAPIAttribute : Attribute { public PublicAPIAttribute() { } public PublicAPIAttribute( string comment ) { } }
	[AttributeUsage( AttributeTargets.All )] public sealed class UsedImplicitlyAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class MeansImplicitUseAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class PureAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class CoalesceAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class InstantHandleAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class NoEnumerationAttribute : Attribute { }
	[AttributeUsage( AttributeTargets.All )] public sealed class ContractAnnotationAttribute : Attribute { public ContractAnnotationAttribute( string contract ) { } }
}
