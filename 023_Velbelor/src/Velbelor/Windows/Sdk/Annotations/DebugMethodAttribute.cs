/*
 * Marks methods without carrying data. Because of Conditional("DEBUG"), the compiler keeps its
 * usages only in builds that define the DEBUG symbol.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Protection;

namespace Velbelor.Windows.Sdk.Annotations
{
	[AttributeUsage(AttributeTargets.Method)]
	[Conditional("DEBUG")]
	internal sealed class DebugMethodAttribute : Attribute
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DebugMethodAttribute()
		{
			RuntimeGuard.Initialize();
		}
	}
}
