/*
 * Static front for one GenericLocalizer bound to this assembly's ExpressionResources, created once
 * with the class; every method forwards to it.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace qualelia.Utility
{
    class Localizer
    {
        static GenericLocalizer localizer = new GenericLocalizer(typeof(Localizer).Assembly, "qualelia.Expressions.ExpressionResources");

        public static string GetString(string id)
        {
            return localizer.GetString(id);
        }

        public static string Format(string fmt, object obj1)
        {
            return localizer.Format(fmt, obj1);
        }

        public static string Format(string fmt, object obj1, object obj2)
        {
            return localizer.Format(fmt, obj1, obj2);
        }

        public static string Format(string fmt, object obj1, object obj2, object obj3)
        {
            return localizer.Format(fmt, obj1, obj2, obj3);
        }

        public static string Format(string fmt, params object[] args)
        {
            return localizer.Format(fmt, args);
        }

        ///<summary>
        ///checks if an QualeliaBitmap is available for the current language
        ///</summary>
        public static bool IsBitmapAvailable(string name)
        {
            // Resource names get the "qualelia.Expressions." prefix, so callers pass the bare
            // resource name.
            return localizer.GetResourceStream("qualelia.Expressions." + name) != null;
        }

        public static System.Drawing.Image GetBitmap(string name)
        {
            // Returns null both when no resource stream exists and when building the bitmap
            // throws, so callers cannot tell the two cases apart.
            try
            {
                Stream s = localizer.GetResourceStream("qualelia.Expressions." + name);

                if (s == null) return null;

                return new Bitmap(s);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
