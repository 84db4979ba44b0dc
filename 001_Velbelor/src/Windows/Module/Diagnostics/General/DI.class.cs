using System;
using System.Reflection;
namespace Velbelor.Windows.Module.Diagnostics.General
{
    internal class General_DI
    {
        internal static Module resolveModule;
        static General_DI()
        {
            resolveModule = typeof(General_DI).Assembly.ManifestModule;
        }
        internal static void InitModule(int typemdt)
        {
            // 0x02000000 is added to the given row, so callers pass a row index, not a full token.
            var real_type = resolveModule.ResolveType(0x02000000 + typemdt);
            var fields = real_type.GetFields();
            foreach (var fld in fields)
            {
                var calbk_method = (MethodInfo)resolveModule.ResolveMethod( fld.MetadataToken + 0x06000000);
                // The resolved type serves as the delegate type, so each method must match its
                // signature.
                var lambda_call = Delegate.CreateDelegate(real_type, calbk_method);
                // A null target means each field must be static.
                fld.SetValue(null, lambda_call);
            }
        }
        internal delegate void AssignContainerCallback(object container);
    }
}
