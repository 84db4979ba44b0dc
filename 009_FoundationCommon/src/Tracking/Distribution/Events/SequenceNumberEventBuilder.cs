using System;
using System.Collections.Generic;
using System.Threading;
using Foundation.Annotations;

namespace Foundation.Common.Tracking.Distribution.Events
{
    /// <summary>
    /// Numbers the events in the order they are tracked; the initial event starts the count again.
    /// </summary>
    public sealed class SequenceNumberEventBuilder : IEventBuilder
    {
        private readonly string initialEventName;
        private readonly string propertyName;
        private readonly long firstNumber;
        private long next;

        public SequenceNumberEventBuilder(string initialEventName, string propertyName)
            : this(initialEventName, propertyName, 1)
        {
        }

        public SequenceNumberEventBuilder(string initialEventName, string propertyName, long firstNumber)
        {
            this.initialEventName = Check.NotNull(initialEventName, nameof(initialEventName));
            this.propertyName = Check.NotNull(propertyName, nameof(propertyName));
            this.firstNumber = firstNumber;
            this.next = firstNumber;
        }

        public void Build(string eventName, IDictionary<string, object> properties)
        {
            Check.NotNull(properties, nameof(properties));

            if (string.Equals(eventName, this.initialEventName, StringComparison.Ordinal))
            {
                Interlocked.Exchange(ref this.next, this.firstNumber);
            }

            properties[this.propertyName] = Interlocked.Increment(ref this.next) - 1;
        }
    }
}
