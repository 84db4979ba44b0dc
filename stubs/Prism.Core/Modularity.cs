// Stand-in for Prism.Core (Prism.Modularity), written for this project: a module catalog and the
// start of its modules, each after the modules it depends on (named by module name).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Ioc;

namespace Prism.Modularity
{
	public interface IModule
	{
		void RegisterTypes(IContainerRegistry containerRegistry);

		void OnInitialized(IContainerProvider containerProvider);
	}

	public class ModuleInfo
	{
		public ModuleInfo(string name, string type, params string[] dependsOn)
		{
			ModuleName = name;
			ModuleType = type;
			DependsOn = new Collection<string>(new List<string>(dependsOn ?? new string[0]));
		}

		public string ModuleName { get; }

		/// <summary>Assembly-qualified name of the module class.</summary>
		public string ModuleType { get; }

		public Collection<string> DependsOn { get; }
	}

	public interface IModuleCatalog
	{
		IEnumerable<ModuleInfo> Modules { get; }

		IModuleCatalog AddModule(ModuleInfo moduleInfo);
	}

	public class ModuleCatalog : IModuleCatalog
	{
		readonly List<ModuleInfo> mModules = new List<ModuleInfo>();

		public IEnumerable<ModuleInfo> Modules => mModules;

		public IModuleCatalog AddModule(ModuleInfo moduleInfo)
		{
			mModules.Add(moduleInfo ?? throw new ArgumentNullException(nameof(moduleInfo)));
			return this;
		}
	}

	public static class ModuleCatalogExtensions
	{
		/// <summary>Adds <typeparamref name="T"/> under its simple type name, with no dependencies.</summary>
		public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog) where T : IModule
			=> catalog.AddModule(new ModuleInfo(typeof(T).Name, typeof(T).AssemblyQualifiedName));
	}

	public static class ModuleManager
	{
		/// <summary>
		/// Builds each module through the container and calls its RegisterTypes then OnInitialized,
		/// a module only after all it depends on; otherwise in catalog order. An unknown dependency
		/// name or a cycle throws before any module starts.
		/// </summary>
		public static void Run(IModuleCatalog catalog, IContainerExtension container)
		{
			var byName = new Dictionary<string, ModuleInfo>();
			foreach (var module in catalog.Modules) byName[module.ModuleName] = module;

			var order = new List<ModuleInfo>();
			var state = new Dictionary<string, bool>(); // false: being visited, true: placed
			void Visit(ModuleInfo module)
			{
				if (state.TryGetValue(module.ModuleName, out var placed))
				{
					if (placed) return;
					throw new InvalidOperationException($"Modules depend on each other in a cycle through '{module.ModuleName}'.");
				}
				state[module.ModuleName] = false;
				foreach (var name in module.DependsOn)
				{
					if (!byName.TryGetValue(name, out var dependency))
						throw new InvalidOperationException($"Module '{module.ModuleName}' depends on '{name}', which is not in the catalog.");
					Visit(dependency);
				}
				state[module.ModuleName] = true;
				order.Add(module);
			}
			foreach (var module in catalog.Modules) Visit(module);

			foreach (var info in order)
			{
				var module = (IModule)container.Resolve(Type.GetType(info.ModuleType, true));
				module.RegisterTypes(container);
				module.OnInitialized(container);
			}
		}
	}
}
