/*
 * Fills each public field of a delegate type, found by adding typemdt to a fixed token base, with
 * a delegate of that type bound to a method resolved from the manifest module.
 */
using System;
using System.Reflection;

namespace DelegateProxies
{
    internal class DelegateProxyResolver
    {
        internal static Module manifestModule;
        internal static void Initialize(int typemdt)
        {
            Type type = manifestModule.ResolveType(33554432 + typemdt);

            foreach (FieldInfo field in type.GetFields()) {
                // The field's own token plus a fixed offset selects the method that field is bound
                // to.
                MethodInfo method = (MethodInfo)manifestModule.ResolveMethod(field.MetadataToken + 100663296);
                field.SetValue(null, Delegate.CreateDelegate(type, method));
            }
        }

        static DelegateProxyResolver()
        {
            manifestModule = typeof(DelegateProxyResolver).Assembly.ManifestModule;
        }

        internal delegate void ObjectCallback(Object o);
    }
}
