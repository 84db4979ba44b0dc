/*
 * Fills the static fields of a delegate type at run time. Bind takes a row number, resolves that
 * type in the manifest module, and sets each public field to a delegate of that type for a method
 * found by token. The static constructor sets TargetModule before any static member runs.
 */
using System.Reflection;
using System;
namespace JLBNHNLPFJEKJAKGDBHFAEPJCFBBCLKOMPLC
{
    class ProxyDelegates
    {
        internal static Module TargetModule;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Bind(int typemdt)
        {
            // 0x02000000 is the TypeDef table prefix, so typemdt is a row number; row 5 gives
            // token 0x02000005.
            Type type = TargetModule.ResolveType(33554432 + typemdt);
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo fieldInfo in fields)
            {
                // A field token is 0x04000000 plus its row, so adding 0x06000000 gives 0x0A000000
                // plus the same row, a MemberRef token.
                MethodInfo method = (MethodInfo)TargetModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
                fieldInfo.SetValue(null, Delegate.CreateDelegate(type, method));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProxyDelegates()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.ABCLEJICAJKFOFBHLPELEGGJEHLBFDNGDDHA();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProxyDelegates()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.ABCLEJICAJKFOFBHLPELEGGJEHLBFDNGDDHA();
            TargetModule = typeof(ProxyDelegates).Assembly.ManifestModule;
        }

        internal delegate void ProxyCallback(object o);
    }
}
