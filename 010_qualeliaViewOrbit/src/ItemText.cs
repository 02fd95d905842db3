/*
 * Defines two plot items of the orbit view, a text and a filled region, along with the text's
 * settings. Each item maps its values to pixels through the base axis and value axis the managers
 * assign to it, swapping the two coordinates when the base axis is vertical. Channel-driven values
 * are held in DynValue objects. They are configured in the constructor, advanced by AdvanceTime
 * (which invalidates the chart only on a change) and removed from the provider in Dispose.
 * GetChannels reports the channel ids those values use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.Orbit.Settings;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// A text at a point of the plot (in axis values): a fixed text, or the current value of a
    /// channel when IsDynamic is set.
    /// </summary>
    internal class ItemTextSettings : IItemSettingsWithColorIndex
    {
        public string Name { get; set; }
        public string Text { get; set; } = "";
        public string DynamicValue { get; set; } = "";
        public bool IsDynamic { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public int DecimalPlaces { get; set; } = 2;
        public int XAxis { get; set; }
        public int YAxis { get; set; }
        public int DrawPosition { get; set; } = 100;
        /// <summary>
        /// -1 makes Paint use the resource foreground colour.
        /// </summary>
        public int ColorIndex { get; set; } = -1;

        public ItemTextSettings(int number)
        {
            Name = AcManager.GetInitialName(typeof(ItemText), number);
        }

        /// <summary>
        /// Starts from the defaults of number 0, then replaces the name with one not yet used in
        /// acSettings.
        /// </summary>
        public ItemTextSettings(AcSettings acSettings) : this(0)
        {
            Name = AcManager.GetAvailableName(acSettings, typeof(ItemText));
        }

        /// <summary>
        /// MemberwiseClone copies every property, and all of them are strings or value types, so
        /// the copy shares nothing that can be changed in place.
        /// </summary>
        public IItemSettings Clone() => (ItemTextSettings)MemberwiseClone();

        public DynamicViewPropertiesNode CreatePropertiesNode(ControlDialogInfo info, ManagerSettings managerSettings, cytaRio.Shared.ProfileBaseType profileType)
        {
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), Properties.Resources.newText,
                () => new ControlText(info, managerSettings, this), false);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "name", Name);
            XmlHelper.AddElement(xmlOut, "text", Text);
            XmlHelper.AddElement(xmlOut, "dynamicValue", DynamicValue);
            XmlHelper.AddElement(xmlOut, "isDynamic", IsDynamic);
            XmlHelper.AddElement(xmlOut, "x", X);
            XmlHelper.AddElement(xmlOut, "y", Y);
            XmlHelper.AddElement(xmlOut, "decimalPlaces", DecimalPlaces);
            XmlHelper.AddElement(xmlOut, "xAxis", XAxis);
            XmlHelper.AddElement(xmlOut, "yAxis", YAxis);
            XmlHelper.AddElement(xmlOut, "drawPosition", DrawPosition);
            XmlHelper.AddElement(xmlOut, "colorIndex", ColorIndex);
        }

        public static ItemTextSettings LoadFromXml(XmlNode node, int number)
        {
            // Starts from the defaults for number, so any element missing from the node keeps its
            // default.
            var s = new ItemTextSettings(number);
            s.Name = XmlHelper.LoadElementString(node, "name", s.Name);
            s.Text = XmlHelper.LoadElementString(node, "text", s.Text);
            s.DynamicValue = XmlHelper.LoadElementString(node, "dynamicValue", s.DynamicValue);
            s.IsDynamic = XmlHelper.LoadElementBool(node, "isDynamic", s.IsDynamic);
            s.X = XmlHelper.LoadElementDouble(node, "x", s.X);
            s.Y = XmlHelper.LoadElementDouble(node, "y", s.Y);
            s.DecimalPlaces = XmlHelper.LoadElementInt(node, "decimalPlaces", s.DecimalPlaces);
            s.XAxis = XmlHelper.LoadElementInt(node, "xAxis", s.XAxis);
            s.YAxis = XmlHelper.LoadElementInt(node, "yAxis", s.YAxis);
            s.DrawPosition = XmlHelper.LoadElementInt(node, "drawPosition", s.DrawPosition);
            s.ColorIndex = XmlHelper.LoadElementInt(node, "colorIndex", s.ColorIndex);
            return s;
        }
    }

    internal class ItemText : IItem, IControlItem
    {
        public static string InitialName = "Text";
        readonly Manager manager;
        readonly ItemTextSettings settings;
        readonly DynValue value = new DynValue();

        public ItemText(Manager manager, ItemTextSettings settings)
        {
            this.manager = manager;
            this.settings = settings;
            // Only a dynamic text subscribes to a channel; its NaN start value shows as empty
            // text.
            if (settings.IsDynamic)
                value.ApplyConfiguration(new DynValueSettings(double.NaN) { ChannelId = settings.DynamicValue }, manager.View.Provider, null);
        }

        public IItemSettings ItemSettings => settings;
        public Manager Manager => manager;
        public int ColorIndex { get => settings.ColorIndex; set => settings.ColorIndex = value; }
        public int DrawPosition => settings.DrawPosition;
        public string Name => settings.Name;
        public int XAxis { get => settings.XAxis; set => settings.XAxis = value; }
        public int YAxis { get => settings.YAxis; set => settings.YAxis = value; }
        public bool LicenseRequired => false;
        public Bitmap Bitmap => Properties.Resources.newText;
        public cytaRio.Shared.ProfileBaseType ProfileType => cytaRio.Shared.ProfileBaseType.INVALID;
        public bool IsActive() => true;

        /// <summary>
        /// For example, a value of 3.14159 with 2 decimal places gives 3.14 in the current culture;
        /// negative decimal places act as 0.
        /// </summary>
        public string CurrentText => settings.IsDynamic
            ? (double.IsNaN(value.CurrentValue) ? "" : value.CurrentValue.ToString("f" + Math.Max(0, settings.DecimalPlaces)))
            : settings.Text;

        public void Paint(Graphics gfx, int zIndex)
        {
            // Drawn only when called for the last plane index.
            if (zIndex != manager.LayoutManager.PlaneCount - 1)
                return;
            AxisBase b = manager.AbManager.GetBaseAxis(this);
            AxisValue v = manager.AcManager.GetValueAxis(this);
            // Nothing is drawn unless both a base axis and a value axis are assigned.
            if (b == null || v == null)
                return;
            int px = b.CurrentScale.TransformToPixel(settings.X), py = v.CurrentScale.TransformToPixel(settings.Y);
            // With a vertical base axis, the base value gives the y pixel and the value axis the x
            // pixel.
            Point p = manager.LayoutManager.BaseAlign == Alignment.Horizontal ? new Point(px, py) : new Point(py, px);
            Color c = ColorIndex >= 0 && ColorIndex < manager.Res.colorPool.Length ? manager.Res.colorPool[ColorIndex] : manager.Res.foreColor;
            // The point is the upper left corner of the text.
            gfx.DrawString(CurrentText, manager.Res.fontAxis, manager.ResManager.ManagedBrush(c, false), p);
        }

        public void AdvanceTime(long x)
        {
            // A static text never invalidates; a dynamic one invalidates only when its value
            // changed.
            if (settings.IsDynamic && value.UpdateValue(x))
                manager.Chart.Invalidate();
        }

        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Text");
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void GetChannels(List<string> channels)
        {
            // Appends to the caller's list without clearing it, and skips an empty channel id.
            if (settings.IsDynamic && !string.IsNullOrEmpty(settings.DynamicValue))
                channels.Add(settings.DynamicValue);
        }

        public void ThrowAwayUnnecessaryData(int nrPlanes) { }

        public void Dispose() => value.Remove(manager.View.Provider);
    }

    /// <summary>
    /// A filled rectangle between dynamic left/right base values and top/bottom value axis values;
    /// with FullHeight it spans the whole value range, with BindToTicks the base edges snap to the
    /// nearest tick of the base axis.
    /// </summary>
    internal class ItemRegion : IItem, IControlItem
    {
        public static string InitialName = "Region";
        readonly Manager manager;
        readonly ItemRegionSettings settings;
        readonly DynValue left = new DynValue(), right = new DynValue(), top = new DynValue(), bottom = new DynValue();

        public ItemRegion(Manager manager, ItemRegionSettings settings)
        {
            this.manager = manager;
            this.settings = settings;
            // All four edges are subscribed, even though FullHeight leaves top and bottom unused
            // in Paint.
            left.ApplyConfiguration(settings.DynLeft, manager.View.Provider, null);
            right.ApplyConfiguration(settings.DynRight, manager.View.Provider, null);
            top.ApplyConfiguration(settings.DynTop, manager.View.Provider, null);
            bottom.ApplyConfiguration(settings.DynBottom, manager.View.Provider, null);
        }

        public IItemSettings ItemSettings => settings;
        public Manager Manager => manager;
        public int ColorIndex { get; set; } = -1;
        public int DrawPosition => settings.DrawPosition;
        public string Name => settings.Name;
        public int XAxis { get => settings.XAxis; set => settings.XAxis = value; }
        public int YAxis { get => settings.YAxis; set => settings.YAxis = value; }
        public bool LicenseRequired => false;
        public Bitmap Bitmap => Properties.Resources.regionImage;
        public cytaRio.Shared.ProfileBaseType ProfileType => cytaRio.Shared.ProfileBaseType.INVALID;
        public bool IsActive() => true;

        double Snap(AxisBase axis, double v)
        {
            // Without BindToTicks, or when the base axis has no ticks, the value is used
            // unchanged.
            if (!settings.BindToTicks || axis.Layout.TickList.ticks.Count == 0)
                return v;
            double best = v, dist = double.MaxValue;
            foreach (DoubleTick t in axis.Layout.TickList.ticks)
                if (Math.Abs(t.RelativePosition - v) < dist) { dist = Math.Abs(t.RelativePosition - v); best = t.RelativePosition; }
            return best;
        }

        public void Paint(Graphics gfx, int zIndex)
        {
            // Unlike ItemText, this draws for whatever zIndex it is called with.
            AxisBase b = manager.AbManager.GetBaseAxis(this);
            AxisValue v = manager.AcManager.GetValueAxis(this);
            if (b == null || v == null)
                return;
            int x1 = b.CurrentScale.TransformToPixel(Snap(b, left.CurrentValue));
            int x2 = b.CurrentScale.TransformToPixel(Snap(b, right.CurrentValue));
            // FullHeight spans from the value scale's maximum to its minimum, ignoring the top and
            // bottom values.
            int y1 = v.CurrentScale.TransformToPixel(settings.FullHeight ? v.CurrentScale.Max : top.CurrentValue);
            int y2 = v.CurrentScale.TransformToPixel(settings.FullHeight ? v.CurrentScale.Min : bottom.CurrentValue);
            // Normalised, so left and right or top and bottom values given in either order still
            // produce a positive rectangle.
            var r = Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            if (manager.LayoutManager.BaseAlign != Alignment.Horizontal)
                r = new Rectangle(r.Y, r.X, r.Height, r.Width);
            // Intensity is a percentage: 50 gives 50 × 255 / 100 = 127 with integer division, and
            // the result is kept within 1..255, so 0 still gives 1.
            int alpha = Math.Max(1, Math.Min(255, settings.Intensity * 255 / 100));
            gfx.FillRectangle(manager.ResManager.ManagedBrush(settings.Color, false, alpha), r);
        }

        public void AdvanceTime(long x)
        {
            // The non-short-circuit | updates all four values on every call, even after one has
            // already changed.
            bool changed = left.UpdateValue(x) | right.UpdateValue(x) | top.UpdateValue(x) | bottom.UpdateValue(x);
            if (changed)
                manager.Chart.Invalidate();
        }

        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Region");
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void GetChannels(List<string> channels)
        {
            foreach (DynValueSettings d in new[] { settings.DynLeft, settings.DynRight, settings.DynTop, settings.DynBottom })
                if (!string.IsNullOrEmpty(d.ChannelId)) channels.Add(d.ChannelId);
        }

        public void ThrowAwayUnnecessaryData(int nrPlanes) { }

        public void Dispose()
        {
            foreach (DynValue d in new[] { left, right, top, bottom })
                d.Remove(manager.View.Provider);
        }
    }
}
