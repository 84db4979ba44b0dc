// Stand-in for Prism.Wpf (Prism.PrismApplicationBase), written for this project: the start of a
// Prism application; Prism.Unity.PrismApplication supplies the container.
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace Prism
{
	public abstract class PrismApplicationBase : Application
	{
		IContainerExtension mContainerExtension;

		public IContainerProvider Container => mContainerExtension;

		protected abstract IContainerExtension CreateContainerExtension();

		protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

		protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
		{
		}

		protected abstract Window CreateShell();

		/// <summary>Shows the shell.</summary>
		protected virtual void OnInitialized() => MainWindow?.Show();

		/// <summary>
		/// Builds the container and registers the Prism services, then the application's types, the
		/// module catalog and its modules, the shell (holder of the region manager) and OnInitialized.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			mContainerExtension = CreateContainerExtension();
			var catalog = new ModuleCatalog();
			mContainerExtension.RegisterInstance<IContainerExtension>(mContainerExtension);
			mContainerExtension.RegisterInstance<IContainerProvider>(mContainerExtension);
			mContainerExtension.RegisterInstance<IModuleCatalog>(catalog);
			// Built here, on the UI thread, so that UIThread subscribers are called on it.
			mContainerExtension.RegisterInstance<IEventAggregator>(new EventAggregator());
			mContainerExtension.RegisterSingleton<IRegionManager, RegionManager>();

			RegisterTypes(mContainerExtension);
			ConfigureModuleCatalog(catalog);
			ModuleManager.Run(catalog, mContainerExtension);

			var shell = CreateShell();
			if (shell != null)
			{
				RegionManager.SetRegionManager(shell, Container.Resolve<IRegionManager>());
				MainWindow = shell;
			}
			OnInitialized();
		}
	}
}
