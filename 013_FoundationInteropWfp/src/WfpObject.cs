/*
 * Base class for WFP objects that carry a display name and description and can be sealed. Each
 * subclass defines what sealed means through IsSealed. The Name and Description setters throw once
 * the object is sealed; otherwise they create the DisplayData on first use and update it
 * afterwards. ThrowIfSealed and ThrowIfNotSealed let subclasses guard operations that are only
 * valid before or after sealing. GetAppId turns a file path into a WFP application id through the
 * native API.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

using Foundation.Annotations;
using Foundation.Common.Interop;

#endregion

namespace Foundation.Interop.Wfp
{
    public abstract class WfpObject
    {
        #region Constructors & Destructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected WfpObject()
        {
        }

        #endregion

        /// <summary>
        /// Stays null until Name or Description is first set, so both getters return null until
        /// then.
        /// </summary>
        private DisplayData displayData;

        protected abstract bool IsSealed();

        #region Properties/Indexers/Events

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return displayData?.Name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ThrowIfSealed();
                // The first assignment creates the DisplayData; later ones change it in place.
                if (displayData == null)
                    displayData = new DisplayData(value);
                else
                    displayData.Name = value;
            }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return displayData?.Description;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ThrowIfSealed();
                // When nothing was set before, the DisplayData is built with the given value for
                // both constructor arguments.
                if (displayData == null)
                    displayData = new DisplayData(value, value);
                else
                    displayData.Description = value;
            }
        }

        protected DisplayData DisplayData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return displayData;
            }
        }

        #endregion

        #region Methods/Operators

        /// <summary>
        /// Calls FwpmGetAppIdFromFileName0, converts its Win32 error code to an HRESULT and throws
        /// if it reports failure, so a returned FwpmMemory always comes from a successful call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FwpmMemory GetAppId(string path)
        {
            Win32Error result = UnsafeNativeMethods.FwpmGetAppIdFromFileName0(path, out var appId);
            result.ToHRESULT().ThrowIfFailed();

            return appId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal void ThrowIfSealed()
        {
            // The exception message names the runtime type, such as WfpProvider.
            if (IsSealed())
                throw new InvalidOperationException(this.GetType().Name + " is already sealed");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal void ThrowIfNotSealed()
        {
            if (!IsSealed())
                throw new InvalidOperationException(this.GetType().Name + " must be sealed");
        }

        #endregion
    }
}
