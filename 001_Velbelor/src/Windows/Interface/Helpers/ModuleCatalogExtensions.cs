/*
 * Adds a module type to a Prism module catalog, using the type's short name as the module name and
 * listing the modules it depends on by name.
 */
using System;
using Prism.Modularity;

namespace Velbelor.Windows.Interface.Helpers
{
    internal static class ModuleCatalogExtensions
    {
        public static void RegisterModule<TModule>(this IModuleCatalog catalog, params string[] dependsOn)
        {
            Type moduleType = typeof (TModule);
            ModuleInfo moduleInfo = new ModuleInfo(moduleType.Name, moduleType.AssemblyQualifiedName, dependsOn);            
            catalog.AddModule(moduleInfo);
        }
    }
}
