/*
 * Event holding Section values: the constructor keeps what Check.NotNull returns for the given
 * array, and Sections returns that stored array itself, not a copy.
 */
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Events;

namespace Foundation.Vpn.ServiceDiscovery
{
    internal sealed class SectionsArrivedEvent : EventBase
    {
        private readonly Section[] sections;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SectionsArrivedEvent(Section[] sections)
        {
            this.sections = Check.NotNull(sections, nameof(sections));
        }

        public Section[] Sections => sections;
    }
}
