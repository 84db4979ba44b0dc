using System;

namespace Velbelor.Windows.Interface.Runtime
{
	internal static class ValidationExtensions
	{
		/// <summary>
		/// Returns the value, or throws <see cref="ArgumentNullException"/> naming the argument when it is null.
		/// </summary>
		public static T ValidateNotNull<T>( this T value, string name ) where T : class
		{
			if( value == null ) throw new ArgumentNullException( name );
			return value;
		}
	}
}

namespace Velbelor.Windows.Interface.Util
{
	internal static class Validate
	{
		public static ArgumentValidation<T> Argument<T>( T value ) => new ArgumentValidation<T>( value );
	}

	internal struct ArgumentValidation<T>
	{
		readonly T mValue;

		public ArgumentValidation( T value ) => mValue = value;

		public void IsNotNull()
		{
			if( mValue == null ) throw new ArgumentNullException( typeof( T ).Name );
		}
	}
}
