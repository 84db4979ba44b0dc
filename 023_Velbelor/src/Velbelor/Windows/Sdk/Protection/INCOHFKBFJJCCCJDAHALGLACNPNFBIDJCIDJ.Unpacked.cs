/*
 * Declares an internal class whose static constructor, instance constructor and Initialize method
 * all have empty bodies. Each is marked NoInlining, so the runtime keeps it as a separate call
 * instead of merging it into its callers.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using Foundation.Analytics;
using Foundation.Common;
using Foundation.Common.Rpc;
using Foundation.Common.Tracking;
using Foundation.Extensions;
using Foundation.ExtProc.Hydra.Rpc;
using Velbelor.Windows.Sdk.Services;

namespace Velbelor.Windows.Sdk.Protection
{
	internal class RuntimeGuard
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeGuard()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RuntimeGuard()
		{
		}

        private static bool initialized;
	}
}
