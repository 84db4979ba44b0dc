/*
 * Holds at most one factory per closed type T that turns a ManagementBaseObject into a T. Callers
 * register it once, and Create or TryGetFactory later look it up by typeof(T).
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Management;

namespace Foundation.Common.Instrumentation {

    /// <summary>
    ///     Manages construction of <typeparamref name="T" /> from <see cref="ManagementBaseObject" /> object.
    /// </summary>
    public static class WmiClassFactory<T> {
        /// <summary>
        /// Each closed generic type gets its own static dictionary, so the only key ever used is
        /// typeof(T).
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Func<ManagementBaseObject, T>> offlineClassFactories;

        public static void RegisterTypeFactory(Func<ManagementBaseObject, T> factory) {
            // GetOrAdd keeps the first registered factory; later registrations for the same T are
            // ignored.
            offlineClassFactories.GetOrAdd(typeof(T), factory);
        }

        public static T Create(ManagementBaseObject managementObject) {
            var type = typeof(T);
            if (offlineClassFactories.TryGetValue(typeof(T), out var factory)) {
                return factory(managementObject);
            }

            // Reached when no factory was registered for T.
            throw new NotSupportedException($"class {type.Name} is not supported by this factory");
        }

        public static bool TryGetFactory([MaybeNullWhen(returnValue: false)] out Func<ManagementBaseObject, T> factory) {
            return offlineClassFactories.TryGetValue(typeof(T), out factory);
        }

        static WmiClassFactory() {
            offlineClassFactories = new ConcurrentDictionary<Type, Func<ManagementBaseObject, T>>();
        }
    }

}
