/*
 * Builds the WinForms settings pages of the orbit view, each a two-column table of labelled
 * fields. ControlDialogInfo carries the context (host, view mode, offline, preferences) into a
 * page. SettingsPage calls LoadProperties when the control loads, copying values from
 * ManagerSettings or from one item's settings into the fields; SaveProperties copies them back. On
 * preferences pages, saving also calls SaveToRegistry on the settings groups that were touched.
 * ItemPage adds the name, axis and draw-position fields shared by the item pages, and each item
 * page calls the base Load or Save before handling its own fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;
using cytaRio.Shared;

namespace qualelia.View.Orbit.Settings
{
    /// <summary>What the settings pages need to know about where they are shown.</summary>
    internal class ControlDialogInfo
    {
        public IViewHost3 Host { get; private set; }
        /// <summary>
        /// Used as it stands, passed through from the view or given to Get.
        /// </summary>
        public bool PlrHost { get; private set; }
        /// <summary>
        /// Read by pages to decide which fields can be edited: it enables the plane-adapting check
        /// and disables the curve's channel field.
        /// </summary>
        public bool Offline { get; private set; }
        /// <summary>True on the preferences pages, whose values are the registry defaults of new views.</summary>
        public bool Preferences { get; private set; }
        public OrbitView.ViewMode ViewMode { get; private set; }
        /// <summary>
        /// Profile types the page applies to; built from a view, this holds exactly one entry.
        /// </summary>
        public ProfileBaseType[] ProfileTypes { get; private set; }

        /// <summary>
        /// The setters are private, so instances are only built through these factories. The object
        /// initializer works because it runs inside the class.
        /// </summary>
        public static ControlDialogInfo Get(bool plrHost, IViewHost3 host, OrbitView.ViewMode mode, ProfileBaseType[] profileTypes, bool offline, bool preferences)
        {
            return new ControlDialogInfo { PlrHost = plrHost, Host = host, ViewMode = mode, ProfileTypes = profileTypes, Offline = offline, Preferences = preferences };
        }

        /// <summary>
        /// Orbit mode maps to OrbitOperatingChannels and any other mode to CycleOperatingChannels.
        /// Preferences is always false here, so a page built for a view never writes to the
        /// registry.
        /// </summary>
        public static ControlDialogInfo Get(OrbitView view, bool offlineMode)
        {
            var type = view.Mode == OrbitView.ViewMode.Orbit ? ProfileBaseType.OrbitOperatingChannels : ProfileBaseType.CycleOperatingChannels;
            return Get(view.PlrHost, view.Host, view.Mode, new[] { type }, offlineMode, false);
        }
    }

    /// <summary>A page of labelled fields, one per row; LoadProperties fills them, SaveProperties writes them back.</summary>
    internal abstract class SettingsPage : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// TableLayoutPanel fills its cells left to right, so with two columns each label lands in
        /// column 0 and its field in column 1 of the same row. AutoScroll lets long pages such as
        /// the XY-pair page scroll.
        /// </summary>
        readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        protected readonly ControlDialogInfo info;
        protected readonly ManagerSettings managerSettings;

        protected SettingsPage(ControlDialogInfo info, ManagerSettings managerSettings)
        {
            this.info = info;
            this.managerSettings = managerSettings;
            // The label column sizes to its text, and the field column takes all the remaining
            // width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(table);
        }

        /// <summary>
        /// Always adds exactly two cells, label then control, which keeps rows aligned. Adding a
        /// lone control to the table would shift every later label into the field column. The left
        /// and right anchors stretch the field across its cell.
        /// </summary>
        protected T Add<T>(string label, T control) where T : Control
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            table.Controls.Add(control);
            return control;
        }

        protected TextBox TextField(string label) => Add(label, new TextBox());
        protected CheckBox Check(string label) => Add(label, new CheckBox());
        /// <summary>
        /// NumericUpDown throws if Value is set outside Minimum..Maximum. Loads therefore pass
        /// stored values through Clamp first.
        /// </summary>
        protected NumericUpDown Number(string label, decimal min, decimal max, int decimals = 0) =>
            Add(label, new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals });
        /// <summary>
        /// DropDownList allows only the listed items. Items are boxed values such as enums, and
        /// SelectedItem finds them by Equals, so an unboxed setting value selects the matching
        /// entry.
        /// </summary>
        protected ComboBox Choice(string label, params object[] items)
        {
            var cb = Add(label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            cb.Items.AddRange(items);
            return cb;
        }

        /// <summary>A button showing a colour that opens the colour dialog.</summary>
        protected Button ColorButton(string label)
        {
            // The chosen colour lives in the button's BackColor, which the Load and Save methods
            // read and write directly. The dialog opens on the current colour, and Cancel leaves
            // it unchanged.
            var b = Add(label, new Button { FlatStyle = FlatStyle.Flat });
            b.Click += (s, e) =>
            {
                using (var dlg = new ColorDialog { Color = b.BackColor })
                    if (dlg.ShowDialog(this) == DialogResult.OK) b.BackColor = dlg.Color;
            };
            return b;
        }

        /// <summary>
        /// NaN maps to the control's Minimum. Other values are first held within ±7.9e27 so the
        /// cast to decimal cannot overflow, including for infinities, and are then limited to the
        /// control's range. Example: 250 on a 0..100 field gives 100; negative infinity becomes
        /// -7.9e27 and then the Minimum.
        /// </summary>
        protected static decimal Clamp(NumericUpDown n, double v) =>
            double.IsNaN(v) ? n.Minimum : Math.Max(n.Minimum, Math.Min(n.Maximum, (decimal)Math.Max(-7.9e27, Math.Min(7.9e27, v))));

        /// <summary>
        /// An index outside the list falls back to the first item, or to -1 if the list is empty.
        /// Example: index 5 with three items selects index 0.
        /// </summary>
        protected static void SetIndex(ComboBox cb, int i) => cb.SelectedIndex = i >= 0 && i < cb.Items.Count ? i : (cb.Items.Count > 0 ? 0 : -1);

        /// <summary>
        /// Items are added in list order, so a combo's SelectedIndex equals the index into
        /// abSettings or acSettings. ItemPage relies on this when it stores XAxis and YAxis.
        /// </summary>
        protected void AxisChoices(ComboBox xAxis, ComboBox yAxis)
        {
            xAxis.Items.AddRange(managerSettings.abSettings.AxisSettingsList.ToArray());
            yAxis.Items.AddRange(managerSettings.acSettings.AxisSettingsList.ToArray());
        }

        public abstract void LoadProperties();
        public abstract void SaveProperties();

        /// <summary>
        /// Loading waits for the Load event because derived constructors create their fields after
        /// this base constructor has run. A LoadProperties call from the base constructor would
        /// find those fields still null.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadProperties();
        }
    }

    internal class ControlGeneral : SettingsPage
    {
        readonly CheckBox toolbar, legend, allCircles, adapt;
        readonly NumericUpDown updateTime;
        readonly ComboBox baseAlign;

        public ControlGeneral(ControlDialogInfo info, ManagerSettings ms) : base(info, ms)
        {
            toolbar = Check(Properties.Resources.ShowToolbar);
            legend = Check(Properties.Resources.ShowLegend);
            allCircles = Check(Properties.Resources.ShowAllCircles);
            adapt = Check(Properties.Resources.AdaptPlanesString);
            // Only editable when the dialog works offline; otherwise the stored value is shown but
            // cannot be changed.
            adapt.Enabled = info.Offline;
            // Milliseconds, matching the TotalMilliseconds read in LoadProperties and the
            // FromMilliseconds write in SaveProperties.
            updateTime = Number(Properties.Resources.UpdateTime, 1, 100000);
            baseAlign = Choice(Properties.Resources.BaseAxes, Alignment.Horizontal, Alignment.Vertical);
        }

        public override void LoadProperties()
        {
            GeneralSettings g = managerSettings.generalSettings;
            toolbar.Checked = g.showToolbar;
            legend.Checked = g.showLegend;
            allCircles.Checked = g.showAllCircles;
            adapt.Checked = g.adaptPlaneCount;
            // A stored interval outside 1..100000 ms is shown clamped, and saving writes the
            // clamped value back.
            updateTime.Value = Clamp(updateTime, g.UpdateTime.TotalMilliseconds);
            baseAlign.SelectedItem = managerSettings.layoutSettings.baseAlign;
        }

        public override void SaveProperties()
        {
            GeneralSettings g = managerSettings.generalSettings;
            g.showToolbar = toolbar.Checked;
            g.showLegend = legend.Checked;
            g.showAllCircles = allCircles.Checked;
            g.adaptPlaneCount = adapt.Checked;
            g.UpdateTime = TimeSpan.FromMilliseconds((double)updateTime.Value);
            // The pattern match skips the write when nothing is selected, leaving the layout's
            // alignment as it was.
            if (baseAlign.SelectedItem is Alignment a)
                managerSettings.layoutSettings.baseAlign = a;
            // Only preferences pages persist to the registry; on a view's page the values are
            // written only into managerSettings.
            if (info.Preferences)
            {
                g.SaveToRegistry();
                managerSettings.layoutSettings.SaveToRegistry();
            }
        }
    }

    internal class ControlVisuals : SettingsPage
    {
        readonly Button back, fore, chart, grid;
        readonly CheckBox fade;

        public ControlVisuals(ControlDialogInfo info, ManagerSettings ms) : base(info, ms)
        {
            back = ColorButton(Properties.Resources.Background);
            fore = ColorButton(Properties.Resources.Foreground);
            chart = ColorButton(Properties.Resources.ChartColor);
            grid = ColorButton(Properties.Resources.GridColor);
            fade = Check(Properties.Resources.FadeOutOldPlanes);
        }

        public override void LoadProperties()
        {
            ResourceSettings r = managerSettings.resourceSettings;
            back.BackColor = r.backColor;
            fore.BackColor = r.foreColor;
            chart.BackColor = r.chartColor;
            grid.BackColor = r.gridColor;
            // This value belongs to colorSettings, a separate group from resourceSettings, which
            // is why the preferences save below writes both groups.
            fade.Checked = managerSettings.colorSettings.FadeOutColorsForOldPlanes;
        }

        public override void SaveProperties()
        {
            ResourceSettings r = managerSettings.resourceSettings;
            r.backColor = back.BackColor;
            r.foreColor = fore.BackColor;
            r.chartColor = chart.BackColor;
            r.gridColor = grid.BackColor;
            managerSettings.colorSettings.FadeOutColorsForOldPlanes = fade.Checked;
            if (info.Preferences)
            {
                r.SaveToRegistry();
                managerSettings.colorSettings.SaveToRegistry();
            }
        }
    }

    internal class ControlAxisBase : SettingsPage
    {
        readonly int index;
        readonly TextBox name;
        readonly CheckBox showAxis, showLabel, flipped, manual;
        readonly NumericUpDown min, max;

        public ControlAxisBase(ControlDialogInfo info, ManagerSettings ms, int baseAxisIndex) : base(info, ms)
        {
            // Index into abSettings.AxisSettingsList; the page edits that list entry in place.
            index = baseAxisIndex;
            name = TextField(Properties.Resources.Name);
            showAxis = Check(Properties.Resources.ShowAxis);
            showLabel = Check(Properties.Resources.ShowName);
            flipped = Check(Properties.Resources.Flipped);
            manual = Check(Properties.Resources.ManualScale);
            // Three decimals over ±1e12; Clamp keeps stored limits outside this range from
            // throwing.
            min = Number(Properties.Resources.Minimum, -1e12m, 1e12m, 3);
            max = Number(Properties.Resources.Maximum, -1e12m, 1e12m, 3);
        }

        public int BaseAxisIndex => index;

        /// <summary>
        /// Looked up again on every access, so it follows the list's current length; an index past
        /// the end gives null.
        /// </summary>
        AxisBaseSettings Settings => index < managerSettings.abSettings.AxisSettingsList.Count ? managerSettings.abSettings.AxisSettingsList[index] : null;

        /// <summary>
        /// Falls back to the text typed in the field when there is no settings entry.
        /// </summary>
        public string AxisName => Settings?.name ?? name.Text;

        public override void LoadProperties()
        {
            AxisBaseSettings s = Settings;
            // With no entry, the fields keep their defaults, and SaveProperties returns the same
            // way, so nothing is written.
            if (s == null) return;
            name.Text = s.name;
            showAxis.Checked = s.bShowAxis;
            showLabel.Checked = s.bShowLabel;
            flipped.Checked = s.Flipped;
            // Only Manual counts as checked; every other stored mode shows as unchecked.
            manual.Checked = s.ScalingMode == ScalingMode.Manual;
            min.Value = Clamp(min, s.ManualMin);
            max.Value = Clamp(max, s.ManualMax);
        }

        public override void SaveProperties()
        {
            AxisBaseSettings s = Settings;
            if (s == null) return;
            s.name = name.Text;
            s.bShowAxis = showAxis.Checked;
            s.bShowLabel = showLabel.Checked;
            s.Flipped = flipped.Checked;
            // An unchecked box writes DynAuto, so any other automatic mode stored before is
            // replaced by DynAuto on save.
            s.ScalingMode = manual.Checked ? ScalingMode.Manual : ScalingMode.DynAuto;
            s.ManualMin = (double)min.Value;
            s.ManualMax = (double)max.Value;
            if (info.Preferences) s.SaveToRegistry();
        }
    }

    internal class ControlAxisValue : SettingsPage
    {
        readonly int index;
        readonly TextBox name;
        readonly ComboBox mode;
        readonly NumericUpDown decimals, minCircle;
        readonly CheckBox showAxis, showMinMax, flipped;

        public ControlAxisValue(ControlDialogInfo info, ManagerSettings ms, int valueAxisIndex) : base(info, ms)
        {
            index = valueAxisIndex;
            name = TextField(Properties.Resources.Name);
            // The combo offers exactly these three modes; a stored mode outside them leaves the
            // selection as the combo decides, and SaveProperties then keeps the old mode if
            // nothing is selected.
            mode = Choice(Properties.Resources.Scaling, ScalingMode.Manual, ScalingMode.DynAuto, ScalingMode.DynAutoInc);
            // The range includes -1 as well as 0..10.
            decimals = Number(Properties.Resources.DecimalPlaces, -1, 10);
            minCircle = Number(Properties.Resources.MinCircle, 0, 99);
            showAxis = Check(Properties.Resources.ShowAxis);
            showMinMax = Check(Properties.Resources.ShowMinMax);
            flipped = Check(Properties.Resources.Flipped);
        }

        public int ValueAxisIndex => index;

        /// <summary>
        /// Same lookup as the base-axis page, but against acSettings.
        /// </summary>
        AxisValueSettings Settings => index < managerSettings.acSettings.AxisSettingsList.Count ? managerSettings.acSettings.AxisSettingsList[index] : null;

        public string AxisName => Settings?.name ?? name.Text;

        public override void LoadProperties()
        {
            AxisValueSettings s = Settings;
            if (s == null) return;
            name.Text = s.name;
            mode.SelectedItem = s.mode;
            decimals.Value = Clamp(decimals, s.decimalPlaces);
            minCircle.Value = Clamp(minCircle, s.minCirclePercentage);
            showAxis.Checked = s.ShowAxis;
            showMinMax.Checked = s.bShowMinMax;
            flipped.Checked = s.Flipped;
        }

        public override void SaveProperties()
        {
            AxisValueSettings s = Settings;
            if (s == null) return;
            s.name = name.Text;
            if (mode.SelectedItem is ScalingMode m) s.mode = m;
            // The field has no decimal places, so the cast to int drops nothing.
            s.decimalPlaces = (int)decimals.Value;
            s.minCirclePercentage = (double)minCircle.Value;
            s.ShowAxis = showAxis.Checked;
            s.bShowMinMax = showMinMax.Checked;
            s.Flipped = flipped.Checked;
            if (info.Preferences) s.SaveToRegistry();
        }
    }

    /// <summary>The third dimension: the stacked planes, one per result.</summary>
    internal class ControlAxisTime : SettingsPage
    {
        readonly CheckBox showPlanes, locked;
        readonly NumericUpDown planeCount;

        public ControlAxisTime(ControlDialogInfo info, ManagerSettings ms) : base(info, ms)
        {
            showPlanes = Check(Properties.Resources.Perspective);
            // The range comes from LayoutSettings' own limits, so a stored count outside them is
            // clamped on load.
            planeCount = Number(Properties.Resources.PlaneCount, LayoutSettings.MinPlaneCount, LayoutSettings.MaxPlaneCount);
            locked = Check(Properties.Resources.Locked);
        }

        public override void LoadProperties()
        {
            LayoutSettings l = managerSettings.layoutSettings;
            showPlanes.Checked = l.showPlanes;
            planeCount.Value = Clamp(planeCount, l.planeCount);
            locked.Checked = l.LockPerspective;
        }

        public override void SaveProperties()
        {
            LayoutSettings l = managerSettings.layoutSettings;
            l.showPlanes = showPlanes.Checked;
            l.planeCount = (int)planeCount.Value;
            l.LockPerspective = locked.Checked;
            if (info.Preferences) l.SaveToRegistry();
        }
    }

    /// <summary>Common fields of an item page: name, axes and draw position.</summary>
    internal abstract class ItemPage : SettingsPage, IControlItem
    {
        /// <summary>
        /// The same object the derived page also holds under its own specific type, so base and
        /// derived saves write into one instance.
        /// </summary>
        protected readonly IItemSettings item;
        readonly TextBox name;
        readonly ComboBox xAxis, yAxis;
        readonly NumericUpDown drawPosition;

        protected ItemPage(ControlDialogInfo info, ManagerSettings ms, IItemSettings item) : base(info, ms)
        {
            this.item = item;
            name = TextField(Properties.Resources.Name);
            // Both combos start empty; AxisChoices fills them so that their indexes match the axis
            // lists.
            xAxis = Choice(Properties.Resources.BaseAxes);
            yAxis = Choice(Properties.Resources.ValueAxes);
            AxisChoices(xAxis, yAxis);
            drawPosition = Number(Properties.Resources.DrawPosition, -1000, 1000);
        }

        public IItemSettings ItemSettings => item;

        public override void LoadProperties()
        {
            name.Text = item.Name;
            // A stored axis index missing from the list shows as the first axis and is saved as
            // that index.
            SetIndex(xAxis, item.XAxis);
            SetIndex(yAxis, item.YAxis);
            drawPosition.Value = Clamp(drawPosition, item.DrawPosition);
        }

        public override void SaveProperties()
        {
            // An empty name is not saved, so the item keeps its previous name.
            if (name.Text.Length > 0) item.Name = name.Text;
            // An index of -1 (nothing selected, empty axis list) leaves the stored axis unchanged.
            if (xAxis.SelectedIndex >= 0) item.XAxis = xAxis.SelectedIndex;
            if (yAxis.SelectedIndex >= 0) item.YAxis = yAxis.SelectedIndex;
            item.DrawPosition = (int)drawPosition.Value;
        }
    }

    internal class ControlCursor : ItemPage
    {
        readonly ItemCursorSettings s;
        readonly Button color;
        readonly CheckBox top, bottom, connect;
        readonly TextBox topId, bottomId;
        readonly NumericUpDown penWidth;

        /// <summary>
        /// Builds its own dialog info: Orbit mode, no profile types, online and not preferences.
        /// This page therefore never triggers a registry write.
        /// </summary>
        public ControlCursor(ManagerSettings ms, ItemCursorSettings settings, IViewHost3 host)
            : base(ControlDialogInfo.Get(false, host, OrbitView.ViewMode.Orbit, new ProfileBaseType[0], false, false), ms, settings)
        {
            s = settings;
            color = ColorButton(Properties.Resources.Color);
            top = Check(Properties.Resources.TopCursor);
            topId = TextField(Properties.Resources.Channel);
            bottom = Check(Properties.Resources.BottomCursor);
            bottomId = TextField(Properties.Resources.Channel);
            connect = Check(Properties.Resources.ConnectCursors);
            penWidth = Number(Properties.Resources.PenWidth, 0, 90);
        }

        public override void LoadProperties()
        {
            // Common fields first, then the cursor's own; SaveProperties keeps the same order.
            base.LoadProperties();
            color.BackColor = s.Color;
            top.Checked = s.EnableTopCursor;
            // Writes go into the existing position objects' ChannelId, not into new position
            // objects.
            topId.Text = s.TopCursorPosition.ChannelId;
            bottom.Checked = s.EnableBotCursor;
            bottomId.Text = s.BotCursorPosition.ChannelId;
            connect.Checked = s.ConnectCursor;
            penWidth.Value = Clamp(penWidth, s.PenWidth);
        }

        public override void SaveProperties()
        {
            base.SaveProperties();
            s.Color = color.BackColor;
            s.EnableTopCursor = top.Checked;
            s.TopCursorPosition.ChannelId = topId.Text;
            s.EnableBotCursor = bottom.Checked;
            s.BotCursorPosition.ChannelId = bottomId.Text;
            s.ConnectCursor = connect.Checked;
            s.PenWidth = (int)penWidth.Value;
        }
    }

    internal class ControlImage : ItemPage
    {
        readonly ItemImageSettings s;
        readonly TextBox path;
        readonly ComboBox fill, size;
        readonly NumericUpDown intensity;
        readonly CheckBox saveInLayout;

        public ControlImage(ControlDialogInfo info, ManagerSettings ms, ItemImageSettings settings) : base(info, ms, settings)
        {
            s = settings;
            path = TextField(Properties.Resources.Image);
            fill = Choice(Properties.Resources.FillStyle, FillStyle.None, FillStyle.Opaque, FillStyle.Trans, FillStyle.Empty);
            size = Choice(Properties.Resources.SizeMode, SizeMode.Enlarge, SizeMode.Original, SizeMode.Manual);
            intensity = Number(Properties.Resources.Intensity, 0, 100);
            // The only label here not taken from the resources.
            saveInLayout = Check("Save in layout");
        }

        public override void LoadProperties()
        {
            base.LoadProperties();
            path.Text = s.PathItemImage;
            saveInLayout.Checked = s.SaveInLayout;
            // Enum values match the boxed combo items by Equals.
            fill.SelectedItem = s.FillStyle;
            size.SelectedItem = s.SizeMode;
            intensity.Value = Clamp(intensity, s.Intensity);
        }

        public override void SaveProperties()
        {
            base.SaveProperties();
            s.PathItemImage = path.Text;
            if (fill.SelectedItem is FillStyle f) s.FillStyle = f;
            if (size.SelectedItem is SizeMode m) s.SizeMode = m;
            s.Intensity = (int)intensity.Value;
            s.SaveInLayout = saveInLayout.Checked;
        }
    }

    internal class ControlRegion : ItemPage
    {
        readonly ItemRegionSettings s;
        readonly Button color;
        readonly NumericUpDown intensity, left, right, top, bottom;
        readonly CheckBox bindToTicks, fullHeight;

        public ControlRegion(ControlDialogInfo info, ManagerSettings ms, ItemRegionSettings settings) : base(info, ms, settings)
        {
            s = settings;
            color = ColorButton(Properties.Resources.Color);
            intensity = Number(Properties.Resources.Intensity, 0, 100);
            left = Number(Properties.Resources.Left, -1e12m, 1e12m, 3);
            right = Number(Properties.Resources.Right, -1e12m, 1e12m, 3);
            top = Number(Properties.Resources.Top, -1e12m, 1e12m, 3);
            bottom = Number(Properties.Resources.Bottom, -1e12m, 1e12m, 3);
            bindToTicks = Check(Properties.Resources.BindToTicks);
            fullHeight = Check(Properties.Resources.FullHeight);
        }

        public override void LoadProperties()
        {
            base.LoadProperties();
            color.BackColor = s.Color;
            intensity.Value = Clamp(intensity, s.Intensity);
            // The page edits only the DefaultValue of each dynamic bound, not the rest of that
            // bound's settings.
            left.Value = Clamp(left, s.DynLeft.DefaultValue);
            right.Value = Clamp(right, s.DynRight.DefaultValue);
            top.Value = Clamp(top, s.DynTop.DefaultValue);
            bottom.Value = Clamp(bottom, s.DynBottom.DefaultValue);
            bindToTicks.Checked = s.BindToTicks;
            fullHeight.Checked = s.FullHeight;
        }

        public override void SaveProperties()
        {
            base.SaveProperties();
            s.Color = color.BackColor;
            s.Intensity = (int)intensity.Value;
            s.DynLeft.DefaultValue = (double)left.Value;
            s.DynRight.DefaultValue = (double)right.Value;
            s.DynTop.DefaultValue = (double)top.Value;
            s.DynBottom.DefaultValue = (double)bottom.Value;
            s.BindToTicks = bindToTicks.Checked;
            s.FullHeight = fullHeight.Checked;
        }
    }

    internal class ControlText : ItemPage
    {
        readonly ItemTextSettings s;
        readonly TextBox text, channel;
        readonly CheckBox dynamic;
        readonly NumericUpDown x, y;

        public ControlText(ControlDialogInfo info, ManagerSettings ms, ItemTextSettings settings) : base(info, ms, settings)
        {
            s = settings;
            text = TextField(Properties.Resources.AddText);
            dynamic = Check(Properties.Resources.Dynamic);
            channel = TextField(Properties.Resources.Channel);
            x = Number("X", -1e12m, 1e12m, 3);
            y = Number("Y", -1e12m, 1e12m, 3);
        }

        public override void LoadProperties()
        {
            base.LoadProperties();
            text.Text = s.Text;
            dynamic.Checked = s.IsDynamic;
            channel.Text = s.DynamicValue;
            x.Value = Clamp(x, s.X);
            y.Value = Clamp(y, s.Y);
        }

        public override void SaveProperties()
        {
            base.SaveProperties();
            s.Text = text.Text;
            s.IsDynamic = dynamic.Checked;
            s.DynamicValue = channel.Text;
            s.X = (double)x.Value;
            s.Y = (double)y.Value;
        }
    }

    internal class ControlXYPair : ItemPage
    {
        readonly ItemXYPairSettings s;
        readonly TextBox xId, yId, enableId, resetId;
        readonly NumericUpDown pairs, dot, track, period;
        readonly CheckBox trajectory;
        readonly ComboBox sampling;

        public ControlXYPair(ControlDialogInfo info, ManagerSettings ms, ItemXYPairSettings settings) : base(info, ms, settings)
        {
            s = settings;
            xId = TextField("X");
            yId = TextField("Y");
            enableId = TextField(Properties.Resources.Enable);
            resetId = TextField(Properties.Resources.Reset);
            // At least one pair is tracked; zero cannot be entered.
            pairs = Number(Properties.Resources.TrackedPairs, 1, 100000);
            dot = Number(Properties.Resources.DotSize, 0, 100);
            track = Number(Properties.Resources.PenWidth, 0, 90);
            trajectory = Check(Properties.Resources.Trajectory);
            sampling = Choice(Properties.Resources.Sampling, XYSamplingMethod.EverySample, XYSamplingMethod.EveryPeriod);
            // Shown and saved whatever sampling method is chosen.
            period = Number(Properties.Resources.SamplingPeriod, 1, 1000000);
        }

        public override void LoadProperties()
        {
            base.LoadProperties();
            xId.Text = s.XSignalID;
            yId.Text = s.YSignalID;
            enableId.Text = s.EnableID;
            resetId.Text = s.ResetId;
            pairs.Value = Clamp(pairs, s.TrackedPairs);
            dot.Value = Clamp(dot, s.DotSize);
            track.Value = Clamp(track, s.TrackWidth);
            trajectory.Checked = s.TrajectoryMode;
            sampling.SelectedItem = s.SamplingMethod;
            period.Value = Clamp(period, s.SamplingPeriod);
        }

        public override void SaveProperties()
        {
            base.SaveProperties();
            s.XSignalID = xId.Text;
            s.YSignalID = yId.Text;
            s.EnableID = enableId.Text;
            s.ResetId = resetId.Text;
            s.TrackedPairs = (int)pairs.Value;
            s.DotSize = (int)dot.Value;
            s.TrackWidth = (int)track.Value;
            s.TrajectoryMode = trajectory.Checked;
            if (sampling.SelectedItem is XYSamplingMethod m) s.SamplingMethod = m;
            s.SamplingPeriod = (int)period.Value;
        }
    }

    /// <summary>A circle curve: its cycle calculation, colour and pen, and how many results it keeps.</summary>
    internal class ControlCurvesCircle : ItemPage, IApplyToPreferencesControl
    {
        readonly CurveSettings s;
        readonly TextBox id;
        readonly ComboBox color;
        readonly NumericUpDown penWidth, buffer, skip;
        readonly CheckBox show, skipping;

        public ControlCurvesCircle(ControlDialogInfo info, ManagerSettings ms, CurveSettings settings) : base(info, ms, settings)
        {
            s = settings;
            id = TextField(Properties.Resources.Channel);
            // Channel editing is allowed only online and on a view's own page. A preferences save
            // skips the channel id anyway.
            id.Enabled = !info.Offline && !info.Preferences;
            color = Choice(Properties.Resources.Color);
            // Pool names are added in pool order, so the combo index is the pool index stored as
            // ColorIndexOrbit.
            for (int i = 0; i < ms.resourceSettings.colorPool.Length; i++)
                color.Items.Add(ms.resourceSettings.colorPool[i].Name);
            penWidth = Number(Properties.Resources.PenWidth, 0, 90);
            show = Check(Properties.Resources.Curve);
            buffer = Number(Properties.Resources.BufferSize, 0, 100000);
            skipping = Check(Properties.Resources.SkipResults);
            skip = Number(Properties.Resources.SkipResults, 0, 100000);
        }

        public override void LoadProperties()
        {
            base.LoadProperties();
            id.Text = s.SpecificSettings.Id;
            // An index past the pool falls back to the first colour.
            SetIndex(color, s.ColorIndexOrbit);
            penWidth.Value = Clamp(penWidth, s.PenWidthOrbit);
            show.Checked = s.ShowOrbitOrCircle;
            buffer.Value = Clamp(buffer, s.BufferSize);
            skipping.Checked = s.EnableResultSkipping;
            skip.Value = Clamp(skip, s.NrToSkip);
        }

        public override void SaveProperties() => Save(s, info.Preferences);

        /// <summary>
        /// With preferences set, the common item fields and the channel id are skipped, since they
        /// describe one curve rather than a default. The remaining values are then written to the
        /// registry. Otherwise base.SaveProperties writes the common fields into the same object as
        /// s.
        /// </summary>
        void Save(CurveSettings target, bool preferences)
        {
            if (!preferences)
            {
                base.SaveProperties();
                target.SpecificSettings.Id = id.Text;
            }
            target.ColorIndexOrbit = color.SelectedIndex;
            target.PenWidthOrbit = (int)penWidth.Value;
            target.ShowOrbitOrCircle = show.Checked;
            target.BufferSize = (int)buffer.Value;
            target.EnableResultSkipping = skipping.Checked;
            target.NrToSkip = (int)skip.Value;
            if (preferences)
                target.SaveToRegistry();
        }

        /// <summary>
        /// Offered only on a view's page; on a preferences page the normal save already writes the
        /// defaults.
        /// </summary>
        public bool CanApplyToPreferences() => !info.Preferences;

        /// <summary>
        /// Copies the page's values into a new Circle-mode CurveSettings, whatever the view's mode,
        /// and saves it to the registry. The curve being edited on this page is left unchanged.
        /// </summary>
        public void ApplyToPreferences() =>
            Save(new CurveSettings(new AcSettings(OrbitView.ViewMode.Circle), OrbitView.ViewMode.Circle), true);
    }
}
