/*
 * Analytics appender that keeps the base class's handling of the product instance passed in. It
 * only overrides NameOverride, which supplies a name looked up from StringTable each time it is
 * read.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::Foundation.Analytics.GA.Appender;
using global::Foundation.Vpn.Sdk;
using global::Protection;
using global::Protection.Strings;

namespace Velbelor.Windows.Sdk.Internal
{
	internal sealed class ProductAppInfoParametersAppender : ProductInstanceAppInfoParametersAppender
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProductAppInfoParametersAppender(IProductInstance productInstance)
			: base(productInstance)
		{
			RuntimeGuard.Initialize();
		}

		protected override string NameOverride
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return StringTable.Get(494);
			}
		}
	}
}
