/*
 * Startup class whose constructors and Initialize method all have empty bodies; each is marked
 * NoInlining, so the JIT never folds calls to them into their callers.
 */
#region Using Directives
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.ServiceModel.Description;
using Calnoren.Common.Wcf;
using NLog;
using Calnoren.Service.Application;
#endregion

namespace WelraTia
{
    internal class StartupStub
    {
        private static bool initialized;

        /// <summary>
        /// The first call to Initialize also runs the empty static constructor, since accessing a
        /// static member triggers it.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static void Initialize()
        {
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StartupStub()
        {
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        static StartupStub()
        {
        }
    }
}
