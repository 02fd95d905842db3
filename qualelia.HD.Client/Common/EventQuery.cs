/*
 * Models a query on an event store as a tree of expression nodes stored as XML. Each node writes
 * its own element, and QueryExpression.LoadFromXml picks the node class from the element name, so
 * both directions must use the same names. GetVariables collects the live VariableExpression
 * objects through Collect. The caller fills their Value, and ResolveVariables then swaps each one
 * for a copy of that value through Resolve. BinaryOperator.Evaluate compares two values.
 * EventQuery and MultiEventQuery compare by their XML text, and MultiEventQuery bundles several
 * queries with one range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace qualelia.HD.Common
{
    /// <summary>
    /// One query on an event store: the event (or events) to select and a condition on their fields.
    /// </summary>
    [Serializable]
    public class EventQuery
    {
        /// <summary>
        /// The order matters: DisplayAsText treats every member from Sub onward as a text test, so
        /// the six comparisons must stay first.
        /// </summary>
        public enum OperatorType { Eq, NEq, Gt, GtEq, Lt, LtEq, Sub, NotSub, IsSub, NotIsSub, HasSub, NotHasSub }
        public enum FieldType { Float, Text }
        public enum GroupType { And, Or }
        public enum AggregateType { Sub, All, Any, Avg, Min, Max, Count }

        /// <summary>Every node of a query.</summary>
        [Serializable]
        public abstract class QueryExpression
        {
            /// <summary>
            /// Each node copies itself and its children, so a cloned query shares no nodes with the
            /// original.
            /// </summary>
            public abstract QueryExpression Clone();
            public abstract void SaveToXml(XmlWriter w);
            /// <summary>
            /// The default does nothing, which suits leaf nodes. Nodes that can hold a variable
            /// override it to walk their children and add each VariableExpression they reach.
            /// </summary>
            internal virtual void Collect(List<VariableExpression> vars) { }
            /// <summary>
            /// The default does nothing. Composite nodes pass the call on, and BinaryExpression
            /// does the actual substitution on its right side.
            /// </summary>
            internal virtual void Resolve() { }

            /// <summary>
            /// A null node or an unknown element name gives null, and callers use that to skip the
            /// child. A Variable element keeps its entered value in its own Type and Value
            /// attributes, so ValueExpression.Load reads it from the same node.
            /// </summary>
            public static QueryExpression LoadFromXml(XmlNode node)
            {
                if (node == null) return null;
                switch (node.Name)
                {
                    case "Binary": return BinaryExpression.Load(node);
                    case "Group": return GroupExpression.Load(node);
                    case "Field": return new FieldExpression(ParseType(node), XmlAttr.Str(node, "Name", ""));
                    case "Value": return ValueExpression.Load(node);
                    case "Variable": return new VariableExpression(XmlAttr.Str(node, "Name", ""), ValueExpression.Load(node));
                    case "Aggregate": return AggregateExpression.Load(node);
                    case "Event": return new EventExpression(XmlAttr.Str(node, "Store", ""), XmlAttr.Str(node, "Id", ""));
                    case "Events": return MultiEventExpression.Load(node);
                    case "Sub": return SubExpression.Load(node);
                }
                return null;
            }

            /// <summary>
            /// Only the exact text "Text" selects a text field. A missing or other Type, including
            /// "Float", gives Float.
            /// </summary>
            internal static FieldType ParseType(XmlNode node)
            {
                return XmlAttr.Str(node, "Type", "Float") == "Text" ? FieldType.Text : FieldType.Float;
            }

            /// <summary>
            /// Skips whitespace, comments and other non-element nodes and parses the first element
            /// child. It returns null when there is none, or when that element's name is unknown.
            /// </summary>
            internal static QueryExpression FirstChild(XmlNode node)
            {
                foreach (XmlNode c in node.ChildNodes)
                    if (c.NodeType == XmlNodeType.Element) return LoadFromXml(c);
                return null;
            }

            public override string ToString()
            {
                return GetType().Name;
            }
        }

        /// <summary>A condition that can stand in a group.</summary>
        [Serializable]
        public abstract class GroupableExpression : QueryExpression
        {
        }

        [Serializable]
        public class EventExpression : QueryExpression
        {
            public string StoreName = "";
            public string Id = "";

            public EventExpression() { }
            public EventExpression(string storeName, string id) { StoreName = storeName; Id = id; }

            public override QueryExpression Clone() { return new EventExpression(StoreName, Id); }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Event");
                w.WriteAttributeString("Store", StoreName ?? "");
                w.WriteAttributeString("Id", Id ?? "");
                w.WriteEndElement();
            }

            /// <summary>
            /// A store-qualified id such as "Store\Id", or just the id when no store is set.
            /// </summary>
            public override string ToString() { return string.IsNullOrEmpty(StoreName) ? Id : StoreName + "\\" + Id; }
        }

        /// <summary>Several events, their ids grouped by store.</summary>
        [Serializable]
        public class MultiEventExpression : QueryExpression
        {
            /// <summary>
            /// Maps a store name to the ids of the events selected in it.
            /// </summary>
            public Dictionary<string, List<string>> IdsPerStore = new Dictionary<string, List<string>>();

            public override QueryExpression Clone()
            {
                MultiEventExpression m = new MultiEventExpression();
                // The id lists are copied, so editing the clone does not change the original.
                foreach (var p in IdsPerStore) m.IdsPerStore.Add(p.Key, new List<string>(p.Value));
                return m;
            }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Events");
                // The grouping is flattened on save: one Event element per id, repeating its store
                // each time.
                foreach (var p in IdsPerStore)
                    foreach (string id in p.Value)
                    {
                        w.WriteStartElement("Event");
                        w.WriteAttributeString("Store", p.Key);
                        w.WriteAttributeString("Id", id);
                        w.WriteEndElement();
                    }
                w.WriteEndElement();
            }

            internal static MultiEventExpression Load(XmlNode node)
            {
                MultiEventExpression m = new MultiEventExpression();
                // Load regroups the elements by their Store attribute. For example, elements A/1,
                // B/2, A/3 give {A: [1, 3], B: [2]}. Repeated ids are kept as they come.
                foreach (XmlNode c in node.SelectNodes("Event"))
                {
                    string store = XmlAttr.Str(c, "Store", "");
                    List<string> ids;
                    if (!m.IdsPerStore.TryGetValue(store, out ids))
                        m.IdsPerStore.Add(store, ids = new List<string>());
                    ids.Add(XmlAttr.Str(c, "Id", ""));
                }
                return m;
            }
        }

        [Serializable]
        public class FieldExpression : QueryExpression
        {
            public string FieldName = "";
            public FieldType Type;

            public FieldExpression() { }
            public FieldExpression(FieldType type, string fieldName) { FieldName = fieldName; Type = type; }

            public override QueryExpression Clone() { return new FieldExpression(Type, FieldName); }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Field");
                w.WriteAttributeString("Name", FieldName ?? "");
                w.WriteAttributeString("Type", Type.ToString());
                w.WriteEndElement();
            }

            /// <summary>
            /// Two fields are equal when name and type match. GetHashCode combines the same two
            /// values, so equal fields hash alike.
            /// </summary>
            public override bool Equals(object obj)
            {
                FieldExpression o = obj as FieldExpression;
                return o != null && o.FieldName == FieldName && o.Type == Type;
            }

            public override int GetHashCode() { return (FieldName ?? "").GetHashCode() ^ (int)Type; }

            public override string ToString() { return FieldName; }
        }

        [Serializable]
        public class ValueExpression : QueryExpression
        {
            public FieldType Type;
            public float Float;
            public string Text = "";

            public ValueExpression() { }
            public ValueExpression(float value) { Type = FieldType.Float; Float = value; }
            public ValueExpression(string value) { Type = FieldType.Text; Text = value; }

            /// <summary>
            /// A shallow copy is enough here: Type and Float are value types and Text is an
            /// immutable string.
            /// </summary>
            public override QueryExpression Clone() { return (ValueExpression)MemberwiseClone(); }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Value");
                WriteValue(w);
                w.WriteEndElement();
            }

            internal void WriteValue(XmlWriter w)
            {
                w.WriteAttributeString("Type", Type.ToString());
                // A float is written in round-trip ("R") form with the invariant culture. Text is
                // written as is, with null as empty.
                if (Type == FieldType.Float) w.WriteAttributeString("Value", Float.ToString("R", CultureInfo.InvariantCulture));
                else w.WriteAttributeString("Value", Text ?? "");
            }

            internal static ValueExpression Load(XmlNode node)
            {
                if (ParseType(node) == FieldType.Text) return new ValueExpression(XmlAttr.Str(node, "Value", ""));
                // Any type other than Text is read as a float, defaulting to 0 when the Value
                // attribute is missing.
                return new ValueExpression(XmlAttr.Float(node, "Value", 0f));
            }

            /// <summary>
            /// Formats with the current culture for display, unlike the invariant form written to
            /// XML.
            /// </summary>
            public override string ToString() { return Type == FieldType.Float ? Float.ToString(CultureInfo.CurrentCulture) : Text; }
        }

        /// <summary>A value the user enters when the query runs; Value holds the entry.</summary>
        [Serializable]
        public class VariableExpression : QueryExpression
        {
            public string Name = "";
            public ValueExpression Value;

            /// <summary>
            /// Starts with an empty entry of the requested type: 0 for a float, "" for text.
            /// </summary>
            public VariableExpression(string name, FieldType type)
            {
                Name = name;
                Value = type == FieldType.Float ? new ValueExpression(0f) : new ValueExpression("");
            }

            public VariableExpression(string name, ValueExpression value) { Name = name; Value = value; }

            /// <summary>
            /// The variable's type is the type of its current value, so assigning a value of the
            /// other type changes it.
            /// </summary>
            public FieldType Type { get { return Value.Type; } }

            public override QueryExpression Clone() { return new VariableExpression(Name, (ValueExpression)Value.Clone()); }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Variable");
                w.WriteAttributeString("Name", Name ?? "");
                Value.WriteValue(w);
                w.WriteEndElement();
            }

            /// <summary>
            /// Adds itself, not a copy, so a caller that sets Value on the returned object changes
            /// this query.
            /// </summary>
            internal override void Collect(List<VariableExpression> vars) { vars.Add(this); }
        }

        /// <summary>A sub-query whose result an aggregate combines.</summary>
        [Serializable]
        public class SubExpression : QueryExpression
        {
            /// <summary>
            /// The event the sub-query reads, the field whose values it yields, and an optional
            /// condition on that event's fields.
            /// </summary>
            public EventExpression Event = new EventExpression();
            public FieldExpression Field = new FieldExpression();
            public GroupableExpression Expression;

            public override QueryExpression Clone()
            {
                return new SubExpression
                {
                    Event = (EventExpression)Event.Clone(),
                    Field = (FieldExpression)Field.Clone(),
                    Expression = Expression == null ? null : (GroupableExpression)Expression.Clone()
                };
            }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Sub");
                Event.SaveToXml(w);
                Field.SaveToXml(w);
                if (Expression != null) Expression.SaveToXml(w);
                w.WriteEndElement();
            }

            internal static SubExpression Load(XmlNode node)
            {
                SubExpression s = new SubExpression();
                foreach (XmlNode c in node.ChildNodes)
                {
                    QueryExpression e = LoadFromXml(c);
                    // Each child goes to the slot matching its node class. A later child of the
                    // same kind overwrites an earlier one, and other children are ignored.
                    if (e is EventExpression) s.Event = (EventExpression)e;
                    else if (e is FieldExpression) s.Field = (FieldExpression)e;
                    else if (e is GroupableExpression) s.Expression = (GroupableExpression)e;
                }
                return s;
            }

            internal override void Collect(List<VariableExpression> vars) { if (Expression != null) Expression.Collect(vars); }
            internal override void Resolve() { if (Expression != null) Expression.Resolve(); }
        }

        [Serializable]
        public class AggregateExpression : QueryExpression
        {
            public AggregateType Type;
            public SubExpression Expression = new SubExpression();

            /// <summary>
            /// Copies the aggregate type and deep-copies the sub-query.
            /// </summary>
            public override QueryExpression Clone() { return new AggregateExpression { Type = Type, Expression = (SubExpression)Expression.Clone() }; }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Aggregate");
                w.WriteAttributeString("Type", Type.ToString());
                Expression.SaveToXml(w);
                w.WriteEndElement();
            }

            internal static AggregateExpression Load(XmlNode node)
            {
                AggregateExpression a = new AggregateExpression();
                AggregateType t;
                // An unknown or missing Type leaves the aggregate at Sub, the first enum member.
                if (Enum.TryParse(XmlAttr.Str(node, "Type", ""), out t)) a.Type = t;
                // The first element child must be a Sub element; anything else gives an empty
                // SubExpression, so Expression is never null after loading.
                a.Expression = FirstChild(node) as SubExpression ?? new SubExpression();
                return a;
            }

            internal override void Collect(List<VariableExpression> vars) { Expression.Collect(vars); }
            internal override void Resolve() { Expression.Resolve(); }
        }

        [Serializable]
        public class BinaryOperator
        {
            public OperatorType Type;

            public BinaryOperator(OperatorType type) { Type = type; }

            /// <summary>Operators shown as words rather than symbols (the text tests).</summary>
            public static bool DisplayAsText(OperatorType type)
            {
                // Relies on the enum order: Sub, NotSub, IsSub, NotIsSub, HasSub and NotHasSub
                // come after the comparisons.
                return type >= OperatorType.Sub;
            }

            public static List<OperatorType> GetSupportedFloatTypes(ReaderFeature features)
            {
                // Float fields offer only the six comparisons.
                return new List<OperatorType> { OperatorType.Eq, OperatorType.NEq, OperatorType.Gt, OperatorType.GtEq, OperatorType.Lt, OperatorType.LtEq };
            }

            /// <summary>Text fields compare for (in)equality; the substring tests need a reader that supports them.</summary>
            public static List<OperatorType> GetSupportedTextTypes(ReaderFeature features)
            {
                List<OperatorType> l = new List<OperatorType> { OperatorType.Eq, OperatorType.NEq };
                // The six substring tests are offered only when the reader's feature flags include
                // TextSearch.
                if ((features & ReaderFeature.TextSearch) != 0)
                    l.AddRange(new[] { OperatorType.Sub, OperatorType.NotSub, OperatorType.IsSub, OperatorType.NotIsSub, OperatorType.HasSub, OperatorType.NotHasSub });
                return l;
            }

            /// <summary>Applies the operator to two values of the same field type.</summary>
            public bool Evaluate(ValueExpression left, ValueExpression right)
            {
                if (left.Type == FieldType.Float)
                {
                    // If the right value is not a float, b is NaN, so every comparison gives false
                    // except NEq, which gives true. For example, 5 Eq text gives false and 5 NEq
                    // text gives true.
                    float a = left.Float, b = right.Type == FieldType.Float ? right.Float : float.NaN;
                    switch (Type)
                    {
                        case OperatorType.Eq: return a == b;
                        case OperatorType.NEq: return a != b;
                        case OperatorType.Gt: return a > b;
                        case OperatorType.GtEq: return a >= b;
                        case OperatorType.Lt: return a < b;
                        case OperatorType.LtEq: return a <= b;
                    }
                    // The substring operators do not apply to floats and give false.
                    return false;
                }
                // Any left value that is not a float takes the text branch, and the right side's
                // Text is used whatever its type. A null text counts as empty.
                string s = left.Text ?? "", t = right.Text ?? "";
                switch (Type)
                {
                    case OperatorType.Eq: return s == t;
                    case OperatorType.NEq: return s != t;
                    // Ordering uses ordinal character codes, so "B" < "a" because 'B' (66) is less
                    // than 'a' (97).
                    case OperatorType.Gt: return string.CompareOrdinal(s, t) > 0;
                    case OperatorType.GtEq: return string.CompareOrdinal(s, t) >= 0;
                    case OperatorType.Lt: return string.CompareOrdinal(s, t) < 0;
                    case OperatorType.LtEq: return string.CompareOrdinal(s, t) <= 0;
                    // Sub is contains, IsSub is starts with, and HasSub is ends with, each with
                    // its negation; all are case-sensitive. An empty right text matches in all
                    // three, so the negated forms are false.
                    case OperatorType.Sub: return s.Contains(t);
                    case OperatorType.NotSub: return !s.Contains(t);
                    case OperatorType.IsSub: return s.StartsWith(t, StringComparison.Ordinal);
                    case OperatorType.NotIsSub: return !s.StartsWith(t, StringComparison.Ordinal);
                    case OperatorType.HasSub: return s.EndsWith(t, StringComparison.Ordinal);
                    case OperatorType.NotHasSub: return !s.EndsWith(t, StringComparison.Ordinal);
                }
                return false;
            }
        }

        /// <summary>Field (Left) compared (Operator) with a value, variable, field or aggregate (Right).</summary>
        [Serializable]
        public class BinaryExpression : GroupableExpression
        {
            /// <summary>
            /// Default condition: an empty field Eq the float 0.
            /// </summary>
            public FieldExpression Left = new FieldExpression();
            public BinaryOperator Operator = new BinaryOperator(OperatorType.Eq);
            public QueryExpression Right = new ValueExpression(0f);

            public override QueryExpression Clone()
            {
                // The operator is re-created, so the copy does not share it with the original.
                return new BinaryExpression { Left = (FieldExpression)Left.Clone(), Operator = new BinaryOperator(Operator.Type), Right = Right == null ? null : Right.Clone() };
            }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Binary");
                w.WriteAttributeString("Operator", Operator.Type.ToString());
                Left.SaveToXml(w);
                if (Right != null) Right.SaveToXml(w);
                w.WriteEndElement();
            }

            internal static BinaryExpression Load(XmlNode node)
            {
                BinaryExpression b = new BinaryExpression();
                OperatorType op;
                // An operator name that does not parse leaves Eq.
                if (Enum.TryParse(XmlAttr.Str(node, "Operator", ""), out op)) b.Operator = new BinaryOperator(op);
                // The first element child becomes Left and must be a Field, otherwise an empty
                // field is used. Every later element overwrites Right, so the last one wins; an
                // unknown element name sets Right to null.
                int i = 0;
                foreach (XmlNode c in node.ChildNodes)
                {
                    if (c.NodeType != XmlNodeType.Element) continue;
                    QueryExpression e = LoadFromXml(c);
                    if (i++ == 0) b.Left = e as FieldExpression ?? new FieldExpression();
                    else b.Right = e;
                }
                return b;
            }

            /// <summary>
            /// Only the right side can hold a variable; Left is always a field.
            /// </summary>
            internal override void Collect(List<VariableExpression> vars) { if (Right != null) Right.Collect(vars); }

            /// <summary>
            /// A variable on the right is replaced by a copy of its entered value, so the query
            /// then saves a Value element where the Variable stood and no longer reports that
            /// variable. Any other right node, such as an aggregate, resolves its own children.
            /// </summary>
            internal override void Resolve()
            {
                VariableExpression v = Right as VariableExpression;
                if (v != null) Right = v.Value.Clone();
                else if (Right != null) Right.Resolve();
            }
        }

        [Serializable]
        public class GroupExpression : GroupableExpression
        {
            public GroupType Type;
            public List<GroupableExpression> Expressions = new List<GroupableExpression>();

            public override QueryExpression Clone()
            {
                return new GroupExpression { Type = Type, Expressions = Expressions.Select(e => (GroupableExpression)e.Clone()).ToList() };
            }

            public override void SaveToXml(XmlWriter w)
            {
                w.WriteStartElement("Group");
                w.WriteAttributeString("Type", Type.ToString());
                foreach (GroupableExpression e in Expressions) e.SaveToXml(w);
                w.WriteEndElement();
            }

            internal static GroupExpression Load(XmlNode node)
            {
                GroupExpression g = new GroupExpression();
                // Only "Or" gives an Or group; a missing or other Type gives And.
                g.Type = XmlAttr.Str(node, "Type", "And") == "Or" ? GroupType.Or : GroupType.And;
                foreach (XmlNode c in node.ChildNodes)
                {
                    // Children that are not conditions (Binary or Group), or that fail to parse,
                    // are dropped.
                    GroupableExpression e = LoadFromXml(c) as GroupableExpression;
                    if (e != null) g.Expressions.Add(e);
                }
                return g;
            }

            internal override void Collect(List<VariableExpression> vars) { foreach (var e in Expressions) e.Collect(vars); }
            internal override void Resolve() { foreach (var e in Expressions) e.Resolve(); }
        }

        /// <summary>The single event selected; used when Events is null.</summary>
        public EventExpression Event = new EventExpression();
        /// <summary>Several events selected at once, or null.</summary>
        public MultiEventExpression Events;
        /// <summary>The condition, or null for all events.</summary>
        public GroupableExpression Expression;

        /// <summary>
        /// Deep copy: changes to the clone's expressions or variables do not reach the original.
        /// </summary>
        public EventQuery Clone()
        {
            return new EventQuery
            {
                Event = (EventExpression)Event.Clone(),
                Events = Events == null ? null : (MultiEventExpression)Events.Clone(),
                Expression = Expression == null ? null : (GroupableExpression)Expression.Clone()
            };
        }

        /// <summary>
        /// Returns the variables in tree order. They are the query's own objects: fill their Value
        /// and then call ResolveVariables.
        /// </summary>
        public List<VariableExpression> GetVariables()
        {
            List<VariableExpression> l = new List<VariableExpression>();
            if (Expression != null) Expression.Collect(l);
            return l;
        }

        /// <summary>Replaces every variable by the value entered for it.</summary>
        public void ResolveVariables()
        {
            if (Expression != null) Expression.Resolve();
        }

        public void SaveToXml(XmlWriter w)
        {
            w.WriteStartElement("Query");
            // When Events is set it is written instead of Event, so the single event is not saved
            // and reloads as the default.
            if (Events != null) Events.SaveToXml(w);
            else Event.SaveToXml(w);
            if (Expression != null) Expression.SaveToXml(w);
            w.WriteEndElement();
        }

        public string SaveToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                SaveToXml(w);
            return sb.ToString();
        }

        /// <summary>
        /// Takes the first matching element of each kind from the direct children; a later one of
        /// the same kind overwrites it. An Expression is kept only when it is a Binary or Group
        /// node.
        /// </summary>
        public static EventQuery LoadFromXml(XmlNode node)
        {
            EventQuery q = new EventQuery();
            foreach (XmlNode c in node.ChildNodes)
            {
                QueryExpression e = QueryExpression.LoadFromXml(c);
                if (e is EventExpression) q.Event = (EventExpression)e;
                else if (e is MultiEventExpression) q.Events = (MultiEventExpression)e;
                else if (e is GroupableExpression) q.Expression = (GroupableExpression)e;
            }
            return q;
        }

        /// <summary>
        /// Two queries are equal when they serialize to the same XML text. GetHashCode hashes that
        /// same text, so equal queries hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            EventQuery o = obj as EventQuery;
            return o != null && o.SaveToString() == SaveToString();
        }

        public override int GetHashCode()
        {
            return SaveToString().GetHashCode();
        }
    }

    /// <summary>
    /// A named set of event queries (a saved query) run together over one range.
    /// </summary>
    [Serializable]
    public class MultiEventQuery
    {
        public string Name;
        /// <summary>The folder path of the query in the query tree (merged folder names).</summary>
        public string Group;
        public List<EventQuery> Queries = new List<EventQuery>();
        public QueryRange Range = new QueryRange();

        public MultiEventQuery(string name, string group)
        {
            // A null name or group becomes empty, so FullName and SaveToXml always get strings.
            Name = name ?? "";
            Group = group ?? "";
        }

        public string FullName
        {
            // For example, Group "Plant\Line1" and Name "Stops" give "Plant\Line1\Stops".
            get { return string.IsNullOrEmpty(Group) ? Name : Group + "\\" + Name; }
        }

        public MultiEventQuery Clone()
        {
            MultiEventQuery m = new MultiEventQuery(Name, Group);
            // Queries are cloned one by one and the range is cloned, so the copy shares neither
            // with the original.
            m.Queries = Queries.Select(q => q.Clone()).ToList();
            m.Range = Range.Clone();
            return m;
        }

        public bool ContainsVariables()
        {
            // True as soon as one query has at least one variable.
            return Queries.Any(q => q.GetVariables().Count > 0);
        }

        public List<EventQuery.VariableExpression> GetVariables()
        {
            List<EventQuery.VariableExpression> l = new List<EventQuery.VariableExpression>();
            // Collects the live variable objects of all queries in order; fill them before calling
            // ResolveVariables.
            foreach (EventQuery q in Queries) l.AddRange(q.GetVariables());
            return l;
        }

        public void ResolveVariables()
        {
            foreach (EventQuery q in Queries) q.ResolveVariables();
        }

        /// <summary>
        /// withRange decides whether the Range element is written, so a query can be saved without
        /// its range.
        /// </summary>
        public void SaveToXml(XmlWriter w, bool withRange)
        {
            w.WriteStartElement("MultiQuery");
            w.WriteAttributeString("Name", Name);
            w.WriteAttributeString("Group", Group);
            if (withRange) Range.SaveToXml(w);
            foreach (EventQuery q in Queries) q.SaveToXml(w);
            w.WriteEndElement();
        }

        public static MultiEventQuery LoadFromXml(XmlNode node, bool ignoreRange)
        {
            MultiEventQuery m = new MultiEventQuery(XmlAttr.Str(node, "Name", ""), XmlAttr.Str(node, "Group", ""));
            // node["Range"] is the first direct child element named Range. Without one, or when
            // ignoreRange is set, the new default range stays.
            if (!ignoreRange && node["Range"] != null) m.Range = QueryRange.LoadFromXml(node["Range"]);
            foreach (XmlNode c in node.SelectNodes("Query"))
                m.Queries.Add(EventQuery.LoadFromXml(c));
            return m;
        }

        /// <summary>
        /// Queries are compared in list order, so the same queries in a different order are not
        /// equal. The range is compared only when compareRange is set.
        /// </summary>
        public bool Equals(MultiEventQuery other, bool compareRange)
        {
            if (other == null || other.Name != Name || other.Group != Group || other.Queries.Count != Queries.Count) return false;
            if (compareRange && !Range.Equals(other.Range)) return false;
            for (int i = 0; i < Queries.Count; i++)
                if (!Queries[i].Equals(other.Queries[i])) return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            // Object equality always includes the range.
            return Equals(obj as MultiEventQuery, true);
        }

        public override int GetHashCode()
        {
            // Hashes only FullName. Queries that are equal share Name and Group and so always hash
            // alike.
            return FullName.GetHashCode();
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
