using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Resources = Foundation.Common.Data.Fusion.Resources;
using Foundation.Common.Threading;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Implements the Ambient Context pattern.
    /// <para>
    /// The Ambient Context pattern provides a mechanism for parallel contexts
    /// to simultaneously access thread-statics data, but in a silo.  The
    /// mechanism is analogous to the thread-statics (access the statics in
    /// isolation), with the exception that different contexts can access their
    /// thread-statics in complete isolation.
    /// </para>
    /// </summary>
    public sealed class AmbientContextScope : IDisposable
    {
        /// <summary>
        /// The scope context type.
        /// </summary>
        private Type CtxType { get { return ldd.Tag; } }

        /// <summary>
        /// One map per thread from scope type to the innermost open scope of that type. It starts
        /// null on every thread and is set back to null once the thread's last scope closes.
        /// </summary>
        [ThreadStatic]
        private static IDictionary<Type, AmbientContextScope> nests;

        /// <summary>
        /// Captured so that Dispose can refuse to run on a thread other than the one whose map this
        /// scope changed.
        /// </summary>
        private readonly Thread thread;
        private readonly LogicalDataDictionary ldd;
        /// <summary>
        /// The scope of the same type that was current when this one opened. It is null for the
        /// outermost scope and is made current again on Dispose.
        /// </summary>
        private AmbientContextScope zuper;

        /// <summary>
        /// Initializes a new instance of the <see cref="AmbientContextScope" /> class.
        /// Makes the new, internal instance behind the scope available in the thread. 
        /// </summary>
        /// <param name="scopeType">
        /// Type.</param>
        public AmbientContextScope(Type scopeType) : this(scopeType, null)
        {
            // Deliberately empty.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmbientContextScope" /> class.
        /// Makes the new, internal instance behind the scope available in the current thread or
        /// logical context.
        /// </summary>
        /// <param name="scopeType">Type of scope.</param>
        /// <param name="dictionary">Dictionary instance to use for data store or <c>null</c> to create new one.</param>
        public AmbientContextScope(Type scopeType, IDictionary<string, object> dictionary)
        {
            thread = Thread.CurrentThread;

            ldd = new LogicalDataDictionary(scopeType, dictionary);

            // Must follow creating ldd, because CtxType reads ldd.Tag.
            EstablishCtx();
        }

        /// <summary>
        /// Nested scopes can publish data to descendents by setting this value.
        /// They can also access data published by ascendant scopes.
        /// </summary>
        /// <param name="key">Key to associate with value.</param>
        /// <returns>Data associated with key.</returns>
        public object this[string key]
        {
            get
            {
                Check.NotEmpty(key, nameof(key));

                object result;
                // A missing key reads as null. Null is never stored, because the setter removes
                // the key instead.
                return ldd.TryGetValue(key, out result) ? result : null;
            }

            set
            {
                Check.NotEmpty(key, nameof(key));

                // Assigning null deletes the key, so null reads and absent keys stay
                // indistinguishable.
                if (value == null)
                {
                    ldd.Remove(key);
                    return;
                }
                ldd[key] = value;
            }
        }

        /// <summary>
        /// Determines whether a scope of the given type is installed.
        /// </summary>
        /// <param name="scopeType">Type of scope.</param>
        /// <returns><c>true</c> if a scope of the given type is installed; otherwise, <c>false</c>.</returns>
        public static bool IsInstalled(Type scopeType)
        {
            return LogicalDataDictionary.IsInstalled(scopeType);
        }

        /// <summary>
        /// Gets the current implementation of scope.
        /// <para>
        /// Invariant: if scope is known to be present Exception will not be
        /// thrown and it is guaranteed that <see cref="AmbientContextScope" />
        /// will not be <c>null</c>.
        /// </para>
        /// </summary>
        /// <param name="type">Type of scope.</param>
        /// <returns>Instance of <see cref="AmbientContextScope" /> ambient implementation or <c>null</c>.</returns>
        internal static AmbientContextScope Current(Type type)
        {
            // No scope of any type is open on this thread.
            if (nests == null)
            {
                return null;
            }

            AmbientContextScope result;
            return nests.TryGetValue(type, out result) ? result : null;
        }
        
        /// <summary>
        /// Determines whether the instance holds no data.
        /// </summary>
        /// <returns><c>true</c> if the instance is empty; otherwise, <c>false</c>.</returns>
        public bool IsEmpty()
        {
            return ldd.IsEmpty();
        }

        /// <summary>
        /// Creates a snapshot of the instance.
        /// </summary>
        /// <returns>A snapshot</returns>
        public IDictionary<string, object> Snapshot()
        {
            // A shallow copy: later writes to the scope do not change the snapshot, but the values
            // themselves are shared.
            return new Dictionary<string, object>((IDictionary<string, object>)ldd);
        }

        /// <summary>
        /// Revoke ambient data managed by the instance and its ascendants.
        /// </summary>
        public void Dispose()
        {
            // EstablishAscendant throws on a wrong-thread or out-of-order dispose. When it does,
            // UndoStorage is skipped and the data stays in place.
            EstablishAscendant();
            ldd.UndoStorage();
        }

        /// <summary>
        /// Establish the new ambient context scope.
        /// <para>
        /// It is necessary to retain the previously installed context scope
        /// (of this managed type), so that this context may be restored when
        /// this context ends.  This is important because contexts may nest.
        /// </para>
        /// </summary>
        private void EstablishCtx()
        {
            if (nests == null)
                nests = new Dictionary<Type, AmbientContextScope>();

            // Sets zuper to null when no scope of this type is open, which marks this scope as the
            // outermost one.
            nests.TryGetValue(CtxType, out zuper);
            nests[CtxType] = this;
        }

        /// <summary>
        /// Remove/restore graph of contexts, when this context ends.
        /// </summary>
        private void EstablishAscendant()
        {
            // nests is per thread, so closing here from another thread would edit the wrong
            // thread's map.
            if (thread != Thread.CurrentThread)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.Ambient_AlienThread, XlfExceptions.Ambient.GetConstant()));
            }
            // Only the innermost scope of a type may end. Disposing an outer scope first, or
            // disposing twice, fails here.
            if (!ReferenceEquals(Current(CtxType), this))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.Ambient_AmbientContextMismatch, XlfExceptions.Ambient.GetConstant()));
            }

            // This is the outermost scope of its type, so the type leaves the map entirely.
            if (zuper == null)
            {
                if (nests != null)
                {
                    nests.Remove(CtxType);
                    /* As we are out of scope, we should not be allowed to access this thread's
                     * nests dictionary.  To prevent any funny business, we clear nests
                     * if there are no more scoped contexts on this thread. */
                    if (nests.IsEmpty())
                        nests = null;
                }
            }
            else // restore state of suspended parent/ascendant context
            {
                if (nests != null)
                    nests[CtxType] = zuper;
            }
        }
    }
}
