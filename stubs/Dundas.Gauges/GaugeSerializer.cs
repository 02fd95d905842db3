// Stand-in for the Dundas gauge control: saving and loading a container's gauges as XML, or as
// the same XML in .NET's binary XML encoding. The element layout is the stand-in's own.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dundas.Gauges.WinControl
{
    public class GaugeSerializer
    {
        private readonly GaugeContainer gc;

        internal GaugeSerializer(GaugeContainer gc)
        {
            this.gc = gc;
        }

        public SerializationFormat Format { get; set; }
        public SerializationContent Content { get; set; }

        /// <summary>Loading lays the saved appearance over the elements already there instead of replacing them.</summary>
        public bool TemplateMode { get; set; }

        public void Save(Stream stream)
        {
            XElement x = GaugeXml.Write(gc, "GaugeContainer", Content == SerializationContent.Template);
            if (Format == SerializationFormat.Binary)
                using (XmlDictionaryWriter w = XmlDictionaryWriter.CreateBinaryWriter(stream, null, null, false))
                    x.WriteTo(w);
            else
                using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false }))
                    x.WriteTo(w);
        }

        public void Save(XmlWriter writer)
        {
            GaugeXml.Write(gc, "GaugeContainer", Content == SerializationContent.Template).WriteTo(writer);
        }

        /// <summary>Reads the stream from its start when it can seek.</summary>
        public void Load(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            XmlReader r = Format == SerializationFormat.Binary
                ? XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max)
                : XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false });
            Load(XElement.Load(r));
        }

        public void Load(TextReader reader)
        {
            Load(XElement.Load(reader));
        }

        private void Load(XElement x)
        {
            GaugeXml.Read(x, gc, TemplateMode);
            gc.Invalidate();
        }
    }

    /// <summary>
    /// Writes an object's public properties declared in this library: plain values as attributes,
    /// parts (GaugeObject) as child elements, collections as child elements holding one element
    /// per item named by its type. Properties marked XmlIgnore are skipped.
    /// </summary>
    internal static class GaugeXml
    {
        /// <summary>What a template leaves out: what ties an element to its data rather than its look.</summary>
        private static readonly HashSet<string> identity = new HashSet<string> { "Name", "Parent", "ValueSource", "ScaleName", "Value" };

        private static IEnumerable<PropertyInfo> Properties(Type t)
        {
            return t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p =>
                p.DeclaringType.Assembly == typeof(GaugeXml).Assembly && p.GetIndexParameters().Length == 0
                && !Attribute.IsDefined(p, typeof(XmlIgnoreAttribute), true));
        }

        public static XElement Write(object o, string name, bool template)
        {
            var x = new XElement(name);
            foreach (PropertyInfo p in Properties(o.GetType()))
            {
                object v = p.GetValue(o, null);
                var collection = v as NamedCollection;
                if (collection != null)
                {
                    if (template && collection is InputValueCollection) continue;
                    var cx = new XElement(p.Name);
                    foreach (NamedElement item in collection)
                        cx.Add(Write(item, item.GetType().Name, template));
                    x.Add(cx);
                }
                else if (v is GaugeObject)
                    x.Add(Write(v, p.Name, template));
                else if (p.CanWrite && !(template && identity.Contains(p.Name)))
                    x.SetAttributeValue(p.Name, TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(v) ?? string.Empty);
            }
            return x;
        }

        public static void Read(XElement x, object o, bool template)
        {
            foreach (PropertyInfo p in Properties(o.GetType()))
            {
                object v = p.GetValue(o, null);
                var collection = v as NamedCollection;
                if (collection != null)
                {
                    XElement cx = x.Element(p.Name);
                    if (cx == null || (template && collection is InputValueCollection)) continue;
                    if (template)
                    {
                        // the first saved element of a type styles every element of that type
                        foreach (NamedElement item in collection)
                        {
                            XElement ix = cx.Element(item.GetType().Name);
                            if (ix != null) Read(ix, item, true);
                        }
                        continue;
                    }
                    collection.Clear();
                    foreach (XElement ix in cx.Elements())
                    {
                        Type t = typeof(GaugeXml).Assembly.GetType(typeof(GaugeXml).Namespace + "." + ix.Name.LocalName);
                        if (t == null || t.IsAbstract || !collection.ItemType.IsAssignableFrom(t)) continue;
                        var item = (NamedElement)Activator.CreateInstance(t);
                        Read(ix, item, false);
                        collection.AddItem(item);
                    }
                }
                else if (v is GaugeObject)
                {
                    XElement px = x.Element(p.Name);
                    if (px != null) Read(px, v, template);
                }
                else if (p.CanWrite && !(template && identity.Contains(p.Name)))
                {
                    XAttribute a = x.Attribute(p.Name);
                    if (a != null)
                        p.SetValue(o, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value), null);
                }
            }
        }
    }
}
