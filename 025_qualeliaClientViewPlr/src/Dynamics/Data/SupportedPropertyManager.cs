/*
 * Tells whether a type may be used as a dynamic property value: the listed primitives, drawing and
 * UI types, FillColor, SignalOrUserCondition and any enum registered with SupportedEnumManager.
 * Null gives false.
 */
using System;
using qualelia.Client.View.Plr.QPanelSettings;
using Point = System.Drawing.Point;
using Font = System.Drawing.Font;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;
using qualelia.Client.View.Plr.ViewObjects.Shape;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    internal class SupportedPropertyManager
    {
        public static bool IsPropertySupported(Type type)
        {
            if (type == null) return false;

            // Types are compared for exact equality, so a type derived from a listed class is not
            // accepted.
            return type == typeof(string)
                   || type == typeof(int)
                   || type == typeof(long)
                   || type == typeof(float)
                   || type == typeof(bool)
                   || type == typeof(UserString)
                   || type == typeof(Color)
                   || type == typeof(Font)
                   || type == typeof(Size)
                   || type == typeof(Point)
                   || type == typeof(FillColor)
                   || type == typeof(SignalOrUserCondition)
                   || SupportedEnumManager.Instance.IsEnumSupported(type);
        }
    }
}
