/*
 * Looks up three public static methods by name on TypeCache.DataContract (IsValid, Create and
 * CreateCollection) and keeps each MethodInfo in its own static field after the first successful
 * lookup, so the reflection call runs once per method. A failed lookup throws the error built by
 * Error.RequiredMethodNotFound instead of returning null. Because nothing is stored on failure,
 * every later read repeats the lookup and throws again.
 */
using System.Reflection;

namespace Foundation.Common.Reflection
{
    internal static class DataContractReflection
    {
        private static MethodInfo _isValidMethod;

        public static MethodInfo IsValidMethod
        {
            get
            {
                if (_isValidMethod != null)
                {
                    return _isValidMethod;
                }

                // A name-only GetMethod throws AmbiguousMatchException when more than one public
                // static overload has this name, so this lookup depends on there being exactly one
                // IsValid.
                _isValidMethod = TypeCache.DataContract.GetMethod("IsValid", BindingFlags.Static | BindingFlags.Public);
                if (_isValidMethod == null)
                {
                    throw Error.RequiredMethodNotFound("DataContract", "IsValid");
                }

                return _isValidMethod;
            }
        }

        private static MethodInfo _createMethod;

        public static MethodInfo CreateMethod
        {
            get
            {
                if (_createMethod != null)
                {
                    return _createMethod;
                }

                _createMethod = TypeCache.DataContract.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
                if (_createMethod == null)
                {
                    throw Error.RequiredMethodNotFound("DataContract", "Create");
                }

                return _createMethod;
            }
        }

        private static MethodInfo _createCollectionMethod;

        public static MethodInfo CreateCollectionMethod
        {
            get
            {
                if (_createCollectionMethod != null)
                {
                    return _createCollectionMethod;
                }

                _createCollectionMethod =
                    TypeCache.DataContract.GetMethod("CreateCollection", BindingFlags.Static | BindingFlags.Public);
                if (_createCollectionMethod == null)
                {
                    throw Error.RequiredMethodNotFound("DataContract", "CreateCollection");
                }

                return _createCollectionMethod;
            }
        }
    }
}
