/*
 * Turns a settings object into a name-to-value map and back. Running VisitAll with LoadVisitor
 * fills Settings with each top-level value. Running it with SaveVisitor on such a map assigns
 * every entry whose type fits. LoadVisitor keeps sub settings and lists as references; SaveVisitor
 * copies the values of sub settings into the target but hands lists back by reference.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.Utility.SettingSupport.Detail
{
    /// <summary>Collects the top-level values of a settings object by name (sub settings as objects).</summary>
    public class LoadVisitor : Visitor
    {
        public Dictionary<string, object> Settings { get; } = new Dictionary<string, object>();

        /// <summary>
        /// A repeated name overwrites the earlier entry.
        /// </summary>
        public override void Visit<T>(string name, ref T value) => Settings[name] = value;

        public override void VisitSubSettings(string name, SettingSupport.Settings settings) => Settings[name] = settings;

        public override List<T> VisitList<T>(string listName, string itemName, List<T> list)
        {
            Settings[listName] = list;
            return list;
        }

        protected override void VisitEnumValue(string name, ref object value, Type enumType) => Settings[name] = value;
    }

    /// <summary>Writes values from a dictionary (by name) into a settings object; other values stay.</summary>
    public class SaveVisitor : Visitor
    {
        readonly Dictionary<string, object> values;

        public SaveVisitor(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public override void Visit<T>(string name, ref T value)
        {
            // Null is taken only when T can hold it, so a null entry leaves an int unchanged but
            // clears a string.
            if (values.TryGetValue(name, out object v) && (v is T || v == null && default(T) == null))
                value = (T)v;
        }

        public override void VisitSubSettings(string name, SettingSupport.Settings settings)
        {
            // Skipping the same instance avoids copying a settings object onto itself.
            if (values.TryGetValue(name, out object v) && v is SettingSupport.Settings source && settings != null && source != settings)
                source.CopyTo(settings);
        }

        public override List<T> VisitList<T>(string listName, string itemName, List<T> list)
            => values.TryGetValue(listName, out object v) && v is List<T> l ? l : list;

        protected override void VisitEnumValue(string name, ref object value, Type enumType)
        {
            // The type must match exactly, so a boxed int or a value of another enum is ignored.
            if (values.TryGetValue(name, out object v) && v != null && v.GetType() == enumType)
                value = v;
        }
    }
}
