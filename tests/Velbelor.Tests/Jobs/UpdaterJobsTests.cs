using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Foundation.Common.Diagnostics;
using Prism.Ioc;
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Services.Updater;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>The update check of the client's start and close (VelbelorApplication.CheckForUpdates).</summary>
	[Collection( "Client" )]
	public sealed class UpdaterJobsTests
	{
		readonly ClientFixture mClient;

		public UpdaterJobsTests( ClientFixture client ) => mClient = client;

		[Fact]
		public async Task UpdateCheckAsksTheServiceToRunTheUpdaterWhichRefusesAnUnsignedOne()
		{
			var reported = new List<object>();
			Action<ExceptionInfo> report = e => { lock( reported ) reported.Add( e.ExceptionObject ); };
			ExceptionManager.AddExceptionHandler( report );
			try
			{
				await mClient.Container.Resolve<IUpdaterService>().StartUpdater( true );
			}
			finally
			{
				ExceptionManager.RemoveExceptionHandler( report );
			}

			// The service runs Updater.exe (beside the tests) only if a signer the discovery names
			// signed it: the stand-in's discovery names none, and the file is unsigned.
			lock( reported )
				Assert.Contains( reported, e => e is FaultException<GenericFault> f && f.Detail.Type == nameof( UnauthorizedAccessException ) );
		}
	}
}
