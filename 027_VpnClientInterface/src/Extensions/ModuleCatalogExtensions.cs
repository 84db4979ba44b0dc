/*
 * Adds a Prism module to a catalog from its type. The module is named by the type's simple name
 * and lists the given dependency module names.
 */
using Foundation.Annotations;
using Prism.Modularity;

namespace Vpn.Client.Interface.Extensions
{
    public static class ModuleCatalogExtensions
    {
        public static void AddModule<TModule>([NotNull] this IModuleCatalog catalog, params string[] dependsOn)
        {
            Check.NotNull(catalog, nameof(catalog));

            var type = typeof (TModule);

            var moduleInfo = new ModuleInfo(type.Name, type.AssemblyQualifiedName, dependsOn);
            catalog.AddModule(moduleInfo);
        }
    }
}
