using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.View.Utility.SettingSupport
{
    /// <summary>
    /// Base of a settings tree. A settings class lists its values once in VisitAll; the visitors
    /// then load, save, copy or map them (xml, property dictionaries).
    /// </summary>
    public abstract class Settings
    {
        public abstract void VisitAll(Visitor visitor);

        /// <summary>Writes all values as child elements of xmlOut.</summary>
        public virtual void SaveToXml(XmlNode xmlOut)
        {
            VisitAll(new SaveToXmlVisitor(xmlOut));
        }

        /// <summary>Writes all values as elements at the writer's position.</summary>
        public virtual void SaveToXml(XmlTextWriter xmlOut)
        {
            foreach (XmlNode child in ToXml().ChildNodes)
                child.WriteTo(xmlOut);
        }

        XmlElement ToXml()
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Settings");
            doc.AppendChild(root);
            SaveToXml(root);
            return root;
        }

        /// <summary>Whether other is of the same class and holds the same values.</summary>
        public bool HasEqualSettings(Settings other)
            => other != null && other.GetType() == GetType() && other.ToXml().InnerXml == ToXml().InnerXml;

        /// <summary>Reads all values from the child elements of xmlIn; missing values keep their current value.</summary>
        public virtual void LoadFromXml(XmlNode xmlIn)
        {
            if (xmlIn != null)
                VisitAll(new LoadFromXmlVisitor(xmlIn));
        }

        /// <summary>Reads a file of an older layout; classes whose layout changed override it.</summary>
        public virtual void LoadFromXmlBackward(XmlNode xmlIn)
        {
            if (xmlIn != null)
                VisitAll(new LoadFromXmlVisitor(xmlIn) { Backward = true });
        }

        /// <summary>Checks values after loading; the base accepts everything.</summary>
        public virtual void ValidateSettings()
        {
        }

        /// <summary>Copies all visited values into other (an instance of the same class).</summary>
        public virtual void CopyTo(Settings other)
        {
            other.LoadFromXml(ToXml());
        }
    }

    public static class SettingsCopier
    {
        /// <summary>Copies all values of src into dst and returns dst.</summary>
        public static T Copy<T>(T src, T dst) where T : Settings
        {
            src.CopyTo(dst);
            return dst;
        }
    }

    /// <summary>Visits the named values of a settings object.</summary>
    public abstract class Visitor
    {
        /// <summary>A single value (string, number, bool, Guid, Color, Font, Point, Size, Image, user string, ...).</summary>
        public abstract void Visit<T>(string name, ref T value);

        public abstract void VisitSubSettings(string name, Settings settings);

        /// <summary>A list of values or of settings; returns the list to use from now on.</summary>
        public abstract List<T> VisitList<T>(string listName, string itemName, List<T> list);

        public virtual T VisitEnum<T>(string name, T value, Type enumType)
        {
            object v = value;
            VisitEnumValue(name, ref v, enumType);
            return (T)v;
        }

        protected abstract void VisitEnumValue(string name, ref object value, Type enumType);
    }
}
