/*
 * Wraps a view Guid as a string so it can be stored as settings and compared by value.
 */
using System;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class ViewGuidReference : Settings
    {
        public string Guid
        {
            get => guid;
            set => guid = value;
        }

        private string guid = string.Empty;

        public ViewGuidReference()
        {

        }   
        public ViewGuidReference(string guid)
        {
            this.guid = guid;
        }   

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("Guid", ref guid);
        }

        /// <summary>
        /// Null-safe: two null references are equal, and a null reference equals an instance whose
        /// Guid is null.
        /// </summary>
        public static bool operator ==(ViewGuidReference a, ViewGuidReference b)
        {
            return a?.Guid == b?.Guid;
        }

        public static bool operator !=(ViewGuidReference a, ViewGuidReference b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Objects of any other runtime type, subclasses included, are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ViewGuidReference) obj);
        }

        /// <summary>
        /// Matches Equals: equal Guid strings give equal hashes, and a null Guid hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return guid?.GetHashCode() ?? 0;
        }

        protected bool Equals(ViewGuidReference other)
        {
            // The comparison is ordinal and case-sensitive, so upper- and lower-case forms of one
            // Guid are different references.
            return string.Equals(guid, other.guid);
        }
    }
}
