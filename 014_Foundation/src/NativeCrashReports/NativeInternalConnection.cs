using System;

namespace Foundation.NativeCrashReports
{
    internal class NativeInternalConnection
    {
        internal delegate void ScheduleLastReportUploadDelegate(object o);

        /// <summary>
        /// Binds every static delegate field of the type with token typemdt to the method whose
        /// token row equals the field's token.
        /// </summary>
        internal static void ConnectToNative(int typemdt)
        {
            // 0x02000000 is the TypeDef table prefix, so typemdt is a row number, not a full
            // token.
            Type type = callbackInterfaceModule.ResolveType((0x02000000) + typemdt);

            foreach (System.Reflection.FieldInfo field in type.GetFields())
            {
                // 0x06000000 is the MethodDef prefix; this relies on the field's row and the
                // method's row lining up.
                System.Reflection.MethodInfo methodInfo = (System.Reflection.MethodInfo)callbackInterfaceModule.ResolveMethod((0x06000000) + field.MetadataToken);
                field.SetValue(null, Delegate.CreateDelegate(type, methodInfo));
            }
        }

        internal static System.Reflection.Module callbackInterfaceModule = typeof(NativeInternalConnection).Assembly.ManifestModule;
    }
}
