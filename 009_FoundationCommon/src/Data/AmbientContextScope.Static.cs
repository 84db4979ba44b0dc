using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Resources = Foundation.Common.Data.Fusion.Resources;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Scope holder. Typically initialized using the <see cref="Open()" />
    /// method.
    /// </summary>
    /// <typeparam name="TContext">
    /// Type of ambient context.
    /// </typeparam>
    /// <typeparam name="TAccessTag">
    /// Disambiguation class for static polymorphism.
    /// </typeparam>
    public static class AmbientContextScope<TContext, TAccessTag>
    {
        /// <summary>
        /// Gets the current implementation of scope.
        /// </summary>
        /// <returns>Instance of <see cref="AmbientContextScope" /> ambient implementation or <c>null</c>.</returns>
        public static AmbientContextScope Current { get { return ccthis; } }
    
        /// <summary>
        /// Each closed generic type gets its own field, giving one slot per TContext/TAccessTag
        /// pair per thread.
        /// </summary>
        [ThreadStatic]
        private static AmbientContextScope ccthis;
    
        /// <summary>
        /// Open the context scope.
        /// </summary>
        public static AmbientContextScope Open()
        {
            // Only one scope per pair may be open at a time.
            if (ccthis != null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.Ambient_ScopeAlreadyOpen, XlfExceptions.Ambient.GetConstant()));
            }

            // Only TContext reaches the scope, so pairs sharing TContext nest in the same per-type
            // chain.
            ccthis = new AmbientContextScope(typeof (TContext));

            return ccthis;
        }
    
        /// <summary>
        /// Close the context scope.
        /// </summary>
        public static void Close()
        {
            // Does nothing when no scope is open. If Dispose throws, the slot stays set.
            if (Current != null)
                Current.Dispose();
            ccthis = null;
        }
    }
}
