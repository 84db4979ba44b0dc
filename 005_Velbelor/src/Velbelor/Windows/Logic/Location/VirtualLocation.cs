/*
 * Immutable title and code plus a mutable country describe a location that may contain nested
 * child locations, forming a tree. Identity is defined by title and code alone, so lookups such as
 * Children.Contains match by those two values.
 */
using System;
using System.Collections.Generic;
using Foundation.Common;

namespace Velbelor.Windows.Logic.Location
{
    public class VirtualLocation : IEquatable<VirtualLocation>
    {
        private readonly string _title;
        private readonly string _code;
        private string _country;
        private readonly ICollection<VirtualLocation> _children;

        public VirtualLocation(string title, string code, string country = null, ICollection<VirtualLocation> children = null)
        {
            Guard.VerifyArgumentNotNullOrEmpty(title, "title");
            Guard.VerifyArgumentNotNull(code, "code");

            _title = title;
            _code = code;
            // A null country is stored as an empty string, so readers never see null here.
            Country = country ?? string.Empty;
            // A missing children collection becomes an empty list, so tree walks can check Count
            // without null checks.
            _children = children ?? new List<VirtualLocation>();
        }

        public string Title
        {
            get { return _title; }
        }

        public string Code
        {
            get { return _code; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public ICollection<VirtualLocation> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Country and Children are ignored; two nodes with the same title and code are equal even
        /// if their subtrees differ.
        /// </summary>
        public bool Equals(VirtualLocation other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(Title, other.Title) &&
                   string.Equals(Code, other.Code);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type must match, so an instance of a derived type never equals a base
            // instance.
            return obj.GetType() == GetType() &&
                   Equals((VirtualLocation) obj);
        }

        /// <summary>
        /// Combines only Title and Code, matching Equals so equal locations hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = Title != null ? Title.GetHashCode() : 0;
                result = (result*397) ^ (Code != null ? Code.GetHashCode() : 0);
                return result;
            }
        }
    }
}
