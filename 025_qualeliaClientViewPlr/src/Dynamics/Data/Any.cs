/*
 * Wraps a single value from a fixed set of types together with a string tag naming its type, so it
 * can be written to and read back from settings. The constructor derives the tag from the runtime
 * type. VisitAll visits the tag, then picks a branch by tag and copies the value into a typed
 * local, with a default when no value is held. It lets the visitor read or replace that local
 * through the ref and stores the result back. Registered enums are tagged with their registered
 * name and stored as integers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.ViewObjects.Shape;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class Any : Settings
    {
        private object value;
        /// <summary>
        /// Stays empty after the parameterless constructor until a visitor loads it.
        /// </summary>
        private string type = string.Empty;

        public Any()
        {
        }

        /// <summary>
        /// Checks run in order and the first match sets the tag; null is accepted and tagged
        /// "null".
        /// </summary>
        public Any(object o)
        {
            value = o;
            if (o == null)
            {
                type = "null";
            }
            else if (o is string)
            {
                type = "string";
            }
            else if (o is int)
            {
                type = "int";
            }
            else if (o is long)
            {
                type = "long";
            }
            else if (o is float)
            {
                type = "float";
            }
            else if (o is bool)
            {
                type = "bool";
            }
            else if (o is UserString)
            {
                type = nameof(UserString);
            }
            else if (o is Color)
            {
                type = nameof(Color);
            }
            else if (o is Font)
            {
                type = nameof(Font);
            }
            else if (o is Size)
            {
                type = nameof(Size);
            }
            else if (o is Point)
            {
                type = nameof(Point);
            }
            else if (o is FillColor)
            {
                type = nameof(FillColor);
            }
            else if (o is QPanelSettings.SignalOrUserCondition)
            {
                type = nameof(QPanelSettings.SignalOrUserCondition);
            }
            else if (o is Enum && SupportedEnumManager.Instance.IsEnumSupported(o.GetType()))
            {
                type = SupportedEnumManager.Instance.GetEnumName(o.GetType());
            }
            else if (o is Path)
            {
                type = nameof(Path);
            }
            else
            {
                // Any other type, including an unregistered enum, fails here at construction.
                throw new Exception($"Cannot convert from {o.GetType()}");
            }
        }

        public object ToObject()
        {
            return value;
        }

        public override void VisitAll(Visitor visitor)
        {
            // The tag is visited first so that, on loading, the stored tag picks the branch below;
            // a tag that matches no branch, including "null", leaves the value untouched.
            visitor.Visit("Type", ref type);
            if (type == "null")
            {

            }
            else if (type == "string")
            {
                // The fallback gives the visitor a non-null string when no value is held yet.
                var s = value as string ?? string.Empty;
                visitor.Visit("Value", ref s);
                value = s;
            }
            else if (type == "int")
            {
                // The nullable as-cast unboxes a held int and gives 0 for null or for another
                // type; the branches below use the same pattern.
                var i = (value as int?) ?? default;
                visitor.Visit("Value", ref i);
                value = i;
            }
            else if (type == "long")
            {
                var i = (value as long?) ?? default;
                visitor.Visit("Value", ref i);
                value = i;
            }
            else if (type == "float")
            {
                var f = (value as float?) ?? default(float);
                visitor.Visit("Value", ref f);
                value = f;
            }
            else if (type == "bool")
            {
                var b = (value as bool?) ?? default(bool);
                visitor.Visit("Value", ref b);
                value = b;
            }
            else if (type == nameof(UserString))
            {
                var us = value as UserString ?? UserString.FromString(string.Empty);
                visitor.Visit("Value", ref us);
                value = us;
            }
            else if (type == nameof(Color))
            {
                var c = value as Color? ?? default(Color);
                visitor.Visit("Value", ref c);
                value = c;
            }
            else if (type == nameof(Font))
            {
                // Control.DefaultFont stands in when no Font is held.
                var f = value as Font ?? Control.DefaultFont;
                visitor.Visit("Value", ref f);
                value = f;
            }
            else if (type == nameof(Size))
            {
                var s = value as Size? ?? default(Size);
                visitor.Visit("Value", ref s);
                value = s;
            }
            else if (type == nameof(Point))
            {
                var p = value as Point? ?? default(Point);
                visitor.Visit("Value", ref p);
                value = p;
            }
            else if (type == nameof(FillColor))
            {
                var fillColor = value as FillColor ?? new FillColor();
                visitor.VisitSubSettings("Value", fillColor);
                value = fillColor;
            }
            else if (type == nameof(QPanelSettings.SignalOrUserCondition))
            {
                var signalOrUserCondition = value as QPanelSettings.SignalOrUserCondition ?? new QPanelSettings.SignalOrUserCondition();
                // The condition is visited through a wrapper in settings form and rebuilt from it,
                // so afterwards the field holds a new object.
                var wrapper = new SignalOrUserConditionWrapper(signalOrUserCondition);
                visitor.VisitSubSettings("Value", wrapper);
                value = wrapper.GetSignalOrUserCondition();
            }
            else if (SupportedEnumManager.Instance.IsEnumName(type))
            {
                // Convert.ToInt32 turns the enum into its integer, or 0 for null. After visiting,
                // the number becomes the enum type named by the tag again, so tag "ShapeType" with
                // 2 yields a ShapeType whose underlying value is 2.
                var v = Convert.ToInt32(value);
                visitor.Visit("Value", ref v);
                value = SupportedEnumManager.Instance.InstantiateEnum(type, v);
            }
            else if (type == nameof(Path))
            {
                var path = value as Path ?? new Path(string.Empty);
                visitor.Visit("Value", ref path);
                value = path;
            }

        }
    }
}
