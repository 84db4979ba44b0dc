/*
 * Repeatable assembly-level attribute that stores one Type and returns it unchanged through
 * ForcedType.
 */
using global::System;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Protection;

namespace Velbelor.Windows.Sdk.Annotations
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal sealed class ForcedTypeAttribute : Attribute
	{
		private readonly Type forcedType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ForcedTypeAttribute(global::System.Type type)
		{
			RuntimeGuard.Initialize();
			forcedType = type;
			// The lambda ignores its argument, so invoking it with ForcedType only reads the
			// property and has no other effect.
			global::System.Action<global::System.Type> action = forced => { };
			action(ForcedType);
		}

		public Type ForcedType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return forcedType;
			}
		}
	}
}
