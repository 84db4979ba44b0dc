/*
 * Opens registry containers through the factory's TryOpen, and the overloads differ only in what
 * happens when no container is found. Open throws, and its two-argument form opens for writing.
 * SafeOpen instead returns an empty container that does nothing, so callers never get a null.
 */
using Foundation.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Common.Data.Persistence.Registry
{
    public static class RegistryDataContainerFactoryExtensions
    {
        /// <summary>
        /// Passes readOnly false to the overload below, so a missing key still ends in its
        /// ArgumentException.
        /// </summary>
        public static IRegistryDataContainer Open(this IRegistryDataContainerFactory factory, string key)
        {
            Check.NotNull(factory, "factory");

            return factory.Open(key, false);
        }

        public static IRegistryDataContainer Open(this IRegistryDataContainerFactory factory, string key, bool readOnly)
        {
            Check.NotNull(factory, "factory");

            if (!factory.TryOpen(key, readOnly, out var container))
            {
                throw new ArgumentException("Could not find requested registry container.", "key");
            }

            return container;
        }

        public static IRegistryDataContainer SafeOpen(this IRegistryDataContainerFactory factory, string key, bool readOnly)
        {
            Check.NotNull(factory, "factory");

            if (!factory.TryOpen(key, readOnly, out var container))
            {
                // Builds a new empty container on every failed call. Its enumerations yield
                // nothing, and its Delete and Dispose do nothing.
                return new DummyRegistryDataContainer();
            }

            return container;
        }

        /// <summary>
        /// Adds only the registry-specific members and takes the rest from DummyDataContainer.
        /// </summary>
        internal sealed class DummyRegistryDataContainer : DummyDataContainer, IRegistryDataContainer, IDataContainer, IDataContainerReader, IDisposable
        {
            public void Dispose()
            {
            }

            public void Delete(string container)
            {
            }

            public IEnumerable<string> EnumerateContainers()
            {
                return Enumerable.Empty<string>();
            }

            public IEnumerable<string> EnumerateValues()
            {
                return Enumerable.Empty<string>();
            }
        }
    }
}
