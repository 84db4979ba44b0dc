using System;
using System.Reflection;

namespace Runtime
{
    internal class DelegateBinder
    {
        internal static void BindDelegates(int typemdt)
        {
            // 33554432 is 0x02000000, the TypeDef token prefix, so typemdt is a row number in that
            // table.
            Type t = ManifestModule.ResolveType(33554432 + typemdt);
            foreach (var field in t.GetFields())
            {
                // Each field's method is found by adding 0x06000000 to the field's own metadata
                // token.
                MethodInfo methodInfo = (MethodInfo)ManifestModule.ResolveMethod(field.MetadataToken + (int)0x06000000);
                // A null target means every field must be static.
                field.SetValue(null, (Delegate)Delegate.CreateDelegate(t, methodInfo));
            }
        }

        internal static Module ManifestModule;

        public DelegateBinder()
        {
            RuntimeInitializer.Instance.Initialize();
        }

        static DelegateBinder()
        {
            RuntimeInitializer.Instance.Initialize();
            ManifestModule = typeof(DelegateBinder).Assembly.ManifestModule;
        }

        internal delegate void ObjectAction(object o);
    }
}
