/*
 * Describes an exclusion reason by its name, its trigger (unknown, manual or automatic) and an
 * optional detail text set only through an initializer. Record equality and hashing cover all
 * three values, while the shared AnyDetailComparer matches on name and trigger alone, so reasons
 * that differ only in detail count as equal. Serialization writes and restores only the name and
 * the trigger as integer, so a restored instance has a null detail. The static Empty instance
 * pairs an empty name with the Unknown trigger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using Foundation.Annotations;

namespace Foundation.Common
{
    [KnownType(typeof(ReasonTrigger))]
    [Serializable]
    [PublicAPI]
    public sealed record Reason : ISerializable, IEquatable<Reason>
    {
        /// <summary>
        /// Members carry implicit values 0, 1 and 2 in this order, and the serialization
        /// constructor restores them by casting an integer, so reordering them changes what stored
        /// data means.
        /// </summary>
        public enum ReasonTrigger
        {
            [PublicAPI]
            Unknown,
            [PublicAPI]
            Manual,
            [PublicAPI]
            Automatic
        }

        /// <summary>
        /// Compares by Trigger and an ordinal Name match and ignores Detail, so it fits
        /// dictionaries or sets where one entry per name and trigger is wanted.
        /// </summary>
        [PublicAPI]
        public static readonly IEqualityComparer<Reason> AnyDetailComparer = new Reason.EqualityComparer(); 

        [PublicAPI]
        public static readonly Reason Empty = new Reason(string.Empty, ReasonTrigger.Unknown);

        private readonly string _name;
        private readonly ReasonTrigger _trigger;
        /// <summary>
        /// Stays null unless set through the init accessor; neither public constructor assigns it.
        /// </summary>
        private readonly string _detail;

		/// <exception cref="CodedArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <remarks><para>Creates an instance of this class to specify the name of the
		/// reason and the trigger that causes the reason for automatic exclusion.  In
		/// the case of manual exclusion, <see cref="Reason.ReasonTrigger"/> is typically
		/// set to <see cref="Reason.ReasonTrigger.Unknown"/>.</para>
		/// 
		/// <para>Also see <see cref="Reason.Detail"/>.</para>
		/// </remarks>
		/// <param name="name">
		/// A reason name that identifies a reason for exclusion.
		/// </param>
		/// <param name="trigger">
		/// The trigger of the reason, indicating whether the exclusion is manual,
		/// automatic or whether the reason is unknown.
		/// </param>
		/// <seealso cref="Reason.ReasonTrigger"/>
		public Reason(string name, ReasonTrigger trigger)
        {
            // Rejects a null name up front, so Name is non-null for every instance built by this
            // constructor.
            Check.NotNull(name, nameof(name));
            _name = name;
			_trigger = trigger;
        }

        /// <summary>
        /// Reads back only the two values that GetObjectData writes; Detail is left null.
        /// </summary>
        private Reason(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            _name = serializationInfo.GetString("name");
            _trigger = (ReasonTrigger) serializationInfo.GetInt32("trigger");
        }

        /// <summary>Gets the name of a reason for exclusion.</summary>
        [PublicAPI]
        public string Name
        {
            get { return _name; }
        }

        [PublicAPI]
        public ReasonTrigger Trigger
        {
            get { return _trigger; }
        }

        [PublicAPI]
        public string Detail
        {
            get { return _detail; }
            init { _detail = value; }
        }

        public override string ToString()
        {
            return Name;
        }
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("name", Name);
            info.AddValue("trigger", Trigger);
        }
        /// <summary>
        /// Replaces the record's generated member printer so the output lists Name, Trigger and
        /// Detail in this order; the stack check guards deep recursion through nested printing.
        /// </summary>
        private bool PrintMembers(StringBuilder c)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            c.Append("Name = ");
            c.Append(Name);
            c.Append(", Trigger = ");
            c.Append(Trigger.ToString());
            c.Append(", Detail = ");
            c.Append(Detail);

            return true;
        }
        public override int GetHashCode()
        {
            // Each field is folded in by multiply-then-add, and unchecked lets the product wrap on
            // overflow instead of throwing; including _detail keeps this consistent with Equals
            // below.
            unchecked
            {
                int hashCode = EqualityContract.GetHashCode();
                hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_name);
                hashCode = (hashCode * -1521134295) + EqualityComparer<ReasonTrigger>.Default.GetHashCode(_trigger);
                hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_detail);
                return hashCode;
            }
        }

        public bool Equals(Reason? other)
        {
            // Two reasons are equal only when name, trigger and detail all match; same reference
            // short-circuits to true and null yields false.
            return ((object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(_name, other._name) && EqualityComparer<ReasonTrigger>.Default.Equals(_trigger, other._trigger) && EqualityComparer<string>.Default.Equals(_detail, other._detail)));
        }
        /// <summary>
        /// Copy constructor used by with-expressions, so a copy keeps the detail of its source
        /// unless the initializer replaces it.
        /// </summary>
        private Reason(Reason original)
        {
            _name = original._name;
            _trigger = original._trigger;
            _detail = original._detail;
        }

        private sealed class EqualityComparer : IEqualityComparer<Reason>
        {
            public bool Equals(Reason? c, Reason? e)
            {
                // Record equality handles the same instance and the both-null case here; a true
                // result also covers full matches including Detail.
                if (c == e) {
                    return true;
                }
                if (c == null) {
                    return false;
                }
                if (e == null) {
                    return false;
                }
                if (c.GetType() != e.GetType()) {
                    return false;
                }
                // Detail plays no part here, so Name "A" with detail "x" equals Name "A" with
                // detail "y" when both triggers match.
                return c.Trigger.Equals(e.Trigger) && c.Name.Equals(e.Name, StringComparison.Ordinal);    
            }

            public int GetHashCode(Reason c)
            {
                Check.NotNull(c, nameof(c));
                // Uses only Name and Trigger, matching Equals above, so values equal under this
                // comparer always share a hash code.
                return (c.Name.GetHashCode() * 397) ^ c.Trigger.GetHashCode();
            }
        }
    }
}
