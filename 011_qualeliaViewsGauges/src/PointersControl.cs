/*
 * Edits one gauge pointer in place: the NamedElement setter loads a pointer's values into the
 * controls, and each event handler then writes a single control's value straight back onto that
 * pointer. The shared init flag is raised while the setter loads values, so the handlers that
 * check it do not write half-loaded values back. Controls specific to a pointer type are shown,
 * hidden and moved by comboType_SelectedIndexChanged, which also rebuilds the style list. The
 * signal text box from the designer layout is swapped for a channel tree combo when the control is
 * constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Gauges.WinControl;
using qualelia.View.Utility;
using qualelia.Client.View;

namespace qualelia.Views.Gauges
{
    public partial class PointersControl : UserControl
    {
        /// <summary>
        /// Takes the place, size, anchor and tab index of tbSignal, which is removed from the
        /// layout in the constructor.
        /// </summary>
        private ChannelTreeCombobox comboSignal;

        /// <summary>
        /// The same element seen as a circular pointer; null when the element is of another kind.
        /// </summary>
        private CircularPointer c;
        /// <summary>
        /// The same element seen as a linear pointer; null when the element is of another kind.
        /// </summary>
        private LinearPointer l;
        /// <summary>
        /// The element as the common pointer base; the handlers that set base properties
        /// dereference it without a null check.
        /// </summary>
        private PointerBase b;
        /// <summary>
        /// True while values are pushed into controls, so that the handlers that check it return
        /// early instead of writing back.
        /// </summary>
        private bool init;

        /// <summary>
        /// Key of the special tree node that stands for "no signal"; it maps to an empty
        /// ValueSource in both directions.
        /// </summary>
        private const string InvalidId = "unassigned";

        public PointersControl(IViewHost host)
        {
            InitializeComponent();

            // The host is passed on as IViewHost2; a host that does not implement it arrives as
            // null.
            comboSignal = new ChannelTreeCombobox(host as IViewHost2);
            comboSignal.Size = tbSignal.Size;
            comboSignal.Anchor = tbSignal.Anchor;
            comboSignal.Location = tbSignal.Location;
            comboSignal.TabIndex = tbSignal.TabIndex;
            comboSignal.MultiSource = true;
            comboSignal.Tree.Filter = ChannelTreeFilter.AnalogAndReadable;
            comboSignal.AddSpecialNode(InvalidId, Properties.Resources.Unassigned, Properties.Resources.Delete);
            // The combo is added to the text box's parent before the text box is removed, because
            // it copies the text box's geometry.
            tbSignal.Parent.Controls.Add(comboSignal);
            tbSignal.Parent.Controls.Remove(tbSignal);

            comboSignal.Tree.AfterSelectionChanged += comboSignal_SelectionChanged;

        }

        void comboSignal_SelectionChanged(object sender, EventArgs e)
        {
            if (b != null)
            {
                // Choosing the special node clears ValueSource, and any other selection stores the
                // channel id. Unlike most handlers, this one does not check init.
                b.ValueSource = comboSignal.ChannelId == InvalidId ? string.Empty : comboSignal.ChannelId;
            }
        }

        #region Init

        public NamedElement NamedElement
        {
            set
            {
                // Covers everything loaded below, including the events raised by setting
                // SelectedIndex; it is cleared only at the end.
                init = true;

                // A value that is not a pointer leaves b, c and l all null, so nothing is loaded.
                b = value as PointerBase;
                c = value as CircularPointer;
                l = value as LinearPointer;

                if (b != null)
                {
                    UpdateComboScale();
                    comboSignal.ChannelId = string.IsNullOrEmpty(b.ValueSource) ? InvalidId : b.ValueSource;
                    Utils.SetValue(udWidth, b.Width);
                    Utils.SetValue(udOffset, b.DistanceFromScale);
                    Utils.SetValue(udBorderWidth, b.BorderWidth);
                    Utils.SetValue(udShadow, b.ShadowOffset);

                    btnBorder.SelectedColor = b.BorderColor;
                    btnStart.SelectedColor = b.FillColor;
                    btnStop.SelectedColor = b.FillGradientEndColor;
                    // Casts the gradient enum to an index into comboGradient's eight designer
                    // items, so this relies on the enum order matching that list.
                    comboGradient.SelectedIndex = (int)b.FillGradientType;
                }

                if (c != null)
                {
                    // Clearing the items resets the selection, so the SelectedIndex set below
                    // always raises comboType_SelectedIndexChanged. That handler shows the
                    // matching controls and writes the type back.
                    comboType.Items.Clear();
                    comboType.Items.Add(Properties.Resources.Needle);
                    comboType.Items.Add(Properties.Resources.Marker);
                    comboType.Items.Add(Properties.Resources.Bar);
                    switch (c.Type)
                    {
                        case CircularPointerType.Needle:
                            comboType.SelectedIndex = 0;
                            break;
                        case CircularPointerType.Marker:
                            comboType.SelectedIndex = 1;
                            break;
                        // Any other circular type is shown as index 2, and the type handler then
                        // writes Bar back to the pointer.
                        default:
                            comboType.SelectedIndex = 2;
                            break;
                    }

                    switch (c.Placement)
                    {
                        case Placement.Inside:
                            comboPlacement.SelectedIndex = 0;
                            break;
                        case Placement.Cross:
                            comboPlacement.SelectedIndex = 1;
                            break;
                        // Inside maps to 0 and Cross to 1; anything else maps to 2.
                        // comboPlacement_SelectedIndexChanged casts the index straight back, so
                        // this mapping relies on the enum's numeric order.
                        default:
                            comboPlacement.SelectedIndex = 2;
                            break;
                    }
                }

                if (l != null)
                {
                    // Linear pointers get a different item list, so the same index means
                    // Marker/Bar/Thermometer here and Needle/Marker/Bar for a circular pointer.
                    comboType.Items.Clear();
                    comboType.Items.Add(Properties.Resources.Marker);
                    comboType.Items.Add(Properties.Resources.Bar);
                    comboType.Items.Add(Properties.Resources.Thermometer);
                    switch (l.Type)
                    {
                        case LinearPointerType.Marker:
                            comboType.SelectedIndex = 0;
                            break;
                        case LinearPointerType.Bar:
                            comboType.SelectedIndex = 1;
                            break;
                        default:
                            comboType.SelectedIndex = 2;
                            break;
                    }

                    switch (l.Placement)
                    {
                        case Placement.Inside:
                            comboPlacement.SelectedIndex = 0;
                            break;
                        case Placement.Cross:
                            comboPlacement.SelectedIndex = 1;
                            break;
                        default:
                            comboPlacement.SelectedIndex = 2;
                            break;
                    }
                }

                init = false;
            }
        }

        /// <summary>
        /// Runs under init, so selecting the current scale name does not write it back through
        /// comboScale_SelectedIndexChanged.
        /// </summary>
        void UpdateComboScale()
        {
            comboScale.Items.Clear();
            if (c != null)
            {
                // Assumes a circular pointer's parent element is a CircularGauge; the cast throws
                // if it is not.
                foreach (CircularScale s in ((CircularGauge)c.ParentElement).Scales)
                {
                    comboScale.Items.Add(s.Name);
                }
            }

            if (l != null)
            {
                foreach (LinearScale s in ((LinearGauge)l.ParentElement).Scales)
                {
                    comboScale.Items.Add(s.Name);
                }
            }

            // Requires b to be non-null; the only caller checks it.
            comboScale.SelectedItem = b.ScaleName;
        }

        #endregion

        #region update

        /// <summary>
        /// Fills the style combo with one "Style N" entry for each name of the relevant enum and
        /// selects the entry for the pointer's current style. For example, an enum with three names
        /// gives "Style 1" to "Style 3", and style value 1 selects "Style 2".
        /// </summary>
        void UpdateGaugeStyles()
        {
            comboStyle.Enabled = true;
            comboStyle.Items.Clear();
            if (c != null)
            {
                if (c.Type == CircularPointerType.Needle)
                {
                    for (int i = 1; i <= Enum.GetNames(typeof(NeedleStyle)).Length; i++)
                    {
                        comboStyle.Items.Add(Properties.Resources.Style + " " + i.ToString());
                    }

                    // The enum value is used as the index directly, so this assumes the style
                    // enums run from 0 without gaps.
                    comboStyle.SelectedIndex = (int)c.NeedleStyle;
                }
                else if (c.Type == CircularPointerType.Marker)
                {
                    for (int i = 1; i <= Enum.GetNames(typeof(MarkerStyle)).Length; i++)
                    {
                        comboStyle.Items.Add(Properties.Resources.Style + " " + i.ToString());
                    }

                    comboStyle.SelectedIndex = (int)c.MarkerStyle;
                }
                else
                {
                    // Bar pointers have no style, so the combo is left empty and disabled.
                    comboStyle.Enabled = false;
                }
            }

            if (l != null)
            {
                if (l.Type == LinearPointerType.Marker)
                {
                    for (int i = 1; i <= Enum.GetNames(typeof(MarkerStyle)).Length; i++)
                    {
                        comboStyle.Items.Add(Properties.Resources.Style + " " + i.ToString());
                    }

                    comboStyle.SelectedIndex = (int)l.MarkerStyle;
                }
                else if (l.Type == LinearPointerType.Bar)
                {
                    comboStyle.Enabled = false;
                }
                else
                {
                    for (int i = 1; i <= Enum.GetNames(typeof(ThermometerStyle)).Length; i++)
                    {
                        comboStyle.Items.Add(Properties.Resources.Style + " " + i.ToString());
                    }

                    comboStyle.SelectedIndex = (int)l.ThermometerStyle;
                }
            }
        }

        #endregion

        #region events

        #region type

        private void comboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against the -1 index raised when the items are cleared in the NamedElement
            // setter.
            if (comboType.SelectedIndex < 0) return;
            SuspendLayout();
            // Every type-specific control is hidden first, and only the branch taken below shows
            // its own.
            gbCap.Visible = false;
            lblBulbSize.Visible = udBulbSize.Visible = false;
            comboBarStart.Visible = lblBarStart.Visible = false;
            lblBulbOffset.Visible = udBulbOffset.Visible = false;
            lblMarkerLength.Visible = udMarkerLength.Visible = false;
            if (c != null)
            {
                if (comboType.SelectedIndex == 0)
                {
                    c.Type = CircularPointerType.Needle;
                    gbCap.Visible = true;
                    bool wasInit = init;
                    // capCheck_Changed writes all three cap flags at once, so without the guard
                    // the first Checked change would push the other two stale check states onto
                    // the pointer. wasInit keeps the flag raised when this runs from the setter.
                    init = true;
                    checkOnTop.Checked = c.CapOnTop;
                    checkVisible.Checked = c.CapVisible;
                    checkReflection.Checked = c.CapReflection;
                    init = wasInit;
                    Utils.SetValue(udCapSize, c.CapWidth);   
                }
                else if (comboType.SelectedIndex == 1)
                {
                    c.Type = CircularPointerType.Marker;
                    Utils.SetValue(udMarkerLength, c.MarkerLength);
                    udMarkerLength.Visible = lblMarkerLength.Visible = true;
                }
                else
                {
                    c.Type = CircularPointerType.Bar;
                    // The bar start controls take the vertical position of the type row.
                    lblBarStart.Top = lblType.Top;
                    comboBarStart.Top = comboType.Top;
                    lblBarStart.Visible = comboBarStart.Visible = true;
                    // InnerEnd is index 0 and anything else is 1;
                    // comboBarStart_SelectedIndexChanged casts the index back, so this relies on
                    // InnerEnd being 0.
                    comboBarStart.SelectedIndex = c.BarStart == BarStart.InnerEnd ? 0 : 1;
                }
            }

            if (l != null)
            {
                if (comboType.SelectedIndex == 0)
                {
                    l.Type = LinearPointerType.Marker;
                    Utils.SetValue(udMarkerLength, l.MarkerLength);
                    udMarkerLength.Visible = lblMarkerLength.Visible = true;
                }
                else if (comboType.SelectedIndex == 1)
                {
                    l.Type = LinearPointerType.Bar;
                    lblBarStart.Top = lblType.Top;
                    comboBarStart.Top = comboType.Top;
                    lblBarStart.Visible = comboBarStart.Visible = true;
                    comboBarStart.SelectedIndex = l.BarStart == BarStart.InnerEnd ? 0 : 1;
                }
                else
                {
                    l.Type = LinearPointerType.Thermometer;
                    // The bulb offset controls take the type row's position, and the bulb size
                    // controls take the style row's.
                    lblBulbOffset.Top = lblType.Top;
                    udBulbOffset.Top = comboType.Top;
                    lblBulbOffset.Visible = udBulbOffset.Visible = true;
                    lblBulbSize.Top = lblStyle.Top;
                    udBulbSize.Top = comboStyle.Top;
                    lblBulbSize.Visible = udBulbSize.Visible = true;

                    bool wasInit = init;
                    // Bulb_ValueChanged writes both bulb values together, so loading one without
                    // the guard would push the other control's old value onto the pointer.
                    init = true;
                    Utils.SetValue(udBulbSize, l.ThermometerBulbSize);
                    Utils.SetValue(udBulbOffset, l.ThermometerBulbOffset);
                    init = wasInit;
                }
            }

            // Runs after the new type has been written, because the style list depends on c.Type
            // or l.Type.
            UpdateGaugeStyles();
            ResumeLayout();
        }

        private void comboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler does not check init, so the selection made by UpdateGaugeStyles writes
            // the same style back. Bar types fall through the switches untouched.
            if (c != null)
            {
                switch (c.Type)
                {
                    case CircularPointerType.Needle:
                        c.NeedleStyle = (NeedleStyle)comboStyle.SelectedIndex;
                        break;
                    case CircularPointerType.Marker:
                        c.MarkerStyle = (MarkerStyle)comboStyle.SelectedIndex;
                        break;
                }
            }

            if (l != null)
            {
                switch (l.Type)
                {
                    case LinearPointerType.Marker:
                        l.MarkerStyle = (MarkerStyle)comboStyle.SelectedIndex;
                        break;
                    case LinearPointerType.Thermometer:
                        l.ThermometerStyle = (ThermometerStyle)comboStyle.SelectedIndex;
                        break;
                }
            }
        }

        private void udWidth_ValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            b.Width = (float)udWidth.Value;
        }

        private void udMarkerLength_ValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            // Both branches are tested; only the one matching the loaded element kind is non-null.
            if (c != null) c.MarkerLength = (float)udMarkerLength.Value;
            if (l != null) l.MarkerLength = (float)udMarkerLength.Value;
        }

        /// <summary>
        /// Shared by the bulb size and bulb offset up-downs, so either change copies both values.
        /// </summary>
        private void Bulb_ValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            if (l == null)
                return;
            l.ThermometerBulbSize = (float)udBulbSize.Value;
            l.ThermometerBulbOffset = (float)udBulbOffset.Value;
        }

        private void comboBarStart_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init) return;
            // The index is cast straight to BarStart, matching the 0 = InnerEnd mapping used when
            // loading.
            if (c != null) c.BarStart = (BarStart)comboBarStart.SelectedIndex;
            if (l != null) l.BarStart = (BarStart)comboBarStart.SelectedIndex;
        }

        private void comboPlacement_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init) return;
            if (c != null) c.Placement = (Placement)comboPlacement.SelectedIndex;
            if (l != null) l.Placement = (Placement)comboPlacement.SelectedIndex;
        }

        private void udOffset_ValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            b.DistanceFromScale = (float)udOffset.Value;
        }

        private void comboScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init) return;
            // Stores the selected scale name; a non-string item gives null.
            b.ScaleName = comboScale.SelectedItem as string;
        }

        #endregion

        #region appearance

        /// <summary>
        /// Shared by the border width, shadow and cap size up-downs, so a change to any one copies
        /// all of them. Cap width applies only to circular pointers.
        /// </summary>
        private void udAppearance_ValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            // The border width is stored as an int, so fractional up-down values are truncated.
            b.BorderWidth = (int)udBorderWidth.Value;
            b.ShadowOffset = (float) udShadow.Value;
            
            if (c != null)
            {
                c.CapWidth = (float) udCapSize.Value;
            }
        }

        /// <summary>
        /// Shared by the three color buttons, so a click on any one of them copies all three
        /// selected colors onto the pointer.
        /// </summary>
        private void btnAppearance_Click(object sender, EventArgs e)
        {
            if (init) return;
            b.BorderColor = btnBorder.SelectedColor;
            b.FillColor = btnStart.SelectedColor;
            b.FillGradientEndColor = btnStop.SelectedColor;
        }

        private void capCheck_Changed(object sender, EventArgs e)
        {
            if (init) return;
            // The cap settings exist only on circular pointers, so a linear pointer is left
            // untouched.
            if (c == null) return;
            c.CapOnTop = checkOnTop.Checked;
            c.CapVisible = checkVisible.Checked;
            c.CapReflection = checkReflection.Checked;
        }

        private void comboGradient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init) return;
            // comboGradient is a drop-down list with fixed items, so its index is cast straight to
            // GradientType. This is the reverse of the cast used when loading.
            b.FillGradientType = (GradientType)comboGradient.SelectedIndex;
        }
        #endregion
        #endregion
    }
}
