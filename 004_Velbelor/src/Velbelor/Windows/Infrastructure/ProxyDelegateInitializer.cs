namespace Velbelor.Windows.Infrastructure
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal class ProxyDelegateInitializer
    {
        internal delegate void ProxyDelegate(object o);
        
        internal static Module module;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeProxies(int typeToken)
        {
            // Adding 0x02000000 turns a TypeDef row number into a TypeDef token. The resolved type
            // is later used as the delegate type, so it must derive from MulticastDelegate.
            Type type = ProxyDelegateInitializer.module.ResolveType(33554432 + typeToken);
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo field in fields)
            {
                // A field token 0x04000005 plus 0x06000000 gives 0x0A000005, a MemberRef token.
                // SetValue with a null target needs every public field to be static.
                MethodInfo method = (MethodInfo)ProxyDelegateInitializer.module.ResolveMethod(field.MetadataToken + 100663296);
                field.SetValue(null, (MulticastDelegate)Delegate.CreateDelegate(type, method));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProxyDelegateInitializer()
        {
            AFADBNNFGIEMJAKJOKMJKAPFINHAKFPMJDMH.GILDHMPEPAMPHDJCMAAJNJHADJEFCPMEHEPD.ODFOJMHLJIEFBDEDJCBIKDKEEAGFAJGJNKON();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProxyDelegateInitializer()
        {
            AFADBNNFGIEMJAKJOKMJKAPFINHAKFPMJDMH.GILDHMPEPAMPHDJCMAAJNJHADJEFCPMEHEPD.ODFOJMHLJIEFBDEDJCBIKDKEEAGFAJGJNKON();
            // Must be set before InitializeProxies runs, because it resolves every token against
            // this module.
            ProxyDelegateInitializer.module = typeof(ProxyDelegateInitializer).Assembly.ManifestModule;
        }
    }
}
