/*
 * Describes a sub-layer with a key and a 16-bit weight, both editable until Session.AddSubLayer
 * seals it and records that session and its provider. Being sealed simply means having a session.
 * After that, Key and Weight reject changes and AddFilter forwards filters to the recorded
 * session, which reads the provider from here for each filter.
 */
namespace Foundation.Interop.Wfp
{
    using System;
    using Globalization = System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using Foundation.Annotations;
    using Foundation.Common.Interop;
    using Foundation.Interop.Memory;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a layer that we wish to sublayer.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class SubLayer : WfpObject
    {
        /// <summary>
        /// A random key by default, so separately created sub-layers do not share one.
        /// </summary>
        private System.Guid key;
        /// <summary>
        /// Kept as an int but held within 0..65535 by the setter, which lets AddSubLayer cast it to
        /// ushort.
        /// </summary>
        private int weight;
        private Session session;
        private WfpProvider provider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SubLayer()
        {
            this.key = System.Guid.NewGuid();
        }

        /// <summary>
        /// Session and Provider are assigned by Seal, and a non-null Session is what IsSealed
        /// tests.
        /// </summary>
        internal Session Session
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.session; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.session = value; }
        }

        internal WfpProvider Provider
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.provider; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.provider = value; }
        }

        /// <summary>
        /// Gets or sets the sub-layer key.
        /// 
        /// The default value is generated via a call to <see cref="System.Guid.NewGuid"/>.
        /// </summary>
        public System.Guid Key
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.key; }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                if (IsSealed())
                {
                    throw new InvalidOperationException(Strings.Exception_PropertyCannotBeModifiedWhenSealed);
                }

                this.key = value;
            }
        }

        /// <summary>
        /// Gets or sets sub-layer's weight. Sub-layers with lower weights are evaluated last.
        /// </summary>
        public int Weight
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.weight; }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                // A sealed sub-layer fails here before the range is tested, even when the value is
                // also out of range.
                this.ThrowIfSealed();

                // The allowed range is the ushort span: 65535 is accepted, while -1 or 65536
                // throws ArgumentOutOfRangeException.
                if (value < ushort.MinValue || value > ushort.MaxValue)
                {
                    string message = string.Format(
                        Globalization.CultureInfo.InvariantCulture,
                        Strings.Exception_ArgumentMustBeInRange,
                        Strings.ArgumentName_Weight,
                        ushort.MinValue,
                        ushort.MaxValue);

                    throw new ArgumentOutOfRangeException("value", message);
                }

                this.weight = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFilter(Filter filter)
        {
            Check.NotNull(filter, nameof(filter));

            // Before AddSubLayer has sealed this sub-layer, Session is null, so the call fails
            // with a NullReferenceException instead of reaching Session's own checks.
            this.Session.AddFilter(this, filter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Seal(Session session, WfpProvider provider)
        {
            // Keeps an already sealed sub-layer from being bound to a second session or provider.
            this.ThrowIfSealed();

            this.Session = session;
            this.Provider = provider;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool IsSealed()
        {
            return this.Session != null;
        }
    }
}
