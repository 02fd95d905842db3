/*
 * Keeps the orbit view's value axes, base axes and plotted items, and moves them between live
 * objects, settings snapshots and XML. AcManager holds the value axes and the items, and AbManager
 * holds the base axes; both reach the rest of the view through the shared Manager, whose
 * LayoutManager decides on which side each axis sits. A change takes the path CreateSettings, an
 * edit of the copy, then ApplySettings: axes and items are matched by list position, reused where
 * the kind fits and otherwise created or disposed. The flags set on SettingsActions tell the
 * caller how much to lay out and repaint. LoadFromXml only builds settings, and nothing changes on
 * screen until they are passed to ApplySettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>Settings of the value axes and of every plotted item.</summary>
    internal class AcSettings
    {
        public readonly OrbitView.ViewMode Mode;
        public List<AxisValueSettings> AxisSettingsList = new List<AxisValueSettings>();
        /// <summary>
        /// Order matters in both lists: ApplySettings matches each entry with the live axis or item
        /// at the same index.
        /// </summary>
        public List<IItemSettings> ItemSettingsList = new List<IItemSettings>();

        public AcSettings(OrbitView.ViewMode mode)
        {
            Mode = mode;
        }
    }

    /// <summary>
    /// Owns the value axes and the items (curves, XY pairs, cursors, images, regions, texts). Items
    /// refer to their axes by index into the axis lists.
    /// </summary>
    internal class AcManager : IDisposable, IClientInfoRetriever
    {
        readonly Manager manager;
        readonly List<AxisValue> valueAxes = new List<AxisValue>();
        readonly List<IItem> items = new List<IItem>();
        /// <summary>
        /// Filled only by UpdatePositions from valueAxes, and out of date until it runs again after
        /// the axis list changes.
        /// </summary>
        readonly List<Axis> topLeft = new List<Axis>(), bottomRight = new List<Axis>();

        public AcManager(Manager manager)
        {
            this.manager = manager;
        }

        public List<IItem> Items => items;
        public List<AxisValue> ValueAxes => valueAxes;
        public List<Axis> TopLeftAxes => topLeft;
        public List<Axis> BottomRightAxes => bottomRight;
        /// <summary>
        /// These lists are built anew on each call and keep the items' order.
        /// </summary>
        public List<ItemCurve> Curves => items.OfType<ItemCurve>().ToList();
        public List<ItemOrbitCurve> AllOrbitCurves => items.OfType<ItemOrbitCurve>().ToList();
        public ItemCurve FirstCurve => items.OfType<ItemCurve>().FirstOrDefault();
        public ItemCircleCurve FirstCircleCurve => items.OfType<ItemCircleCurve>().FirstOrDefault();

        /// <summary>The orbit (main) value axis, or the first one.</summary>
        public AxisValue MainAxis => valueAxes.FirstOrDefault(a => a.MainAxis) ?? valueAxes.FirstOrDefault();

        /// <summary>
        /// The item's YAxis is clamped into range, so with two axes an index of 5 gives the last
        /// axis and -1 gives the first; only an empty axis list gives null.
        /// </summary>
        public AxisValue GetValueAxis(IItem item) =>
            valueAxes.Count == 0 ? null : valueAxes[Math.Max(0, Math.Min(valueAxes.Count - 1, item.YAxis))];

        public List<IItem> GetItems(AxisValue axis)
        {
            int index = valueAxes.IndexOf(axis);
            // Uses the same clamp as GetValueAxis, so an item is listed under the axis it is drawn
            // on; an axis not in the list gives index -1, which no clamped index equals, so the
            // result is empty.
            return items.FindAll(i => Math.Max(0, Math.Min(valueAxes.Count - 1, i.YAxis)) == index);
        }

        public bool IsAlone(AxisValue axis) => valueAxes.Count == 1 && valueAxes[0] == axis;

        /// <summary>
        /// True when any value axis or any base axis of the AbManager is zoomed.
        /// </summary>
        public bool IsZoomed() => valueAxes.Exists(a => a.IsZoomed()) || manager.AbManager.Axes.Exists(a => a.IsZoomed());

        public ClientInfo GetClientInfo(int curveIndex)
        {
            List<ItemCurve> curves = Curves;
            // The index counts curves only, not other items, and an index out of range gives null.
            return curveIndex >= 0 && curveIndex < curves.Count ? curves[curveIndex].ClientInfo : null;
        }

        /// <summary>Sorts the value axes to their sides.</summary>
        public void UpdatePositions()
        {
            // Both side lists are rebuilt from scratch; each axis's preferred position goes
            // through the layout manager, which gives the side the axis actually takes.
            topLeft.Clear();
            bottomRight.Clear();
            foreach (AxisValue a in valueAxes)
            {
                a.Layout.Position = manager.LayoutManager.GetValuePos(a.PrefPos);
                (a.Layout.Position == Position.TopLeft ? topLeft : bottomRight).Add(a);
            }
        }

        /// <summary>A zoom on the main base axis is repeated on the main value axis.</summary>
        public void PassZoomOperation(ZoomInformation zoomInformation)
        {
            if (MainAxis != null)
                ZoomInformation.PassOrbitZoomOperation(zoomInformation, MainAxis);
        }

        public AcSettings CreateSettings()
        {
            // Settings are taken from each axis and item in list order, so ApplySettings can match
            // them back by index.
            var s = new AcSettings(manager.View.Mode);
            valueAxes.ForEach(a => s.AxisSettingsList.Add(a.CreateSettings()));
            foreach (IItem item in items)
                s.ItemSettingsList.Add(CreateItemSettings(item));
            return s;
        }

        static IItemSettings CreateItemSettings(IItem item)
        {
            // Cases are tried in order, so an item that matches an earlier type never reaches the
            // IControlItem case, where the held settings are cloned so that edits to the snapshot
            // do not reach the item.
            switch (item)
            {
                case ItemCurve c: return c.CreateSettings();
                case ItemXYPair p: return p.CreateSettings();
                case ItemCursor c: return c.CreateSettings();
                case ItemImage i: return i.CreateSettings();
                case IControlItem c: return c.ItemSettings.Clone();
                default: throw new NotSupportedException(item.GetType().Name);
            }
        }

        IItem CreateItem(IItemSettings s)
        {
            // Each settings object is cloned, so the new item does not share it with the snapshot
            // the caller keeps; a CurveSettings gives an orbit curve in Orbit mode and a circle
            // curve in any other mode.
            switch (s)
            {
                case CurveSettings c:
                    return manager.View.Mode == OrbitView.ViewMode.Orbit
                        ? new ItemOrbitCurve(manager, (CurveSettings)c.Clone(), true)
                        : new ItemCircleCurve(manager, (CurveSettings)c.Clone(), true);
                case ItemXYPairSettings p: return new ItemXYPair(manager, (ItemXYPairSettings)p.Clone());
                case ItemCursorSettings c: return new ItemCursor(manager, (ItemCursorSettings)c.Clone());
                case ItemImageSettings i: return new ItemImage(manager, (ItemImageSettings)i.Clone());
                case ItemRegionSettings r: return new ItemRegion(manager, (ItemRegionSettings)r.Clone());
                case ItemTextSettings t: return new ItemText(manager, (ItemTextSettings)t.Clone());
                default: throw new NotSupportedException(s.GetType().Name);
            }
        }

        /// <summary>
        /// Existing axes and items take the new settings in place where the kind matches, so curves
        /// keep their data; the rest is created anew or disposed.
        /// </summary>
        public void ApplySettings(AcSettings newSettings, SettingsActions actions)
        {
            // The count before the change shows afterwards whether axes were added or removed,
            // which needs a full layout.
            int axisCount = valueAxes.Count;
            for (int i = 0; i < newSettings.AxisSettingsList.Count; i++)
            {
                AxisValueSettings s = newSettings.AxisSettingsList[i];
                if (i >= valueAxes.Count)
                {
                    // A new axis takes its MainAxis flag from the settings and is visible only
                    // while the view is active and the settings show the axis; it then gets the
                    // settings like an existing axis.
                    var axis = new AxisValue(manager, -1, i + 1, s.MainAxis);
                    axis.Control.Visible = manager.View.Active && s.ShowAxis;
                    valueAxes.Add(axis);
                }
                valueAxes[i].ApplySettings(s, actions);
            }
            // Surplus axes are removed from the end, so the axes before them keep their state.
            while (valueAxes.Count > newSettings.AxisSettingsList.Count)
                RemoveAxis(valueAxes[valueAxes.Count - 1]);
            if (axisCount != valueAxes.Count)
                actions.FullLayout = true;

            // old holds the previous items by position; each slot set to null has been reused, and
            // whatever is left is disposed further down.
            var old = new List<IItem>(items);
            items.Clear();
            for (int i = 0; i < newSettings.ItemSettingsList.Count; i++)
            {
                IItemSettings s = newSettings.ItemSettingsList[i];
                IItem reuse = i < old.Count ? old[i] : null;
                // Only curves, XY pairs and cursors are updated in place, and only when the item
                // at the same index is of the kind the settings describe. Any other pair, such as
                // an image at that slot or a curve and a cursor that swapped places, gets a new
                // item from CreateItem, and the whole view is marked for recalculation and
                // repaint.
                if (reuse is ItemCurve c && s is CurveSettings cs) { c.ApplySettings(cs, actions); old[i] = null; }
                else if (reuse is ItemXYPair p && s is ItemXYPairSettings ps) { p.ApplySettings(ps, actions); old[i] = null; }
                else if (reuse is ItemCursor k && s is ItemCursorSettings ks) { k.ApplySettings(ks, actions); old[i] = null; }
                else { reuse = CreateItem(s); actions.calcPaintData = true; actions.InvalidateAll = true; }
                items.Add(reuse);
            }
            // Every old item not reused, including those beyond the new count, is disposed, and
            // its removal needs a full layout.
            foreach (IItem gone in old)
                if (gone != null) { gone.Dispose(); actions.FullLayout = true; }
            if (old.Count != items.Count)
                actions.FullLayout = true;
            // Positions are computed only now that the axis list has its final length, and then
            // every axis label is updated.
            UpdatePositions();
            foreach (AxisValue a in valueAxes)
                a.UpdateLabel();
            // The view shows its chart only while it holds items (added in the dialog or dropped).
            if (items.Count > old.Count)
                manager.OnCurveAdded(false);
            else if (items.Count < old.Count)
                manager.OnCurveRemoved(false);
        }

        void RemoveAxis(AxisValue axis)
        {
            // The axis leaves the list before it is disposed, and its control leaves the view's
            // controls before it is disposed.
            valueAxes.Remove(axis);
            axis.Dispose();
            manager.View.Controls.Remove(axis.Control);
            axis.Control.Dispose();
        }

        public void Dispose()
        {
            // Items are disposed and cleared before the value axes are disposed.
            items.ForEach(i => i.Dispose());
            items.Clear();
            valueAxes.ForEach(a => a.Dispose());
        }

        public void ResetAdvanceParameters()
        {
            foreach (ItemCurve c in Curves)
                c.ResetAdvanceParameters();
        }

        public void ClearPaintHistory()
        {
            foreach (ItemCurve c in Curves)
                c.ClearPaintData();
        }

        /// <summary>Every curve keeps as many results as there are planes; offline inputs give no extra limit here.</summary>
        public void UpdateOfflineInspectraInputs(int nrOfflineInspectraInputs)
        {
            // Every item, not only curves, trims its data to the layout's plane count.
            foreach (IItem item in items)
                item.ThrowAwayUnnecessaryData(manager.LayoutManager.PlaneCount);
        }

        public void GetChannels(List<string> channels)
        {
            // The caller owns the list; axes add their channels first, then items in list order.
            valueAxes.ForEach(a => a.GetChannels(channels));
            items.ForEach(i => i.GetChannels(channels));
        }

        /// <summary>Largest number of values in the newest cycle of the circle curves.</summary>
        public int GetMaxNumberOfValues_Cycle()
        {
            int max = 0;
            foreach (ItemCircleCurve c in items.OfType<ItemCircleCurve>())
                max = Math.Max(max, c.GetMostRecentCurveData()?.CycleResult?.ResampledValues?.Length ?? 0);
            return max;
        }

        /// <summary>Gives the items the colours of the pool in their order.</summary>
        public void AutoColor()
        {
            // An empty pool still gives n = 1, so every item gets index 0 and nothing divides by
            // zero; 4 colours and 6 items give indices 0, 1, 2, 3, 0, 1.
            int n = Math.Max(1, manager.Res.colorPool.Length);
            for (int i = 0; i < items.Count; i++)
                items[i].ColorIndex = i % n;
        }

        #region names, colours and draw positions

        public static int UnusedCurveColorIndex(AcSettings acSettings, ResourceSettings resSettings)
        {
            // Works on settings, not live items, so colours chosen in settings not yet applied
            // count. The lowest unused index is returned; when all are taken, the count of all
            // item settings, coloured or not, is cycled through the pool, for example 6 items and
            // 4 colours give 6 % 4 = 2.
            var used = new HashSet<int>(acSettings.ItemSettingsList.OfType<IItemSettingsWithColorIndex>().Select(s => s.ColorIndex));
            int n = Math.Max(1, resSettings.colorPool.Length);
            for (int i = 0; i < n; i++)
                if (!used.Contains(i)) return i;
            return acSettings.ItemSettingsList.Count % n;
        }

        /// <summary>The item kind's initial name with a number: "Curve 2".</summary>
        public static string GetInitialName(Type itemType, int number)
        {
            // FlattenHierarchy also finds a public static InitialName declared on a base type.
            // Without such a field, or when its value is not a string, the type name without
            // "Item" is used, so ItemCursor gives "Cursor". A number of 0 or less gives the prefix
            // alone.
            FieldInfo f = itemType.GetField("InitialName", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            string prefix = f?.GetValue(null) as string ?? itemType.Name.Replace("Item", "");
            return number > 0 ? prefix + " " + number : prefix;
        }

        /// <summary>The initial name with the lowest number not yet used in the settings.</summary>
        public static string GetAvailableName(AcSettings acSettings, Type itemType)
        {
            // Names are compared exactly. With the prefix "Curve" and "Curve 1" and "Curve 3"
            // taken, the result is "Curve 2". The loop ends because the set of used names is
            // finite.
            var used = new HashSet<string>(acSettings.ItemSettingsList.Select(s => s.Name));
            for (int n = 1; ; n++)
            {
                string name = GetInitialName(itemType, n);
                if (!used.Contains(name)) return name;
            }
        }

        /// <summary>One above the highest draw position of the other items, so a new item is painted on top.</summary>
        public static int GetNextDrawPosition(IItemSettings settings, List<IItemSettings> list)
        {
            // The item itself is skipped, so its own position does not count. An empty list gives
            // 0, and positions 0, 4 and 2 give 5.
            int max = -1;
            foreach (IItemSettings s in list)
                if (s != settings) max = Math.Max(max, s.DrawPosition);
            return max + 1;
        }

        #endregion

        #region client infos

        public static int GetModuleNrOfId(string id, IViewHost3 host)
        {
            var mnp = host?.GetService(typeof(IModuleNumberProvider)) as IModuleNumberProvider;
            // -1 when there is no host, no such service or no id.
            return mnp == null || string.IsNullOrEmpty(id) ? -1 : mnp.GetModuleNumber(id);
        }

        public bool UpdateClientInfo(string id, ClientInfo clientInfo) => UpdateClientInfo(id, clientInfo, manager.View.Host);

        /// <summary>
        /// Fills the client info with the calculation information the host has for the id; returns
        /// whether the info is valid afterwards.
        /// </summary>
        public static bool UpdateClientInfo(string id, ClientInfo clientInfo, IViewHost3 host)
        {
            var provider = host?.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;
            // A missing provider, an empty id or info of another type all pass null. The client
            // info is updated in every case, must not be null, and its IsValid decides the result.
            var info = string.IsNullOrEmpty(id) ? null : provider?.GetInspectraInfo(id) as CalculationInformation;
            clientInfo.UpdateInfo(info);
            return clientInfo.IsValid;
        }

        #endregion

        #region xml

        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            // LoadFromXml knows only the child names Curve, XYPair, Cursor, Image, Region and Text
            // under Items, so each item must write one element under Items with one of these names
            // to be read back.
            xmlOut.WriteStartElement("AcManager");
            xmlOut.WriteStartElement("ValueAxes");
            foreach (AxisValue a in valueAxes)
            {
                xmlOut.WriteStartElement("ValueAxis");
                a.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Items");
            foreach (IItem item in items)
                item.SaveToXml(viewHost, xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteEndElement();
        }

        public AcSettings LoadFromXml(IViewHost3 viewHost, XmlNode node)
        {
            OrbitView.ViewMode mode = manager.View.Mode;
            var s = new AcSettings(mode);
            // node is the parent that holds AcManager; without one, empty settings are returned
            // rather than an error.
            node = node?["AcManager"];
            if (node == null)
                return s;
            // Axes and items are numbered separately, each from 1 in document order.
            int n = 0;
            foreach (XmlNode a in node.SelectNodes("ValueAxes/ValueAxis"))
                s.AxisSettingsList.Add(AxisValueSettings.LoadFromXml(a, mode, ++n));
            n = 0;
            XmlNode list = node["Items"];
            if (list != null)
                foreach (XmlNode i in list.ChildNodes)
                {
                    // The number is counted before the switch, so an unknown element is skipped
                    // but still uses up a number: Curve, Note, Curve gives the curves numbers 1
                    // and 3.
                    n++;
                    switch (i.Name)
                    {
                        case "Curve": s.ItemSettingsList.Add(CurveSettings.LoadFromXml(i, n, mode)); break;
                        case "XYPair": s.ItemSettingsList.Add(ItemXYPairSettings.LoadFromXml(i, n)); break;
                        case "Cursor": s.ItemSettingsList.Add(ItemCursorSettings.LoadFromXml(viewHost, i, n)); break;
                        case "Image": s.ItemSettingsList.Add(ItemImageSettings.LoadFromXml(viewHost, i, n)); break;
                        case "Region": s.ItemSettingsList.Add(ItemRegionSettings.LoadFromXml(i, n)); break;
                        case "Text": s.ItemSettingsList.Add(ItemTextSettings.LoadFromXml(i, n)); break;
                    }
                }
            return s;
        }

        #endregion
    }

    internal class AbSettings
    {
        public List<AxisBaseSettings> AxisSettingsList = new List<AxisBaseSettings>();
    }

    /// <summary>Owns the base axes; the main one carries the orbit's X direction.</summary>
    internal class AbManager
    {
        readonly Manager manager;
        readonly List<AxisBase> axes = new List<AxisBase>();
        readonly List<Axis> topLeft = new List<Axis>(), bottomRight = new List<Axis>();
        /// <summary>
        /// NaN until the first valid diameter is stored; NaN equals no value, so the first real
        /// diameter always counts as a change.
        /// </summary>
        double clearanceDiameter = double.NaN;

        public AbManager(Manager manager)
        {
            this.manager = manager;
        }

        public List<AxisBase> Axes => axes;
        public List<Axis> TopLeftAxes => topLeft;
        public List<Axis> BottomRightAxes => bottomRight;
        public AxisBase MainAxis => axes.FirstOrDefault(a => a.MainAxis) ?? axes.FirstOrDefault();

        /// <summary>
        /// Clamped into range with the item's XAxis, as GetValueAxis does with YAxis.
        /// </summary>
        public AxisBase GetBaseAxis(IItem item) =>
            axes.Count == 0 ? null : axes[Math.Max(0, Math.Min(axes.Count - 1, item.XAxis))];

        public void UpdatePositions()
        {
            topLeft.Clear();
            bottomRight.Clear();
            foreach (AxisBase a in axes)
            {
                a.Layout.Position = manager.LayoutManager.GetBasePos(a.PrefPos);
                (a.Layout.Position == Position.TopLeft ? topLeft : bottomRight).Add(a);
            }
        }

        /// <summary>A zoom on the main value axis is repeated on the main base axis.</summary>
        public void PassZoomOperation(ZoomInformation zoomInformation)
        {
            if (MainAxis != null)
                ZoomInformation.PassOrbitZoomOperation(zoomInformation, MainAxis);
        }

        public AbSettings CreateSettings()
        {
            var s = new AbSettings();
            axes.ForEach(a => s.AxisSettingsList.Add(a.CreateSettings()));
            return s;
        }

        public void ApplySettings(AbSettings newSettings, SettingsActions actions)
        {
            int count = axes.Count;
            for (int i = 0; i < newSettings.AxisSettingsList.Count; i++)
            {
                AxisBaseSettings s = newSettings.AxisSettingsList[i];
                if (i >= axes.Count)
                {
                    var axis = new AxisBase(manager, s);
                    axis.Control.Visible = manager.View.Active && s.ShowAxis;
                    axes.Add(axis);
                }
                else if (axes[i].ApplySettings(s))
                    actions.FullLayout = true;
            }
            // Surplus axes are taken from the end, and their controls leave the view and are
            // disposed.
            while (axes.Count > newSettings.AxisSettingsList.Count && axes.Count > 0)
            {
                AxisBase a = axes[axes.Count - 1];
                axes.Remove(a);
                manager.View.Controls.Remove(a.Control);
                a.Control.Dispose();
            }
            if (count != axes.Count)
                actions.FullLayout = true;
            UpdatePositions();
        }

        /// <summary>
        /// Gives every main base axis at least its tick at 0; the first curve on an axis without a
        /// main axis makes the first base axis the main one.
        /// </summary>
        public static void UpdateInitialTicks(AbSettings abSettings, AcSettings acSettings, IViewHost host)
        {
            if (abSettings.AxisSettingsList.Count > 0 && !abSettings.AxisSettingsList.Exists(a => a.MainAxis)
                && acSettings.ItemSettingsList.Exists(i => i is CurveSettings))
                abSettings.AxisSettingsList[0].MainAxis = true;
            // A tick at 0 is added only to a main axis with an empty tick list, so ticks already
            // loaded are never replaced.
            foreach (AxisBaseSettings a in abSettings.AxisSettingsList)
                if (a.MainAxis && a.TickList.ticks.Count == 0)
                    a.TickList.ticks.Add(new DoubleTick(0, 0.0, ""));
        }

        /// <summary>
        /// Records the newest clearance diameter of the orbit; a change moves the clearance circle,
        /// so the base side must be laid out again.
        /// </summary>
        public bool UpdateTicksForOrbit(double clearanceDiameter)
        {
            // NaN or an unchanged value gives false; true comes only when a new value was stored
            // and a main axis exists to be laid out again.
            if (clearanceDiameter == this.clearanceDiameter || double.IsNaN(clearanceDiameter))
                return false;
            this.clearanceDiameter = clearanceDiameter;
            return MainAxis != null;
        }

        /// <summary>The same for the first curve, after offline results were replayed.</summary>
        public bool UpdateTicksForMainCurve()
        {
            ItemCurve curve = manager.AcManager.FirstCurve;
            // Without a curve nothing changes and the result is false.
            return curve != null && UpdateTicksForOrbit(curve.GetNewestClearanceDiameter());
        }

        /// <summary>Autoscales the base axes and lays them out.</summary>
        public void CalcAxes(Graphics gfx)
        {
            foreach (AxisBase a in axes)
            {
                a.AutoScale();
                a.Layout.DoLayout(gfx);
            }
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // One BaseAxis element per axis in list order, which LoadFromXml reads back with
            // numbers from 1.
            xmlOut.WriteStartElement("AbManager");
            foreach (AxisBase a in axes)
            {
                xmlOut.WriteStartElement("BaseAxis");
                a.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        public AbSettings LoadFromXml(XmlNode node)
        {
            var s = new AbSettings();
            int n = 0;
            // node is the parent of AbManager; when it is missing, empty settings are returned
            // rather than an error.
            XmlNode list = node?["AbManager"];
            if (list != null)
                foreach (XmlNode a in list.SelectNodes("BaseAxis"))
                    s.AxisSettingsList.Add(AxisBaseSettings.LoadFromXml(a, manager.View.Mode, ++n));
            return s;
        }
    }
}
