/*
 * Helpers shared by the graph views. They cover color blend serialization and its string form, XML
 * storage of channel references, clone by serialization round trip, number formatting for display,
 * a growable array list, creation of channel tree editors, and integer access to NumericUpDown
 * controls. The pieces are independent static utilities; ColorBlendConverter and TextFormatter
 * each read their number format once, in a static field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.View;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using DevExpress.XtraEditors.Repository;
using qualelia.Client.ViewUtil;
using qualelia.Client.View;
using System.Windows.Forms;
using DevExpress.Utils;
using qualelia.View.GraphMan.Properties;
using System.Drawing;
using qualeliaHdViewUtilities;
using qualelia.HD.View;

namespace qualelia.View.GraphMan.Utility
{
    /// <summary>
    /// Makes a ColorBlend serializable by storing its Positions and Colors arrays under fixed keys.
    /// </summary>
    [Serializable()]
    class SerializableColorBlend : ISerializable
    {
        public SerializableColorBlend()
        {
            Blend = new ColorBlend();
        }

        public ColorBlend Blend;

        /// <summary>
        /// The deserialization constructor required by ISerializable. It builds a blend sized to
        /// the stored positions, then replaces both arrays with the stored ones.
        /// </summary>
        SerializableColorBlend(SerializationInfo info, StreamingContext context) 
        {
            float[] positions = (float[])info.GetValue("Positions", typeof(float[]));
            Color[] colors = (Color[])info.GetValue("Colors", typeof(Color[]));
            this.Blend = new ColorBlend(positions.Length);
            this.Blend.Positions = positions;
            this.Blend.Colors = colors;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Positions", this.Blend.Positions);
            info.AddValue("Colors", this.Blend.Colors);
        }
    }

    public class Util
    {
        public static qualelia.View.Utility.Profiler Profiler = new qualelia.View.Utility.Profiler("Software\\qualelia\\cytaRio");

        public static Image InvalidIdImage { get { return View.Properties.Resources.error_transparent; } }
        public static string InvalidIdDisplayText { get { return View.Properties.Resources.undefined; } }

        /// <summary>
        /// Marker ids stored in place of real channel ids. SaveChannel writes Invalid="1" for
        /// InvalidId.
        /// </summary>
        public static string InvalidId = "~invalid~"; //when it does not point to a valid server channel
        public static string UnusedId = "~unused~"; //when a signal reference is not used (it then displays undefined)
        public static string VisibleId = "~visible~";
        public static string InvisibleId = "~invisible~";

        /// <summary>
        /// The in-use flag is derived from the id: only InvalidId is saved as not in use.
        /// </summary>
        public static void SaveChannel(System.Xml.XmlWriter xmlOut, string name, string id)
        {
            SaveChannel(xmlOut, name, id, id != InvalidId);
        }

        /// <summary>
        /// Writes &lt;name&gt;&lt;Channel Id="..." Invalid="0|1"/&gt;&lt;/name&gt;, where "1" means
        /// not in use.
        /// </summary>
        public static void SaveChannel(System.Xml.XmlWriter xmlOut, string name, string id, bool bInUse)
        {
            xmlOut.WriteStartElement(name);
            xmlOut.WriteStartElement("Channel");
            xmlOut.WriteAttributeString("Id", id);
            xmlOut.WriteAttributeString("Invalid", bInUse ? "0" : "1");
            xmlOut.WriteEndElement();
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Leaves id unchanged when the named element or its Channel child is missing. A missing Id
        /// attribute gives an empty string.
        /// </summary>
        public static void LoadChannel(System.Xml.XmlNode node, string name, ref string id)
        {
            System.Xml.XmlNode channelNode = node[name];
            if (channelNode == null)
                return;
            System.Xml.XmlElement element = channelNode["Channel"];
            if (element == null)
                return;

            id = element.GetAttribute("Id");
        }

        public static void LoadChannel(System.Xml.XmlNode node, string name, ref string id, ref bool bInUse)
        {
            System.Xml.XmlNode channelNode = node[name];
            if (channelNode == null)
                return;
            System.Xml.XmlElement element = channelNode["Channel"];
            if (element == null)
                return;

            id = element.GetAttribute("Id");
            // Only an explicit "1" means not in use, so a missing Invalid attribute loads as in
            // use.
            bInUse = (element.GetAttribute("Invalid") != "1");
        }

        /// <summary>
        /// Clamps to the int range before casting. For example, 3e10 gives Int32.MaxValue and -3e10
        /// gives Int32.MinValue.
        /// </summary>
        public static int SafeDoubleToIntCast(double val)
        {
            if (val > Int32.MaxValue)
                return Int32.MaxValue;
            if (val < Int32.MinValue)
                return Int32.MinValue;
            return (int)val;
        }
    }

    public class CloneHelper
    {
        static BinaryFormatter bf = new BinaryFormatter();
        /// <summary>
        /// Makes a copy by serializing val to memory and reading it back, so every object in the
        /// graph must be serializable. A single static formatter is shared by all calls.
        /// </summary>
        public static object Clone(object val)
        {
            MemoryStream str = new MemoryStream();
            str.Seek(0, SeekOrigin.Begin);
            bf.Serialize(str, val);
            str.Seek(0, SeekOrigin.Begin);
            return bf.Deserialize(str);
        }
    }

    class ColorBlendConverter
    {
        static NumberFormatInfo ni = CultureInfo.InvariantCulture.NumberFormat;

        /// <summary>
        /// Writes "position;AARRGGBB;" for each stop, with positions in invariant format and colors
        /// as eight hex digits. For example, "0;FF000000;1;FFFFFFFF;".
        /// </summary>
        public static string ConvertToString(ColorBlend blend)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < blend.Positions.Length; i++)
            {
                Color c = blend.Colors[i];
                builder.AppendFormat("{0};{1};", 
                    blend.Positions[i].ToString(ni),
                    c.ToArgb().ToString("X8")
                   );
            }
            return builder.ToString();
        }

        public static ColorBlend ConvertFromString(string s)
        {
            if (s == String.Empty)
                return new ColorBlend();

            // The trailing ';' leaves an empty last part. Integer division drops it, so
            // "0;FF000000;1;FFFFFFFF;" gives 5 parts and 2 stops.
            string[] parts = s.Split(';');
            int count = parts.Length / 2;

            ColorBlend blend = new ColorBlend(count);
            for (int i = 0; i < count; i++)
            {
                float pos = float.Parse(parts[i * 2], ni);
                // A position above 1 is divided by 1000, so "500" loads as 0.5.
                if (pos > 1.0f)
                    pos /= 1000;
                // Hex parsing into int lets ARGB values with the top bit set, such as FF000000,
                // read back as the negative value ToArgb produced.
                Color c = Color.FromArgb(int.Parse(parts[i * 2 + 1], NumberStyles.HexNumber));
                blend.Positions[i] = pos;
                blend.Colors[i] = c;
            }

            return blend;
        }
    }

    class TextFormatter
    {
        /// <summary>
        /// Captured once, from the culture of the thread that first uses the class.
        /// </summary>
        static NumberFormatInfo ni = Thread.CurrentThread.CurrentCulture.NumberFormat;

        /// <summary>
        /// Uses exponent form for magnitudes of 100000 and more, or from 1E-35 up to 0.0001. Fixed
        /// form covers everything else, including zero. Trailing zeros and a bare decimal separator
        /// are removed in both forms.
        /// </summary>
        public static string AutoFormat(double val)
        {
            double d = Math.Abs(val);
            if ((d < 0.0001 && d >= 1E-35) || (d >= 100000))
            {
                string str = val.ToString("e5");
                int exp = str.IndexOf("e");
                if (exp < 0)
                    return str;
                int end;
                // Strips the zeros just before the 'e'. For example, "2.00000e+005" becomes
                // "2e+005" once the separator is also removed.
                for (end = exp; end > 0 && str[end - 1] == '0'; end--) ;
                if (end > 0 && str[end - 1] == ni.NumberDecimalSeparator[0]) end--;
                if (end > 0)
                    str = str.Substring(0, end) + str.Substring(exp, str.Length - exp);
                else
                    str = str.Substring(exp, str.Length - exp);

                return str; //remove extran zeroes
            }

            // Aims at about 8 significant digits. For example, 12.5 has Log10 of about 1.1, so
            // precision is 7, "12.5000000" is produced, and it is trimmed to "12.5". For 0,
            // "0.00000000" is trimmed to "0".
            int precision = d < 1 ? 8 : Math.Max(0, 8 - (int)Math.Log10(d));
            string result = val.ToString("f" + precision.ToString());
            int i;
            for (i = result.Length; i > 0 && result[i - 1] == '0'; i--) ;
            if (i > 0 && result[i - 1] == ni.NumberDecimalSeparator[0]) i--;
            if (i > 0) result = result.Substring(0, i);
            return result;
        }

        /// <summary>
        /// Removes leading zeros of the exponent, such as "1.5e+005" to "1.5e+5". An all-zero
        /// exponent drops the whole exponent part, so "1.5e+000" becomes "1.5".
        /// </summary>
        public static string RemoveZeros(string str)
        {
            int index = str.IndexOf("e");
            if (index < 0)
                return str;
            int i = index + 1;
            while (i < str.Length - 1 && str[i + 1] == '0')
                i++;
            if (i == str.Length - 1)
                return str.Substring(0, index);
            if (i > index + 1)
                return str.Remove(index + 2, i - index - 1);
            return str;
        }
    }

    /// <summary>
    /// A list over a plain array with overloads that add one to four items at once. Capacity only
    /// grows.
    /// </summary>
    class FastList<T>
    {
        int count;
        T[] data;

        public FastList(int initialCapacity)
        {
            count = 0;
            data = new T[initialCapacity];
        }

        public int Count { get { return count; } }

        void DoubleCapacity()
        {
            // Doubles capacity; an empty array grows to one slot.
            T[] tmp = new T[Math.Max(data.Length * 2, 1)];
            data.CopyTo(tmp, 0);
            data = tmp;
        }

        public void Add(T p)
        {
            // Doubles until the items fit; a capacity of 0 grows to 1.
            while (count + 1 > data.Length)
                DoubleCapacity();
            data[count++] = p;
        }

        public void Add(T p1, T p2)
        {
            // Doubles until all new items fit. For example, capacity 3 with count 2 grows to 6
            // before two items are added.
            while (count + 2 > data.Length)
                DoubleCapacity();
            data[count++] = p1;
            data[count++] = p2;
        }

        public void Add(T p1, T p2, T p3)
        {
            while (count + 3 > data.Length)
                DoubleCapacity();
            data[count++] = p1;
            data[count++] = p2;
            data[count++] = p3;
        }

        public void Add(T p1, T p2, T p3, T p4)
        {
            while (count + 4 > data.Length)
                DoubleCapacity();
            data[count++] = p1;
            data[count++] = p2;
            data[count++] = p3;
            data[count++] = p4;
        }

        /// <summary>
        /// Resets only the count; the array and its capacity are kept.
        /// </summary>
        public void Clear()
        {
            count = 0;
        }

        /// <summary>
        /// Copies only the first count items.
        /// </summary>
        public T[] ToArray()
        {
            T[] result = new T[count];
            Array.Copy(data, 0, result, 0, count);
            return result;
        }

        public T this[int i]
        {
            // Reads the array directly and does not check the index against Count.
            get { return data[i]; }
        }

    }

    public class ChannelTreeHelper
    {
        /// <summary>
        /// Builds a channel tree editor. With a host, the tree is the host's default tree, or an
        /// HdSignalTree built from the host's IHdReader service when hdProp is given. The
        /// invalid-id node and the filter are then added. Without a host, the editor is created
        /// from a repository item with none of these settings.
        /// </summary>
        public static qualelia.View.Utility.ChannelTreeEdit CreateChannelTreeEdit(ChannelTreeFilter filter, IViewHost3 host3, HD.View.HdSignalTree.Properties hdProp)
        {
            qualelia.View.Utility.RepositoryItemChannelTreeEdit ed = new qualelia.View.Utility.RepositoryItemChannelTreeEdit();
            if (host3 != null)
            {
                if (hdProp == null)
                    ed.ChannelTree = host3.CreateChannelTree();
                else
                {
                    HD.View.HdSignalTree hdTree = new qualelia.HD.View.HdSignalTree(host3.GetService(typeof(HD.Client.Interfaces.IHdReader)) as HD.Client.Interfaces.IHdReader, false);
                    ed.ChannelTree = hdTree;
                    hdTree.Apply(hdProp);
                }
                ed.ChannelIdParser = host3.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
                ed.AddSpecialNode(Util.InvalidId, Util.InvalidIdDisplayText, Util.InvalidIdImage);
                if (ed.ChannelTree != null)
                    ed.ChannelTree.Filter = filter;
            }
            qualelia.View.Utility.ChannelTreeEdit edit = ed.CreateEditor();
            // Copies the configured repository item's settings into the new editor.
            edit.Properties.Assign(ed);
            return edit;
        }
    }

    public static class NumericUpDownHelper
    {
        /// <summary>
        /// Convert.ToInt32 on the decimal value rounds to the nearest integer, with ties going to
        /// the even one.
        /// </summary>
        public static Int32 GetIntValue(this NumericUpDown spinner)
        {
            return Convert.ToInt32(spinner.Value);
        }

        public static void SetIntValue(this NumericUpDown spinner, Int32 value)
        {
            // Clamps into Minimum to Maximum first, because NumericUpDown throws on an
            // out-of-range Value.
            spinner.Value = Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, value));
        }
    }
}
