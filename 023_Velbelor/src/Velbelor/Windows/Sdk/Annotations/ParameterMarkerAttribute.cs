/*
 * Marks parameters without carrying data. Its constructor only calls RuntimeGuard.Initialize, and
 * its usages are not tied to any build symbol.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Protection;

namespace Velbelor.Windows.Sdk.Annotations
{
	[AttributeUsage(AttributeTargets.Parameter)]
	internal sealed class ParameterMarkerAttribute : Attribute
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ParameterMarkerAttribute()
		{
			RuntimeGuard.Initialize();
		}
	}
}
