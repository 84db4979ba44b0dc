/*
 * Holds one analytic event and renders it as a single string through a format template fetched by
 * index. Only ClientId and Description are settable; the other six values are computed on every
 * read, Version always returning 1 and the rest coming from Utility or indexed string lookups.
 * ToString passes all eight values by position, so the order of its argument array must match the
 * placeholders in the template.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.Analytics.Data
{
    internal sealed class CommonEventPostData
    {
        private string clientId;
        private string description;

        private int Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Fixed at 1 for every event and supplied as the first format argument.
                return 1;
            }
        }

        private string TrackingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Read from Utility on each call rather than cached, so a change there shows up in
                // the next formatted event.
                return Foundation.Vpn.VelbeLor.Utility.AnalyticsTrackingId;
            }
        }

        internal string ClientId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.clientId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.clientId = value;
            }
        }

        private string EventCategory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3244);
            }
        }

        private string AppVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Like TrackingId, taken from Utility each time ToString runs.
                return Foundation.Vpn.VelbeLor.Utility.AppVersion;
            }
        }

        private string EventAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3282);
            }
        }

        internal string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.description;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.description = value;
            }
        }

        private string HitType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3328);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Arguments are matched by position: Version is {0}, TrackingId {1}, ClientId {2},
            // HitType {3}, EventCategory {4}, AppVersion {5}, EventAction {6} and Description {7},
            // so reordering the array changes the output. InvariantCulture keeps the number
            // formatting of Version independent of the user's locale, and a null ClientId or
            // Description is rendered by string.Format as an empty string.
            return string.Format(
                CultureInfo.InvariantCulture,
                MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(3352),
                new object[]
                {
                    this.Version,
                    this.TrackingId,
                    this.ClientId,
                    this.HitType,
                    this.EventCategory,
                    this.AppVersion,
                    this.EventAction,
                    this.Description
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommonEventPostData()
        {
            GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO.DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA.MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO();
        }
    }
}
