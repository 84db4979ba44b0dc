/*
 * Forwards property-bag operations to DynamicBag through static methods. Their Obsolete(error:
 * true) attribute makes any C# source reference a compile error, but reflection can still bind to
 * and call them, and EditorBrowsable(Never) hides them from completion.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Foundation.Annotations;
using Foundation.Common.Data;
using JetBrains.Annotations;
#pragma warning restore 1030

namespace Foundation.Common.Runtime
{
    internal static class RuntimeOps
    {
        /// <summary>
        /// Returns the result of TryGetValue; as MaybeNullWhen states, value may be null when the
        /// result is false.
        /// </summary>
        [Obsolete("do not use this method", true), UsedImplicitly
        , EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool PropertyBagTryGetValue(
            DynamicBag dynamicBag,
            object indexClass,
            int index,
            string name,
            bool ignoreCase,
            [MaybeNullWhen(false)] out object value) =>
            dynamicBag.TryGetValue(indexClass, index, name, ignoreCase, out value);

        [Obsolete("do not use this method", true), UsedImplicitly
        , EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static object PropertyBagTrySetValue(
            DynamicBag dynamicBag,
            object indexClass,
            int index,
            object value,
            string name,
            bool ignoreCase)
        {
            // The bool from TrySetValue is discarded and the input value is returned, so a call
            // behaves like an assignment expression whose result is the assigned value.
            dynamicBag.TrySetValue(indexClass, index, value, name, ignoreCase, false);
            return value;
        }

        [Obsolete("do not use this method", true), UsedImplicitly
        , EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool PropertyBagTryDeleteValue(
            DynamicBag dynamicBag,
            object indexClass,
            int index,
            string name,
            bool ignoreCase) =>
            dynamicBag.TryDeleteValue(indexClass, index, name, ignoreCase, DynamicBag.Uninitialized);

        [Obsolete("do not use this method", true), UsedImplicitly
        , EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static bool PropertyBagCheckVersion(DynamicBag dynamicBag, object version) =>
            ReferenceEquals(dynamicBag.Class, version);

        [Obsolete("do not use this method", true), UsedImplicitly
        , EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static void PropertyBagPromoteClass(DynamicBag dynamicBag, object oldClass, object newClass) =>
            dynamicBag.PromoteClass(oldClass, newClass);
    }
}
