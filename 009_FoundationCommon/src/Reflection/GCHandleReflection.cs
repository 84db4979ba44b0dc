/*
 * Caches MethodInfo handles for GCHandle.FromIntPtr, GCHandle.Free and the getter of
 * GCHandle.Target. Each one is looked up on its first read and reused afterwards. Since the cache
 * test is a null check, a lookup that finds nothing is run again on the next read.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Foundation.Common.Reflection
{
    internal static class GCHandleReflection
    {
        private static MethodInfo _fromIntPtrMethod;

        public static MethodInfo FromIntPtrMethod
        {
            get
            {
                if (_fromIntPtrMethod != null)
                {
                    return _fromIntPtrMethod;
                }

                // Passing the parameter type array selects the FromIntPtr overload that takes
                // exactly one TypeCache.IntPtr argument, rather than matching by name alone.
                _fromIntPtrMethod = TypeCache.GCHandle.GetMethod(
                    "FromIntPtr",
                    BindingFlags.Static | BindingFlags.Public,
                    Type.DefaultBinder,
                    new[] { TypeCache.IntPtr },
                    Array.Empty<ParameterModifier>());
                return _fromIntPtrMethod;
            }
        }

        private static MethodInfo _freeMethod;

        public static MethodInfo FreeMethod
        {
            get
            {
                if (_freeMethod != null)
                {
                    return _freeMethod;
                }

                _freeMethod = typeof(GCHandle).GetMethod(
                    "Free",
                    BindingFlags.Public | BindingFlags.Instance);
                return _freeMethod;
            }
        }

        private static MethodInfo _targetGetter;

        public static MethodInfo TargetGetter
        {
            get
            {
                if (_targetGetter != null)
                {
                    return _targetGetter;
                }

                // Target is an instance property, so callers invoke the returned getter on a
                // GCHandle value to read the object that the handle refers to.
                _targetGetter = typeof(GCHandle).GetProperty(
                    "Target",
                    BindingFlags.Public | BindingFlags.Instance).GetGetMethod();

                return _targetGetter;
            }
        }
    }
}
