using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Foundation.Annotations;
using NLog;

namespace Foundation.Composition
{
    /// <summary>
    /// A component that registers the components and modules of the plugin assemblies found
    /// beside the application by its search patterns.
    /// </summary>
    public class ServiceComponent : ICompositionComponent
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        protected virtual IEnumerable<string> EnumeratePluginAssembliesSearchPattern()
        {
            yield break;
        }

        public void Register(ICompositionRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            string directory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string pattern in this.EnumeratePluginAssembliesSearchPattern())
            {
                foreach (string path in Directory.EnumerateFiles(directory, pattern))
                {
                    Logger.Trace("Loading plugin assembly {0}", path);
                    foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes()
                        .Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
                    {
                        object plugin = typeof(ICompositionComponent).IsAssignableFrom(type) || typeof(ICompositionModule).IsAssignableFrom(type)
                            ? Activator.CreateInstance(type)
                            : null;
                        (plugin as ICompositionComponent)?.Register(registrar);
                        (plugin as ICompositionModule)?.Register(registrar);
                    }
                }
            }
        }
    }
}
