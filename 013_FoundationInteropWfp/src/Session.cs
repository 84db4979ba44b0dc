/*
 * Opens a filtering engine session, then adds providers, sub-layers and filters through its engine
 * handle and deletes filters by key. Each add calls ThrowIfNotSealed on the object it builds on
 * and ThrowIfSealed on the one it adds, and seals that object only after the engine accepts it,
 * giving the order Open, RegisterProvider, AddSubLayer, AddFilter. The session counts as sealed
 * once it holds a handle, which also freezes its Key. Unnamed objects get the assembly product
 * name plus a suffix.
 */
namespace Foundation.Interop.Wfp
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Globalization = System.Globalization;
    using Foundation.Annotations;
    using Foundation.Common.Interop;
    using Foundation.Interop.Memory;
    using System.Runtime.CompilerServices;
    using Foundation.Extensions;

    /// <summary>
    /// Represents a filtering engine session.
    /// </summary>
    [DebuggerDisplay("Session {Key}")]
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class Session : WfpObject, IDisposable
    {
        /// <summary>
        /// The key sent to the engine by Open; it can be changed only while no handle exists.
        /// </summary>
        private System.Guid key;
        /// <summary>
        /// Set by FwpmEngineOpen0 and used by every later native call; whether it is set is what
        /// IsSealed reports.
        /// </summary>
        private FwpmEngineHandle handle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Session()
        {
            this.key = System.Guid.NewGuid();
        }

        /// <summary>
        /// Get or set the session key.
        /// 
        /// The default value is generated via a call to <see cref="System.Guid.NewGuid"/>.
        /// </summary>
        public System.Guid Key
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.key; }
            [MethodImpl(MethodImplOptions.NoInlining)] set
            {
                // Once Open has produced a handle, the key the engine knows is fixed, so a change
                // here is refused.
                if (IsSealed())
                {
                    throw new InvalidOperationException(Strings.Exception_PropertyCannotBeModifiedWhenSealed);
                }

                this.key = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ConvertToUInt32(FilterAction o)
        {
            // Maps the managed action to native action type codes, 0x1001 for Block and 0x1002 for
            // Permit; any other value throws NotSupportedException.
            switch (o)
            {
                case FilterAction.Block:
                    return 0x00001001;
                case FilterAction.Permit:
                    return 0x00001002;
                default:
                    throw new NotSupportedException(string.Format(Globalization.CultureInfo.InvariantCulture, Strings.Exception_NotSupportedR0, o));
            }
        }

        /// <summary>
        /// Starts a WFP session.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Open()
        {
            // The parameterless overload always asks for a dynamic session.
            this.Open(dynamic: true);
        }

        /// <summary>
        /// Starts a WFP session.
        /// </summary>
        /// <param name="dynamic">Whether or not the session is dynamic.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Open(bool dynamic)
        {
            // Without display data, Name is set to the assembly's product name before DisplayData
            // is passed on, because the internal overload rejects null.
            if (this.DisplayData == null)
            {
                this.Name = GetType().Assembly.GetProductName();
            }

            this.Open(this.DisplayData, dynamic);
        }

        /// <summary>
        /// Starts a WFP session.
        /// </summary>
        /// <param name="displayData">The session display data.</param>
        /// <param name="dynamic">Whether or not the session is dynamic.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Open(DisplayData displayData, bool dynamic)
        {
            Check.NotNull(displayData, nameof(displayData));

            this.ThrowIfSealed();

            UnsafeNativeMethods.FWPM_SESSION0 session = new UnsafeNativeMethods.FWPM_SESSION0();

            if (dynamic)
            {
                // Automatically destroy the session after its handle is closed.
                session.flags = 0x00000001;
            }

            session.displayData.name = displayData.Name;
            session.displayData.description = displayData.Description;

            // The key is read at open time, so changing it must happen before Open.
            session.sessionKey = this.Key;

            // A failing Win32 result is converted to an HRESULT and thrown, so no session state is
            // built on a failed open.
            UnsafeNativeMethods.FwpmEngineOpen0(
                serverName: null,
                authnService: 0xFFFFFFFF,
                authIdentity: null,
                session0: ref session,
                engineHandle: out this.handle).ToHRESULT().ThrowIfFailed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterProvider(WfpProvider provider)
        {
            Check.NotNull(provider, nameof(provider));


            // The engine handle is needed for the add, so the session must already be open, while
            // the provider must not yet be registered.
            this.ThrowIfNotSealed();

            provider.ThrowIfSealed();

            if (provider.Name == null)
            {
                provider.Name = GetType().Assembly.GetProductName() + " Provider";
            }

            UnsafeNativeMethods.FWPM_PROVIDER0 provider0 = new UnsafeNativeMethods.FWPM_PROVIDER0();
            provider0.providerKey = provider.Key;
            provider0.displayData.name = provider.Name;
            provider0.displayData.description = provider.Description;

            UnsafeNativeMethods.FwpmProviderAdd0(this.handle, ref provider0, securityDescriptor: null).ToHRESULT().ThrowIfFailed();

            // A failed add throws before this line, so the provider is left unsealed.
            provider.Seal(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddSubLayer(WfpProvider provider, SubLayer subLayer)
        {
            this.ThrowIfNotSealed();
            provider.ThrowIfNotSealed();
            subLayer.ThrowIfSealed();

            if (subLayer.Name == null)
            {
                subLayer.Name = GetType().Assembly.GetProductName() + " Layer";
            }

            // The native sub-layer takes the provider key as a pointer, so the GUID bytes are
            // copied to unmanaged memory that lives until FwpmSubLayerAdd0 returns and is disposed
            // at the end of the using block.
            using (var providerKey = MemoryReference.Create(provider.Key.ToByteArray()))
            {
                UnsafeNativeMethods.FWPM_SUBLAYER0 subLayer0 = new UnsafeNativeMethods.FWPM_SUBLAYER0();
                subLayer0.subLayerKey = subLayer.Key;
                subLayer0.displayData.name = subLayer.Name;
                subLayer0.displayData.description = subLayer.Description;
                subLayer0.providerKey = providerKey;
                // The Weight setter limits values to 0..65535, so this cast does not truncate;
                // 40000 stays 40000.
                subLayer0.weight = (ushort)subLayer.Weight;

                UnsafeNativeMethods.FwpmSubLayerAdd0(this.handle, ref subLayer0, securityDescriptor: null).ToHRESULT().ThrowIfFailed();
            }

            // Sealing records this session and the provider, and AddFilter later reads that
            // provider for its key.
            subLayer.Seal(this, provider);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddFilter(SubLayer subLayer, Filter filter)
        {
            this.ThrowIfNotSealed();
            subLayer.ThrowIfNotSealed();
            filter.ThrowIfSealed();

            if (filter.Name == null)
            {
                filter.Name = GetType().Assembly.GetProductName() + " Filter";
            }

            using (var providerKey = MemoryReference.Create(subLayer.Provider.Key.ToByteArray()))
            {
                UnsafeNativeMethods.FWPM_FILTER0 filter0 = new UnsafeNativeMethods.FWPM_FILTER0();

                filter0.filterKey = filter.Key;
                filter0.displayData.name = filter.Name;
                filter0.displayData.description = filter.Description;
                filter0.providerKey = providerKey;
                filter0.layerKey = UnsafeNativeMethods.GetLayerGuid(filter.Layer);
                filter0.subLayerKey = subLayer.Key;
                filter.Weight.GetValue(ref filter0.weight);

                FwpmConditionPtr conditionPtr = null;

                try
                {
                    // With no condition, numFilterConditions stays 0 and filterCondition stays the
                    // null pointer of the default structure.
                    if (filter.Condition != null)
                    {
                        conditionPtr = filter.Condition.CreateConditionPtr();
                        filter0.numFilterConditions = (uint)conditionPtr.Count;
                        filter0.filterCondition = conditionPtr.Address;
                    }

                    // ConvertToUInt32 throws for actions other than Block and Permit before the
                    // native add, and the finally block still frees the condition memory.
                    filter0.action = new UnsafeNativeMethods.FWPM_ACTION0()
                    {
                        type = ConvertToUInt32(filter.Action)
                    };

                    ulong filterId;
                    // The engine-assigned id is discarded; DeleteFilter finds the filter by its
                    // key instead.
                    UnsafeNativeMethods.FwpmFilterAdd0(this.handle, ref filter0, securityDescriptor: null, id: out filterId).ToHRESULT().ThrowIfFailed();

                    filter.Seal(this);
                }
                finally
                {
                    // The condition block is freed whether or not the add succeeded, and only
                    // after the native call has read it.
                    conditionPtr?.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeleteFilter(Filter filter)
        {
            ThrowIfNotSealed();

            filter.ThrowIfNotSealed();

            System.Guid filterKey = filter.Key;

            // The key is copied to a local because the native call takes it by reference.
            UnsafeNativeMethods.FwpmFilterDeleteByKey0(this.handle, ref filterKey).ToHRESULT().ThrowIfFailed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool IsSealed()
        {
            // Only whether a handle object exists decides sealing, not whether that handle is
            // valid.
            return this.handle != null;
        }

        /// <summary>
        /// Closes the resource.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Closes the engine handle but leaves the field set, so the session still reports
            // sealed afterwards; without a prior Open nothing happens.
            if (this.handle != null)
            {
                this.handle.Dispose();
            }
        }
    }
}
