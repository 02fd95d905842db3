// Stand-in for QualeliaSnmpLib.QualeliaSnmpOid of the maker's SNMP library: an object identifier as its arcs.
using System;
using System.Linq;

namespace QualeliaSnmpLib
{
    public class QualeliaSnmpOid : IEquatable<QualeliaSnmpOid>
    {
        readonly uint[] arcs;

        /// <summary>An OID (or, with one arc, a relative OID) made of the given arcs.</summary>
        public QualeliaSnmpOid(params uint[] arcs)
        {
            this.arcs = (uint[])(arcs ?? new uint[0]).Clone();
        }

        /// <summary>Parses the dotted form, e.g. "1.3.6.1.4.1".</summary>
        public QualeliaSnmpOid(string dotted)
        {
            arcs = dotted.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
        }

        /// <summary>The parent OID extended by one arc.</summary>
        public QualeliaSnmpOid(QualeliaSnmpOid parent, uint subId)
        {
            arcs = parent.arcs.Concat(new[] { subId }).ToArray();
        }

        /// <summary>Number of arcs.</summary>
        public int Count { get { return arcs.Length; } }

        public uint this[int index] { get { return arcs[index]; } }

        public uint GetLeastSignificantSubId()
        {
            return arcs.Length == 0 ? 0 : arcs[arcs.Length - 1];
        }

        /// <summary>The OID relative to a prefix: its arcs after those of the prefix (the OID itself when it doesn't start with the prefix).</summary>
        public static QualeliaSnmpOid operator -(QualeliaSnmpOid oid, QualeliaSnmpOid prefix)
        {
            if (prefix == null || prefix.arcs.Length > oid.arcs.Length || !oid.arcs.Take(prefix.arcs.Length).SequenceEqual(prefix.arcs))
                return oid;
            return new QualeliaSnmpOid(oid.arcs.Skip(prefix.arcs.Length).ToArray());
        }

        public override string ToString()
        {
            return string.Join(".", arcs);
        }

        public bool Equals(QualeliaSnmpOid other)
        {
            return other != null && arcs.SequenceEqual(other.arcs);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as QualeliaSnmpOid);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
