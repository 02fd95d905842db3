/*
 * A properties page for the flatness profile features, built as a table of rows docked at the top
 * with, on the per-view page, a coefficient grid filling the rest. LoadProperties fills the
 * controls from settings.features, clamping numbers to the control ranges and cloning the
 * coefficients. SaveProperties writes them back. On the defaults page only the shared options are
 * shown and saved, and then stored to the registry. LoadProperties must precede SaveProperties on
 * the per-view page, because it creates the coefficient list.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Page of the profile features: polynomial coefficients or per-roll profile, smoothness, line
    /// width, limits, strip and range (each a number or a channel id), and the restraining options.
    /// As the defaults page the values are saved to the registry.
    /// </summary>
    class ControlFeatures : UserControl, IViewPropertyControl
    {
        private readonly Settings settings;
        /// <summary>
        /// When set, the limit, strip and range rows and the coefficient grid are not built, and
        /// saving stops after the shared options.
        /// </summary>
        private readonly bool defaults;
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private readonly CheckBox cbPolynomial = new CheckBox { Text = "Polynomial profile", AutoSize = true };
        private readonly CheckBox cbShowLimits = new CheckBox { Text = "Show limits", AutoSize = true };
        private readonly CheckBox cbRestrain = new CheckBox { Text = "Restrain profile", AutoSize = true };
        private readonly CheckBox cbRestrainToStrip = new CheckBox { Text = "Restrain to strip", AutoSize = true };
        /// <summary>
        /// Smoothness runs from 0 to 1 in steps of 0.05, with two decimals.
        /// </summary>
        private readonly NumericUpDown udSmoothness = new NumericUpDown { Minimum = 0, Maximum = 1, DecimalPlaces = 2, Increment = 0.05m };
        private readonly NumericUpDown udWidth = new NumericUpDown { Minimum = 1, Maximum = 3 };
        private readonly TextBox tbLimitLow = new TextBox(), tbLimitUp = new TextBox(), tbStrip = new TextBox(), tbRangeMin = new TextBox(), tbRangeMax = new TextBox();
        /// <summary>
        /// Stays null on the defaults page.
        /// </summary>
        private readonly ControlSignals ctrlCoefs;
        private BindingList<SettingsFeatures.Coef> coefs;

        public ControlFeatures(Settings settings, bool defaults, IViewHost host)
        {
            this.settings = settings;
            this.defaults = defaults;
            AddRow(cbPolynomial, null);
            AddRow(new System.Windows.Forms.Label { Text = "Smoothness:", AutoSize = true }, udSmoothness);
            AddRow(new System.Windows.Forms.Label { Text = "Profile width:", AutoSize = true }, udWidth);
            AddRow(cbShowLimits, null);
            if (!defaults)
            {
                AddRow(new System.Windows.Forms.Label { Text = "Lower limit:", AutoSize = true }, tbLimitLow);
                AddRow(new System.Windows.Forms.Label { Text = "Upper limit:", AutoSize = true }, tbLimitUp);
                AddRow(new System.Windows.Forms.Label { Text = "Strip width:", AutoSize = true }, tbStrip);
                AddRow(new System.Windows.Forms.Label { Text = "Range minimum:", AutoSize = true }, tbRangeMin);
                AddRow(new System.Windows.Forms.Label { Text = "Range maximum:", AutoSize = true }, tbRangeMax);
            }
            AddRow(cbRestrain, null);
            AddRow(cbRestrainToStrip, null);
            if (!defaults)
            {
                ctrlCoefs = new ControlSignals(settings, host) { Dock = DockStyle.Fill };
                Controls.Add(ctrlCoefs);
                // The coefficient grid can be edited only while the polynomial profile is checked.
                cbPolynomial.CheckedChanged += (s, e) => ctrlCoefs.Enabled = cbPolynomial.Checked;
            }
            Controls.Add(table);
        }

        /// <summary>
        /// A row with no editor lets its first control span both columns, as the check boxes do.
        /// </summary>
        private void AddRow(Control label, Control editor)
        {
            label.Anchor = AnchorStyles.Left;
            table.Controls.Add(label);
            if (editor == null)
                table.SetColumnSpan(label, 2);
            else
                table.Controls.Add(editor);
        }

        /// <summary>
        /// A null or disabled value shows as empty text; otherwise it shows the copy form, which
        /// Take parses back.
        /// </summary>
        private static string Show(DynValueSettings v) => v == null || v.IsDisabled() ? string.Empty : v.ToStringForCopy();

        /// <summary>A number gives a static value, other text a channel id; empty text disables the value (NaN).</summary>
        private static DynValueSettings Take(TextBox tb) => DynValueSettings.TryParseForPaste(tb.Text) ?? new DynValueSettings(double.NaN);

        public void LoadProperties()
        {
            SettingsFeatures f = settings.features;
            cbPolynomial.Checked = f.isPolynomial;
            // NumericUpDown rejects values outside its Minimum and Maximum, so stored values are
            // clamped first. For example, a smoothness of 1.4 shows as 1 and a width of 5 shows as
            // 3.
            udSmoothness.Value = (decimal)System.Math.Max(0f, System.Math.Min(1f, f.smoothness));
            udWidth.Value = System.Math.Max(1, System.Math.Min(3, f.profileWidth));
            cbShowLimits.Checked = f.showLimits;
            cbRestrain.Checked = f.restrainProfile;
            cbRestrainToStrip.Checked = f.restrainToStrip;
            tbLimitLow.Text = Show(f.limitLow);
            tbLimitUp.Text = Show(f.limitUp);
            tbStrip.Text = Show(f.strip);
            tbRangeMin.Text = Show(f.rangeMin);
            tbRangeMax.Text = Show(f.rangeMax);
            if (ctrlCoefs != null)
            {
                // The grid edits clones, and saving copies only their ChannelId back.
                coefs = new BindingList<SettingsFeatures.Coef>();
                foreach (SettingsFeatures.Coef c in f.coefs)
                    coefs.Add(c.Clone());
                ctrlCoefs.GridControl.DataSource = coefs;
                ctrlCoefs.Enabled = f.isPolynomial;
            }
        }

        public void SaveProperties()
        {
            SettingsFeatures f = settings.features;
            f.isPolynomial = cbPolynomial.Checked;
            f.smoothness = (float)udSmoothness.Value;
            f.profileWidth = (int)udWidth.Value;
            f.showLimits = cbShowLimits.Checked;
            f.restrainProfile = cbRestrain.Checked;
            f.restrainToStrip = cbRestrainToStrip.Checked;
            // The defaults page saves the shared options to the registry and returns before the
            // per-view values, and coefs is not built on that page.
            if (defaults)
            {
                f.SaveToRegistry();
                return;
            }
            // Each text is parsed again, so clearing a box stores a disabled NaN value.
            f.limitLow = Take(tbLimitLow);
            f.limitUp = Take(tbLimitUp);
            f.strip = Take(tbStrip);
            f.rangeMin = Take(tbRangeMin);
            f.rangeMax = Take(tbRangeMax);
            // Channel ids are copied by position over the shorter of the two lists. For example,
            // with 4 edited rows and 3 stored coefficients only the first 3 are updated.
            for (int i = 0; i < coefs.Count && i < f.coefs.Count; i++)
                f.coefs[i].ChannelId = coefs[i].ChannelId;
        }
    }
}
