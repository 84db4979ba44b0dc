/*
 * Defines two connection events for path roundtrip measurements: a failed event built from a
 * ConnectionInitiatedEvent, and a complete event built from that failed event plus the hosts
 * pinged in each direction. The failed event derives its connection age from its measured and
 * initiated UTC times. The complete event copies that age once, when it is constructed, and stamps
 * it on every host report. Each Payload puts the event's own fields into an immutable dictionary,
 * then merges in the base connection payload.
 */
using Velbelor.Windows.Interface.ReportingEvents;
using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor.Gpr;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
namespace GprReportingEvents {
    internal sealed class PathRoundtripCompleteEvent : ConnectionEvent, IGprEvent {
        private readonly ICollection<PingedHost> fromHostsPinged;
        private readonly ICollection<PingedHost> toHostsPinged;
        /// <summary>
        /// Milliseconds taken from the failed event at construction; later writes through the
        /// setter change the age used by every host report.
        /// </summary>
        private long connectionAge;
        private double timeoutAfter;
        private VpnProtocol protocol;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PathRoundtripCompleteEvent(PathRoundtripFailedEvent a, ICollection<PingedHost> b, ICollection<PingedHost> d) : base(a) {
            Guard.ThrowIfNullArgument(a, "connectionEvent");
            fromHostsPinged = Guard.VerifyArgumentNotNull(b, "fromHostsPinged");
            toHostsPinged = Guard.VerifyArgumentNotNull(d, "toHostsPinged");
            // This is a snapshot: if MeasuredAtUtc on the source event changes afterwards, this
            // value does not follow it.
            ConnectionAge = a.ConnectionAge;
        }
        public ICollection<PingedHost> FromHostsPinged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return fromHostsPinged;
            }
        }
        public ICollection<PingedHost> ToHostsPinged {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return toHostsPinged;
            }
        }
        public long ConnectionAge {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return connectionAge;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                connectionAge = value;
            }
        }
        public double TimeoutAfter {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return timeoutAfter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                timeoutAfter = value;
            }
        }
        public VpnProtocol Protocol {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return protocol;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                protocol = value;
            }
        }
        public override string EventName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return "PathRoundtripComplete";
            }
        }
        public IDictionary<string, object> Payload {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The array is rebuilt on every read, with from-hosts first and then to-hosts; for
                // example, 2 from-hosts and 3 to-hosts give 5 reports, and the first two are the
                // from-hosts.
                HostPingReport[] hosts = FromHostsPinged.Select(CreateFromHostReport).Concat(ToHostsPinged.Select(CreateToHostReport)).ToArray();
                ImmutableDictionary<string, object>.Builder R = ImmutableDictionary.CreateBuilder<string, object>();
                R.Add("connectionAge", ConnectionAge);
                R.Add("timeoutAfter", TimeoutAfter);
                R.Add("hosts", hosts);
                R.Add("protocol", Protocol);
                // The base entries are merged last; if the base payload has one of these four keys
                // with a different value, the builder throws ArgumentException.
                R.AddRange(base.Payload);
                return R.ToImmutable();
            }
        }
        /// <summary>
        /// Pairs one pinged host with the current ConnectionAge, so every report in a payload
        /// carries the same age.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HostPingReport CreateFromHostReport(PingedHost a) {
            return new HostPingReport(a, ConnectionAge);
        }
        /// <summary>
        /// Builds a to-host report in the same way as a from-host report, using the same
        /// ConnectionAge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HostPingReport CreateToHostReport(PingedHost a) {
            return new HostPingReport(a, ConnectionAge);
        }
    }
    internal sealed class PathRoundtripFailedEvent : ConnectionEvent, IGprEvent {
        private DateTime measuredAtUtc;
        private VpnProtocol protocol;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PathRoundtripFailedEvent(ConnectionInitiatedEvent a) : base((ConnectionEvent)a) {
            // The initiation time is copied so that ConnectionAge can be measured against
            // MeasuredAtUtc.
            InitiatedAtUtc = a.InitiatedAtUtc;
        }
        public DateTime MeasuredAtUtc {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return measuredAtUtc;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                measuredAtUtc = value;
            }
        }
        /// <summary>
        /// Computed on each read rather than stored, so it follows any later change to
        /// MeasuredAtUtc.
        /// </summary>
        public long ConnectionAge {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The cast truncates the fraction; for example, a start at 10:00:00.000 and a
                // measurement 1250.7 ms later give an age of 1250.
                return (long)(MeasuredAtUtc - InitiatedAtUtc).TotalMilliseconds;
            }
        }
        public VpnProtocol Protocol {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return protocol;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                protocol = value;
            }
        }
        public override string EventName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return "PathRoundtripFailed";
            }
        }
        public IDictionary<string, object> Payload {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                ImmutableDictionary<string, object>.Builder R = ImmutableDictionary.CreateBuilder<string, object>();
                R.Add("connectionAge", ConnectionAge);
                R.Add("protocol", Protocol);
                // Base entries are merged after connectionAge and protocol, so a base key that
                // clashes with either one and has a different value makes the builder throw.
                R.AddRange(base.Payload);
                return R.ToImmutable();
            }
        }
    }
}
