/*
 * Repeatable attribute for classes and structs that holds one Type, which the NamespaceType
 * property returns. Conditional("DEBUG") keeps its usages only where DEBUG is defined at compile
 * time.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Protection;

namespace Velbelor.Windows.Sdk.Annotations
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
	[Conditional("DEBUG")]
	internal sealed class NamespaceTypeAttribute : Attribute
	{
		private readonly Type namespaceType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NamespaceTypeAttribute(global::System.Type type)
		{
			RuntimeGuard.Initialize();
			namespaceType = type;
		}

		public Type NamespaceType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return namespaceType;
			}
		}
	}
}
