#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Common
{
	/// <summary>
	/// Wither further inherits from <see cref="System.EventArgs" /> exposing a typed <see cref="Data"/> field.
	/// </summary>
	/// <typeparam name="T">The data type.</typeparam>
	public class EventArgs<T> : System.EventArgs
	{
		/// <summary>
		/// Readonly and set only in the constructor, so the data reference cannot be replaced after
		/// the event is raised.
		/// </summary>
		private readonly T data;

		/// <summary>
		/// Gets the event data.
		/// </summary>
		/// <value>The data.</value>
		public T Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return data;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventArgs{T}"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventArgs(T data)
		{
			this.data = data;
		}
	}
}
