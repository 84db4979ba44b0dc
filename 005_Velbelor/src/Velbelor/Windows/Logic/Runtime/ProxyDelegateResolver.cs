/*
 * Fills static delegate fields at run time by resolving metadata tokens against this assembly's
 * manifest module. The static constructor captures the module, and ResolveDelegates uses it to
 * find a type by row number and bind each of that type's public fields to a method found from the
 * field's own token.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.Runtime
{
    internal class ProxyDelegateResolver
    {
        internal static Module module;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResolveDelegates(int typemdt)
        {
            // 33554432 is 0x02000000, the TypeDef token prefix, so typemdt 5 resolves token
            // 0x02000005.
            Type type = ProxyDelegateResolver.module.ResolveType(33554432 + typemdt);
            foreach (FieldInfo field in type.GetFields())
            {
                // Adds 0x06000000 to the field's token, for example 0x04000003 becomes 0x0A000003,
                // and resolves that as a method; the cast throws if it yields a constructor.
                MethodInfo methodInfo = (MethodInfo)ProxyDelegateResolver.module.ResolveMethod(field.MetadataToken + 100663296);
                // The null target requires static fields, and the resolved type itself serves as
                // the delegate type, so it must be a delegate whose signature matches each method.
                field.SetValue(null, Delegate.CreateDelegate(type, methodInfo));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProxyDelegateResolver()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProxyDelegateResolver()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
            ProxyDelegateResolver.module = typeof(ProxyDelegateResolver).Assembly.ManifestModule;
        }

        internal delegate void ProxyCallback(object o);
    }
}
