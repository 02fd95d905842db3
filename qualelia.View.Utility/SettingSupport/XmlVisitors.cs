/*
 * Saves a settings tree as nested xml and loads it back. SaveToXmlVisitor adds an element per
 * visited value, with a fresh visitor on each new element for sub settings and lists.
 * LoadFromXmlVisitor finds each value's element by name and either parses it through ValueText or
 * recurses into it. It keeps the current value when the element is missing or cannot be parsed.
 * UserString values save and load themselves.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Utility.SettingSupport
{
    /// <summary>Writes visited values as child elements of an xml node.</summary>
    public class SaveToXmlVisitor : Visitor
    {
        readonly XmlNode xmlOut;

        public SaveToXmlVisitor(XmlNode xmlOut)
        {
            this.xmlOut = xmlOut;
        }

        public override void Visit<T>(string name, ref T value)
        {
            // A null value is neither settings nor UserString and is written as an empty element.
            if (value is Settings s)
                VisitSubSettings(name, s);
            else if (value is UserString us)
                us.SaveToXml(xmlOut, name);
            else
                xmlOut.AddElement(name, ValueText.ToText(value));
        }

        public override void VisitSubSettings(string name, Settings settings)
        {
            XmlElement el = xmlOut.AddElement(name);
            // A null sub settings object still leaves an empty element.
            settings?.VisitAll(new SaveToXmlVisitor(el));
        }

        public override List<T> VisitList<T>(string listName, string itemName, List<T> list)
        {
            XmlElement el = xmlOut.AddElement(listName);
            var sub = new SaveToXmlVisitor(el);
            if (list != null)
                foreach (T item in list)
                {
                    // Copied to a local because a foreach variable cannot be passed by ref.
                    T v = item;
                    sub.Visit(itemName, ref v);
                }
            return list;
        }

        protected override void VisitEnumValue(string name, ref object value, Type enumType)
        {
            // Saved by name; a value with no single name, e.g. an undefined number, falls back to
            // ToString.
            xmlOut.AddElement(name, value == null ? string.Empty : Enum.GetName(enumType, value) ?? value.ToString());
        }
    }

    /// <summary>
    /// Reads visited values from the child elements of an xml node; values without element keep
    /// their current value. With Backward set, sub settings and list items read the older layout
    /// through <see cref="Settings.LoadFromXmlBackward"/>.
    /// </summary>
    public class LoadFromXmlVisitor : Visitor
    {
        readonly XmlNode xmlIn;

        public LoadFromXmlVisitor(XmlNode xmlIn)
        {
            this.xmlIn = xmlIn;
        }

        public bool Backward { get; set; }

        void Load(Settings s, XmlNode node)
        {
            if (Backward) s.LoadFromXmlBackward(node);
            else s.VisitAll(new LoadFromXmlVisitor(node));
        }

        public override void Visit<T>(string name, ref T value)
        {
            // The indexer takes the first child element of that name.
            XmlNode node = xmlIn?[name];
            if (node == null)
                return;
            if (value is Settings s || typeof(Settings).IsAssignableFrom(typeof(T)))
            {
                // A null settings value is created first, which needs a public parameterless
                // constructor.
                if (value == null) value = (T)Activator.CreateInstance(typeof(T));
                Load((Settings)(object)value, node);
            }
            else if (typeof(T) == typeof(UserString))
            {
                var us = (value as UserString) ?? UserString.FromString(string.Empty);
                us.LoadFromXml(node);
                value = (T)(object)us;
            }
            else if (ValueText.TryParse(node.InnerText, typeof(T), out object v))
            {
                value = (T)v;
            }
        }

        public override void VisitSubSettings(string name, Settings settings)
        {
            XmlNode node = xmlIn?[name];
            if (node != null && settings != null)
                Load(settings, node);
        }

        public override List<T> VisitList<T>(string listName, string itemName, List<T> list)
        {
            XmlNode node = xmlIn?[listName];
            if (node == null)
                return list;
            // A present list element replaces the whole list. Children with another name and items
            // that cannot be parsed are dropped, so items "1" and "a" read into an int list give
            // just 1.
            var result = new List<T>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name != itemName)
                    continue;
                if (typeof(Settings).IsAssignableFrom(typeof(T)))
                {
                    // Unlike Visit, nonpublic constructors are accepted here.
                    var item = (Settings)Activator.CreateInstance(typeof(T), true);
                    Load(item, child);
                    result.Add((T)(object)item);
                }
                else if (typeof(T) == typeof(UserString))
                {
                    UserString us = UserString.FromString(string.Empty);
                    us.LoadFromXml(child);
                    result.Add((T)(object)us);
                }
                else if (ValueText.TryParse(child.InnerText, typeof(T), out object v))
                    result.Add((T)v);
            }
            return result;
        }

        protected override void VisitEnumValue(string name, ref object value, Type enumType)
        {
            // Numbers are tried first, so "2" sets value 2 even if no member has it. A name must
            // match a defined member exactly, otherwise the value stays.
            string text = xmlIn?[name]?.InnerText;
            if (string.IsNullOrEmpty(text))
                return;
            if (long.TryParse(text, out long n))
                value = Enum.ToObject(enumType, n);
            else if (Enum.IsDefined(enumType, text))
                value = Enum.Parse(enumType, text);
        }
    }
}
