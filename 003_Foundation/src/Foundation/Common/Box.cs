#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Common
{
	/// <summary>
	/// Contains boxed values for faster access.
	/// </summary>
	public static class Box
	{
		/// <summary>
		/// Boxed version of <see langword="true"/>.
		/// </summary>
		public static readonly object BooleanTrue;

		/// <summary>
		/// Boxed version of <see langword="false"/>.
		/// </summary>
		public static readonly object BooleanFalse;

		/// <summary>
		/// Boxing once here lets callers reuse the same two objects instead of allocating a new box
		/// for each boolean.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Box()
		{
			BooleanTrue = true;
			BooleanFalse = false;
		}

		public static object Create(bool value) => value ? BooleanTrue : BooleanFalse;

		public static bool IsTrue(object value) => value is true;

		public static bool IsFalse(object value) => value is false;
	}
}
