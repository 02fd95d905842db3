/*
 * Keeps an extra text label inside a chart control and fills it from a user-editable template,
 * replacing %-prefixed placeholders with marker coordinates, the marker distance, the marker value
 * difference or the main axis unit. AdditionalLegendSettings holds the template and the enabled
 * flag. AdditionalLegend clones it in ApplySettings and CreateSettings, so a change shows up when
 * two copies are compared. Update gets the text through GenerateCurrentText, which parses the
 * template once per change and caches the parsed instances; GetTextForAdditionalLegend then fills
 * them in, and the label is placed against the regular legend's bounds. MarkersUpdated and
 * UnitUpdated call Update only when the cached template uses a placeholder that the event affects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using cytaRio.Shared.Inspectra;
using qualelia.Logging;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Contains settings that will be copied fomr/to <see cref="AdditionalLegend"/>.
    /// This is necessary to make settings-changes detectable.
    /// </summary>
    class AdditionalLegendSettings : RegistrySettings
    {
        /// <summary>
        /// Defaults to false, so a fresh settings object keeps the label hidden until a caller
        /// turns it on.
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// Template text: each %-prefixed placeholder name is replaced by a live value, and
        /// everything else is shown literally.
        /// </summary>
        public string PlaceholderText;

        /// <summary>
        /// The default template depends on the view mode. Orbit shows the marker distance (%md),
        /// and every other mode shows the value difference (%mvd). Both templates end with %u for
        /// the unit.
        /// </summary>
        public AdditionalLegendSettings(OrbitView.ViewMode mode) : base (mode)
        {
            switch (Mode)
            {
                case OrbitView.ViewMode.Orbit:
                    PlaceholderText = "(%X1, %Y1)\r\n(%X2, %Y2)\r\nd(M1,M2) = %md%u";
                    break;
                case OrbitView.ViewMode.Cycle:
                default:
                    PlaceholderText = "(%X1, %Y1)\r\n(%X2, %Y2)\r\nM2 - M1 = %mvd%u";
                    break;
            }
        }

        /// <summary>
        /// The constructor first sets the mode's default template, and the object initializer then
        /// overwrites it with this instance's template and flag, so the copy matches field for
        /// field.
        /// </summary>
        public AdditionalLegendSettings Clone()
        {
            return new AdditionalLegendSettings(Mode) { PlaceholderText = PlaceholderText, Enabled = Enabled };
        }
    }

    /// <summary>
    /// A legend that contains text with placeholders that will update,
    /// when something changes.
    /// It contains its own <see cref="Label"/>-control and automatically moves that
    /// control inside the chart to the place below the regular legend.
    /// </summary>
    class AdditionalLegend
    {
        /// <summary>
        /// Inserted for any placeholder whose value cannot be produced, for example when markers
        /// are hidden, no curve exists or the index is not handled.
        /// </summary>
        private static string NotAvailableString = "?";

        /// <summary>
        /// VerticalOffset is the pixel gap above or below the legend. HorizontalOffset is applied
        /// only when the label is right-aligned to the legend.
        /// </summary>
        public const int VerticalOffset = 20;
        public const int HorizontalOffset = 10;

        Label labelControl;
        AdditionalLegendSettings settings;
        public List<Placeholder> Placeholders = new List<Placeholder>();
        Manager manager;
        /// <summary>
        /// Last position computed by Update, where (-1, -1) means none yet. ApplySettings resets it
        /// to that value so the next Update writes Location again.
        /// </summary>
        Point CalculatedPosition = new Point(-1, -1);

        ILegend legend;

        /// <summary>
        /// Parse result for CachedPlaceholderText; GenerateCurrentText replaces both together when
        /// the template changes. It stays null until the first parse, and MarkersUpdated and
        /// UnitUpdated treat null as "always update".
        /// </summary>
        public List<PlaceholderInstance> CachedPlaceholderInstances;
        public string CachedPlaceholderText;


        /// <summary>
        /// Settings start at the defaults for the view's mode, which are disabled, so the label is
        /// created hidden until ApplySettings enables it.
        /// </summary>
        public AdditionalLegend(Control chart, Manager manager, ILegend legend)
        {
            this.manager = manager;
            this.legend = legend;

            settings = new AdditionalLegendSettings(manager.View.Mode);

            InitPlaceholders();

            InitLabelControl(chart);
        }

        private void InitLabelControl(Control chart)
        {
            labelControl = new Label();
            labelControl.BackColor = SystemColors.Info;
            labelControl.BorderStyle = BorderStyle.FixedSingle;
            labelControl.AutoSize = true;

            // A new Label has empty text, so the label starts hidden.
            labelControl.Visible = !string.IsNullOrEmpty(labelControl.Text);

            // Added as a child of the chart, so the chart lays it out and disposes it together
            // with its other controls.
            chart.Controls.Add(labelControl);
        }

        /// <returns>Whether or not the additional legend is enabled.</returns>
        public bool Enabled
        {
            get { return settings.Enabled; }
        }

        #region placeholders

        /// <summary>
        /// Each Index is the value GetTextForAdditionalLegend switches on and that MarkersUpdated
        /// and UnitUpdated test, so the indices must stay in step with those methods. The second
        /// argument is the name typed after '%', and the third is its description.
        /// </summary>
        private void InitPlaceholders()
        {
            Placeholders.Add(new Placeholder(0, "X1", "X1"));
            Placeholders.Add(new Placeholder(1, "X2", "X2"));
            Placeholders.Add(new Placeholder(2, "Y1", "Y1"));
            Placeholders.Add(new Placeholder(3, "Y2", "Y2"));
            Placeholders.Add(new Placeholder(4, "u", "A space followed by the unit"));
            Placeholders.Add(new Placeholder(5, "md", "Distance between the markers"));
            Placeholders.Add(new Placeholder(6, "mvd", "Difference between the values at both markers"));
        }

        #endregion

        //20 pixel below the bottom border of the normal legend
        /// <summary>
        /// Updates the Size and Position of <see cref="labelControl"/>,
        /// if the legend is enabled and its text has changed,
        /// by retriefing a new text via <see cref="GenerateCurrentText"/>.
        /// It also updates the position of the control based on the position of the normal legend,
        /// if either has changed.
        /// </summary>
        public void Update()
        {
            // When the legend is disabled, text and position are left as they are and only the
            // final visibility line runs, which hides the label.
            if (settings.Enabled)
            {
                int oldY = CalculatedPosition.Y;
                int oldX = CalculatedPosition.X;

                string oldText = labelControl.Text;
                string newText = GenerateCurrentText();
                if(oldText != newText)
                {
                    // The label is hidden while its text changes; the last line of Update shows it
                    // again if the new text is non-empty.
                    labelControl.Visible = false;
                    labelControl.Text = newText;
                }

                // False when the legend sits in the bottom row; the label then goes above the
                // legend instead of below it.
                bool putOnBottom = manager.LayoutManager.LegendPosition != ContentAlignment.BottomCenter &&
                                   manager.LayoutManager.LegendPosition != ContentAlignment.BottomLeft &&
                                   manager.LayoutManager.LegendPosition != ContentAlignment.BottomRight;
                // False when the legend sits in the left column; the label's left edge is then
                // aligned with the legend's left edge instead of its right edge.
                bool putAtRightBorder = manager.LayoutManager.LegendPosition != ContentAlignment.BottomLeft &&
                                        manager.LayoutManager.LegendPosition != ContentAlignment.MiddleLeft &&
                                        manager.LayoutManager.LegendPosition != ContentAlignment.TopLeft;

                // Example: legend in the bottom row with Top = 300 and a label Height of 40 gives
                // y = 300 - 20 - 40 = 240. Otherwise, with Bottom = 120, y = 140.
                int y = putOnBottom ? legend.Bounds.Bottom + VerticalOffset : legend.Bounds.Top - VerticalOffset - labelControl.Height;
                // Example: legend Right = 500 and a label Width of 120 give x = 500 - 10 - 120 =
                // 370. Width and Height are read after the new text was assigned.
                int x = putAtRightBorder ? legend.Bounds.Right - HorizontalOffset - labelControl.Width : legend.Bounds.Left;

                CalculatedPosition = new Point(x, y);
                // Location is written only when the label moves by more than one pixel on either
                // axis, so one-pixel jitter in the legend bounds leaves the label still.
                if(Math.Abs(oldY-y) > 1 || Math.Abs(oldX - x) > 1)
                {
                    labelControl.Location = new Point(x, y);
                }
            }
            
            // Runs whether or not the legend is enabled, so disabling it or getting an empty text
            // hides the label.
            labelControl.Visible = settings.Enabled && !string.IsNullOrEmpty(labelControl.Text);
        }

        /// <summary>
        /// Any exception during parsing or substitution is logged and yields an empty string, which
        /// makes Update hide the label instead of failing.
        /// </summary>
        string GenerateCurrentText()
        {
            try
            {
                // The template is re-parsed only when its text differs from the cached one. '%'
                // marks where a placeholder starts, and PlaceholderInstanceCreatorMethod builds
                // each match from its start, length, width and precision.
                if (settings.PlaceholderText != CachedPlaceholderText)
                {
                    CachedPlaceholderText = settings.PlaceholderText;
                    CachedPlaceholderInstances = PlaceholderInstance.ParseStringWithPlaceholders(settings.PlaceholderText, Placeholders.ToArray(), '%', PlaceholderInstanceCreatorMethod);
                }

                // A null parse result gives empty text, which hides the label.
                if (CachedPlaceholderInstances == null)
                {
                    return string.Empty;
                }

                return GetTextForAdditionalLegend(CachedPlaceholderInstances, settings.PlaceholderText);
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex);
            }

            return string.Empty;
        }

        PlaceholderInstance PlaceholderInstanceCreatorMethod(Placeholder placeholder, int start, int length, int width, int precision)
        {
            return new PlaceholderInstance(placeholder, start, length, width, precision);
        }

        /// <summary>
        /// Builds the final text by cutting each instance's span out of the template and inserting
        /// its current value. StartIndex and Length refer to the template that produced the
        /// instances, which is the one GenerateCurrentText passes in.
        /// </summary>
        public string GetTextForAdditionalLegend(List<PlaceholderInstance> placeholderInstances, string placeholderText)
        {
            string s = placeholderText;
            //take the list in reverse order to ensure that the values are 
            //put into the string at the correct position
            for (int i = placeholderInstances.Count - 1; i >= 0; i--)
            {
                PlaceholderInstance inst = placeholderInstances[i];

                // If the span does not fit the current string, nothing is removed, but the value
                // is still inserted at StartIndex.
                if (inst.StartIndex >= 0 && inst.StartIndex + inst.Length <= s.Length)
                {
                    s = s.Remove(inst.StartIndex, inst.Length);
                }

                Placeholder placeholder = inst.Placeholder;
                int precision = inst.Precision;
                int minWidth = inst.Width;

                // Stays "?" when markers are hidden, no position or curve exists, or the index has
                // no case.
                string getsReplacedWith = NotAvailableString;

                switch (placeholder.Index)
                {
                    case 0: // "X1"
                        // An XY marker position takes precedence. Otherwise an angle marker is
                        // mapped through the first circle curve, with the angle shifted by -π/2
                        // before the lookup; for example, 0 rad is looked up as -π/2. Both X cases
                        // use GetXValue.
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            if (manager.MarkerManager.Settings.XYMarkerPosition1 != null)
                            {
                                getsReplacedWith = FormatDouble(manager.MarkerManager.Settings.XYMarkerPosition1.X, minWidth, precision);
                            }
                            else if (manager.MarkerManager.Settings.AngleMarkerPosition1 != null)
                            {
                                ItemCircleCurve curve = manager.AcManager.FirstCircleCurve;
                                if (curve != null)
                                {
                                    getsReplacedWith = FormatDouble(curve.GetXValue(manager.MarkerManager.Settings.AngleMarkerPosition1.Angle - Math.PI / 2.0), minWidth, precision);
                                }
                            }
                        }
                        break;

                    case 1: //X2
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            if (manager.MarkerManager.Settings.XYMarkerPosition2 != null)
                            {
                                getsReplacedWith = FormatDouble(manager.MarkerManager.Settings.XYMarkerPosition2.X, minWidth, precision);
                            }
                            else if (manager.MarkerManager.Settings.AngleMarkerPosition2 != null)
                            {
                                ItemCircleCurve curve = manager.AcManager.FirstCircleCurve;
                                if (curve != null)
                                {
                                    getsReplacedWith = FormatDouble(curve.GetXValue(manager.MarkerManager.Settings.AngleMarkerPosition2.Angle - Math.PI / 2.0), minWidth, precision);
                                }
                            }
                        }
                        break;

                    case 2: // "Y1"
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            if (manager.MarkerManager.Settings.XYMarkerPosition1 != null)
                            {
                                getsReplacedWith = FormatDouble(manager.MarkerManager.Settings.XYMarkerPosition1.Y, minWidth, precision);
                            }
                            else if (manager.MarkerManager.Settings.AngleMarkerPosition1 != null)
                            {
                                ItemCircleCurve curve = manager.AcManager.FirstCircleCurve;
                                if (curve != null)
                                {
                                    // For angle markers, Y comes from GetScaleValue instead of
                                    // GetXValue, at the same shifted angle.
                                    getsReplacedWith = FormatDouble(curve.GetScaleValue(manager.MarkerManager.Settings.AngleMarkerPosition1.Angle - Math.PI / 2.0), minWidth, precision);
                                }
                            }
                        }
                        break;

                    case 3: //Y2
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            if (manager.MarkerManager.Settings.XYMarkerPosition2 != null)
                            {
                                getsReplacedWith = FormatDouble(manager.MarkerManager.Settings.XYMarkerPosition2.Y, minWidth, precision);
                            }
                            else if (manager.MarkerManager.Settings.AngleMarkerPosition2 != null)
                            {
                                ItemCircleCurve curve = manager.AcManager.FirstCircleCurve;
                                if (curve != null)
                                {
                                    getsReplacedWith = FormatDouble(curve.GetScaleValue(manager.MarkerManager.Settings.AngleMarkerPosition2.Angle - Math.PI / 2.0), minWidth, precision);
                                }
                            }
                        }
                        break;

                    case 4: // " u"
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            // Inserts a leading space plus the main axis label, so a label "V"
                            // becomes " V".
                            if (manager.AcManager.MainAxis != null)
                                getsReplacedWith = " " + manager.AcManager.MainAxis.GetLabel();
                        }
                        break;

                    case 5: // md
                        if (manager.MarkerManager.Settings.MarkerVisible)
                        {
                            // minWidth and precision come from the parsed placeholder and are
                            // applied by FormatDouble.
                            getsReplacedWith = FormatDouble(manager.MarkerManager.GetDistanceBetweenMarkers(), minWidth, precision);
                        }
                        break;

                    case 6: // mvd
                        if (manager.MarkerManager.Settings.MarkerVisible)
                            getsReplacedWith = FormatDouble(manager.MarkerManager.GetValueDifferenceAtMarkers(), minWidth, precision);
                        break;

                }

                // A null label returned by GetLabel also ends up as "?".
                if (getsReplacedWith == null)
                {
                    getsReplacedWith = NotAvailableString;
                }

                s = s.Insert(inst.StartIndex, getsReplacedWith);
            }

            return s;
        }

        /// <summary>
        /// With precision &gt;= 0 the value is fixed-point, for example 3.14159 with precision 2
        /// gives "3.14". A negative precision uses the automatic FormatDouble. Shorter results are
        /// left-padded with spaces, so minWidth 6 gives "  3.14"; longer results are never cut.
        /// </summary>
        public static string FormatDouble(double d, int minWidth, int precision)
        {
            string s = d.ToString();
            if (precision >= 0)
            {
                // The "f" format with no culture argument uses the current culture's decimal
                // separator.
                s = d.ToString("f" + precision.ToString());
            }
            else
            {
                s = FormatDouble(d, false);
            }

            if (s.Length < minWidth)
            {
                int n = minWidth - s.Length;
                s = new string(' ', n) + s;
            }
            return s;
        }

        //Double = 15-16 significant digits => precision of max. 7 (8-1 digits),
        //but we're only using 6 (eg 57535,5+0,0000005 = 57535.500000497)
        /// <summary>
        /// Formats a double in a way that may or may not be highly precise.
        /// </summary>
        public static string FormatDouble(double d, bool highPrecision = false)
        {
            // Zero is handled first because Log10(0) is negative infinity.
            if (d == 0.0)
            {
                return @"0";
            }

            if (!highPrecision)
            {
                // Values outside [0.01, 1000) in magnitude go to scientific notation. Only the
                // range in between reaches the standard formatting below.
                if (Math.Abs(d) < 0.01)
                {
                    return ScaleDouble.FormatScientific(d, 2);
                }
                else if (Math.Abs(d) >= 1000.0)
                {
                    return ScaleDouble.FormatScientific(d, 2);
                }

                // Examples: 0.5 gives ceil(-0.30) = 0 and passes 4; 5 gives ceil(0.70) = 1 and
                // passes 3; 123.4 gives ceil(2.09) = 3 and passes 1. Within this range the
                // argument stays between 1 and 4.
                int fromZeroOn = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                return ScaleDouble.FormatStandard(d, 4 - fromZeroOn);
            }
            else
            {
                // High precision widens the standard range to [0.0001, 1000) and uses a base of 6,
                // so the argument passed at the end stays between 3 and 6.
                if (Math.Abs(d) < 0.0001)
                {
                    return ScaleDouble.FormatScientific(d, 4);
                }
                else if (Math.Abs(d) >= 1000.0)
                {
                    return ScaleDouble.FormatScientific(d, 4);
                }

                int fromZeroOn = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                return ScaleDouble.FormatStandard(d, 6 - fromZeroOn);
            }
        }

        /// <summary>
        /// A single cached placeholder with index 0–3, 5 or 6 is enough to trigger an update. A
        /// template that uses only the unit (4) ignores marker changes.
        /// </summary>
        public void MarkersUpdated()
        {
            if (!settings.Enabled)
                return;
            if (CachedPlaceholderInstances != null)
            {
                //for every active placeholder that is marker-related a marker
                //change means an update
                foreach(var instance in CachedPlaceholderInstances)
                {
                    int index = instance.Placeholder.Index;
                    if (index >= 0 && index <= 6 && index != 4)
                    {
                        Update();
                        return;
                    }
                }
            }
            else
            {
                // Nothing has been parsed yet, so Update runs to build the initial text.
                Update();
            }
        }

        /// <summary>
        /// Only the distance placeholder (index 5) and the unit text (index 4) are re-evaluated on a
        /// unit change.
        /// </summary>
        public void UnitUpdated()
        {
            if (!settings.Enabled)
                return;
            if (CachedPlaceholderInstances != null)
            {
                if (CachedPlaceholderInstances.Find(x => x.Placeholder.Index == 5 || x.Placeholder.Index == 4) != null)
                {
                    Update();
                    return;
                }
            }
            else
            {
                // Nothing has been parsed yet, so Update runs unconditionally.
                Update();
            }
        }

        public Label LabelControl
        {
            get { return labelControl; }
        }

        public string CurrentText
        {
            get { return labelControl.Text; }
        }

        /// <summary>
        /// The check compares the old and new values before replacing the settings. The new
        /// settings are stored as a clone, so later edits to the caller's object do not leak in.
        /// The position is reset even when no update runs, so the next Update rewrites Location.
        /// </summary>
        public void ApplySettings(AdditionalLegendSettings newSettings, SettingsActions actions)
        {
            CalculatedPosition = new Point(-1, -1);

            bool mustUpdate = settings.PlaceholderText != newSettings.PlaceholderText ||
                              settings.Enabled != newSettings.Enabled;

            settings = newSettings.Clone();

            if (mustUpdate)
            {
                Update();
            }
        }

        /// <summary>
        /// Returns a copy, so the caller's edits take effect only when the copy is passed back
        /// through ApplySettings, where the comparison detects them.
        /// </summary>
        public AdditionalLegendSettings CreateSettings()
        {
            return settings.Clone();
        }

        /// <summary>
        /// Writes a self-contained AdditionalLegend element; LoadFromXml expects that element as a
        /// direct child of the node it receives.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AdditionalLegend");

            XmlHelper.AddElement(xmlOut, "placeholderText", settings.PlaceholderText);
            XmlHelper.AddElement(xmlOut, "enabled", settings.Enabled);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Without an AdditionalLegend child, it returns the mode's defaults, which are disabled
        /// with the mode's template. The result is meant to be handed to ApplySettings.
        /// </summary>
        public static AdditionalLegendSettings LoadFromXml(OrbitView.ViewMode mode, XmlNode node)
        {
            node = node["AdditionalLegend"];
            var settings = new AdditionalLegendSettings(mode);

            if (node != null)
            {
                settings.PlaceholderText = XmlHelper.LoadElementString(node, "placeholderText");
                settings.Enabled = XmlHelper.LoadElementBool(node, "enabled");
            }

            return settings;
        }
    }
}
