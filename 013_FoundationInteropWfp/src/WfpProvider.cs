/*
 * Describes a WFP provider identified by a GUID key, which gets a new random value at
 * construction. A provider counts as sealed once Seal has given it a Session, and it cannot be
 * sealed twice. Before sealing, Key, Name and Description may be changed; after sealing, those
 * setters throw and AddSubLayer becomes usable. AddSubLayer hands the work to the session, passing
 * the provider along with the sub-layer.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

using Foundation.Annotations;

#endregion

namespace Foundation.Interop.Wfp
{
    public sealed class WfpProvider : WfpObject
    {
        #region Constructors & Destructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpProvider()
        {
            key = Guid.NewGuid();
        }

        #endregion

        private Guid key;
        /// <summary>
        /// Null until Seal runs; its being non-null is what IsSealed reports.
        /// </summary>
        private Session session;

        internal Session Session
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return session;
            }
            // Assigning here does not go through ThrowIfSealed, unlike Seal.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                session = value;
            }
        }

        #region Properties/Indexers/Events

        public Guid Key
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return key;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Checks IsSealed directly rather than through ThrowIfSealed, so the message
                // differs from the base class's.
                if (IsSealed())
                    throw new InvalidOperationException("Cannot change the key after the object was sealed");
                key = value;
            }
        }

        #endregion

        #region Methods/Operators

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSubLayer(SubLayer subLayer)
        {
            Check.NotNull(subLayer, nameof(subLayer));
            // Requires sealing first, because Session is null before Seal and the call below would
            // otherwise have no session to use.
            ThrowIfNotSealed();

            Session.AddSubLayer(this, subLayer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Seal(Session session)
        {
            // A second Seal throws, so the first session passed in stays bound.
            ThrowIfSealed();

            this.Session = session;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool IsSealed()
        {
            return Session != null;
        }

        #endregion
    }
}
