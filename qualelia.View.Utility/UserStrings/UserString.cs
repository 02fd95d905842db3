using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.View.Utility.UserStrings.UI
{
    /// <summary>
    /// A text entered by the user. With UseDictionary set, Content is a key of the user string
    /// dictionary and resolves to the dictionary's text; otherwise it is the text itself.
    /// Stored tells whether the text is saved with the settings.
    /// </summary>
    public class UserString
    {
        public UserString(string content) : this(content, true) { }

        public UserString(UserString other) : this(other?.Content, other?.Stored ?? true)
        {
            UseDictionary = other?.UseDictionary ?? false;
        }

        public UserString(string content, bool stored)
        {
            Content = content ?? string.Empty;
            Stored = stored;
        }

        public string Content { get; set; }

        public bool UseDictionary { get; set; }

        public bool Stored { get; set; }

        public static UserString FromString(string text) => new UserString(text);

        /// <summary>The text to show; host is the view host the dictionary belongs to (may be null).</summary>
        public string Resolve(object host)
        {
            if (UseDictionary && UserStringDictionary.TryGet(Content, out string text))
                return text;
            return Content;
        }

        public string GetDisplayString(object host) => Resolve(host);

        public UserString Clone() => new UserString(Content, Stored) { UseDictionary = UseDictionary };

        public void SaveToXml(XmlNode xmlOut, string name)
        {
            XmlElement el = xmlOut.AddElement(name, Content);
            el.WriteAttribute("useDictionary", UseDictionary);
        }

        public void SaveToXml(XmlWriter xmlOut, string name)
        {
            xmlOut.WriteStartElement(name);
            xmlOut.WriteAttributeString("useDictionary", UseDictionary ? "1" : "0");
            xmlOut.WriteString(Content ?? string.Empty);
            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(XmlNode node)
        {
            if (node == null)
                return;
            Content = node.InnerText;
            UseDictionary = node.LoadAttributeBool("useDictionary", false);
        }

        public override string ToString() => Content;

        public override bool Equals(object obj) => obj is UserString o && o.Content == Content && o.UseDictionary == UseDictionary;

        public override int GetHashCode() => Content.GetHashCode();
    }

    /// <summary>The user string dictionary of this user: key to text, kept in the registry.</summary>
    public static class UserStringDictionary
    {
        static readonly Profiler profiler = new Profiler(@"Software\qualelia\cytaRio\UserStrings");
        const string Section = "Dictionary";

        public static bool TryGet(string key, out string text)
        {
            text = string.IsNullOrEmpty(key) ? null : profiler.ReadProfileString(Section, key, null);
            return text != null;
        }

        public static void Set(string key, string text) => profiler.WriteProfileString(Section, key, text);

        public static void Remove(string key) => profiler.DeleteValue(Section, key);

        public static string[] Keys()
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\qualelia\cytaRio\UserStrings\" + Section))
                return key?.GetValueNames() ?? new string[0];
        }
    }
}
