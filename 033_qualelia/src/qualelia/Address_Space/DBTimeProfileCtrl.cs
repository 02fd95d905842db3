/*
 * Lets the user edit the settings of a DBTimeProfile and shows a sample table of how stored rows
 * will look with those settings. InitProfile copies a profile into the controls and FillProfile
 * copies the controls back into a profile. Every input's change handler funnels into the
 * parameterless cbValueColName_SelectedIndexChanged, which rebuilds the grid columns and rewrites
 * six PreviewElement objects in place. The initializing flag blocks those rebuilds while
 * InitProfile is loading the controls. After loading, InitProfile triggers one rebuild itself.
 */
namespace qualelia.Address_Space
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Windows.Forms;

    using qualelia.IoConfiguration;
    using qualelia.Server.Archiver;
    using qualelia.Utility;
    using qualelia.View.Utility;

    using DevExpress.Utils;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Settings page for one profile type: the filter mode, how the ID column is filled, how value
    /// columns are named, the column sizes, and whether a local time column is added.
    /// </summary>
    public class DBTimeProfileCtrl : UserControl, IProfileSettings
    {
        /// <summary>
        /// One row of the preview grid with fixed random sample values. Its public properties are
        /// bound by name through the grid column FieldName strings, so renaming them breaks the
        /// preview.
        /// </summary>
        private class PreviewElement
        {
            /// <summary>
            /// Bit mask that chooses which VALUE properties show a value and whether each uses its
            /// alternative text. Bits 0 to 2 are tested as 1 &lt;&lt; j by the preview code, so
            /// VALUE1 to VALUE3 must stay the lowest three bits.
            /// </summary>
            [Flags]
            internal enum FILLMODE
            {
                VALUE1 = 0x01,
                VALUE2 = 0x02,
                VALUE3 = 0x04,
                ALTVALUE1 = 0x08,
                ALTVALUE2 = 0x10,
                ALTVALUE3 = 0x20
            }

            /// <summary>
            /// Current mask. It stays in effect until the next Fill call, so every preview path
            /// must call Fill or it inherits the previous layout.
            /// </summary>
            private FILLMODE filling;
            /// <summary>
            /// Rows 1 to 3 are the normal texts and rows 4 to 6 are the alternative texts used when
            /// the matching ALTVALUE bit is set.
            /// </summary>
            private readonly string valueRow1;
            private readonly string valueRow2;
            private readonly string valueRow3;
            private readonly string valueRow4;
            private readonly string valueRow5;
            private readonly string valueRow6;
            private string m_ID;
            private DateTime m_timestamp;
            private DateTime m_localTimestamp;
            private string m_pointvalue;
            
            internal PreviewElement(Random rand)
            {
                this.ID = "ID";
                this.TIMESTAMP = DateTime.UtcNow;
                this.LOCALTIMESTAMP = DateTime.Now;
                // The same random number from 0 to 10 with one decimal serves as both the normal
                // and the alternative text of VALUE1.
                valueRow4 = valueRow1 = (rand.NextDouble() * 10.0).ToString("f1");
                int n = rand.Next(1000);
                // Shares n with valueRow2. For n = 437 this gives "437.0" here and "text 437" as
                // the normal text. The decimal separator follows the current culture.
                valueRow5 = n.ToString("f1");
                valueRow2 = "text " + n.ToString();
                n = rand.Next(100000);
                valueRow6 = n.ToString("f1");
                valueRow3 = n.ToString();
                // The default mask has all three value bits (7) and no alternative bits, so a
                // fresh element shows valueRow1 to valueRow3.
                Fill((int)(FILLMODE.VALUE1 | FILLMODE.VALUE2 | FILLMODE.VALUE3));
            }

            /// <summary>
            /// Lets callers pass a computed mask such as 1 &lt;&lt; j. The cast does not
            /// range-check, so any bits above ALTVALUE3 are stored and simply never tested.
            /// </summary>
            internal void Fill(int filling)
            {
                Fill((FILLMODE)filling);
            }

            internal void Fill(FILLMODE filling)
            {
                this.filling = filling;
            }

            /// <summary>
            /// HasFlag is true only when every bit of mode is set in the current mask.
            /// </summary>
            private bool Filled(FILLMODE mode)
            {
                return filling.HasFlag(mode);
            }

            public string ID
            {
                get { return m_ID; }
                set { m_ID = value; }
            }

            public DateTime TIMESTAMP
            {
                get { return m_timestamp; }
                set { m_timestamp = value; }
            }

            public DateTime LOCALTIMESTAMP
            {
                get { return m_localTimestamp; }
                set { m_localTimestamp = value; }
            }

            /// <summary>
            /// If the VALUE1 bit is missing, the literal text NULL is shown. If both VALUE1 and
            /// ALTVALUE1 are set, the alternative text is shown. VALUE2 and VALUE3 follow the same
            /// rule.
            /// </summary>
            public string VALUE1 => Filled(FILLMODE.VALUE1) ? (Filled(FILLMODE.ALTVALUE1) ? valueRow4 : valueRow1) : "NULL";

            public string VALUE2 => Filled(FILLMODE.VALUE2) ? (Filled(FILLMODE.ALTVALUE2) ? valueRow5 : valueRow2) : "NULL";

            public string VALUE3 => Filled(FILLMODE.VALUE3) ? (Filled(FILLMODE.ALTVALUE3) ? valueRow6 : valueRow3) : "NULL";

            /// <summary>
            /// Only the fixed-value preview binds to this property, and only some ID modes assign
            /// it.
            /// </summary>
            public string SINGLEVALUE
            {
                get { return m_pointvalue; }
                set { m_pointvalue = value; }
            }
        }

        private Panel pnlFilter;
        private RadioButton rbMax;
        private RadioButton rbMin;
        private RadioButton rbAverage;
        private RadioButton rbNone;
        private Label label2;
        private Label label3;
        private ComboBox cbIdColValue;
        private TextBox tbIdValue;
        private TextBox tbValueColFixed;
        private Label label5;
        private ComboBox cbValueColName;
        private GridControl previewGrid;
        private GridView gridView;
        private Label label6;
        private Label label7;
        private NumericUpDown spValueColSize;
        private Label label8;
        private Label label4;
        private NumericUpDown spIdColSize;
        private Label label1;
        private CheckBox cbTimeColumn;

        private System.ComponentModel.Container components;
        private qualelia.Client.SignalSelectCombo scIdSignal;
        /// <summary>
        /// True while InitProfile writes into the controls. It suppresses preview rebuilds and the
        /// automatic growth of the ID size that change handlers would otherwise trigger.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Flat row-major array of ROWCOUNT by COLUMNCOUNT elements. Element (row r, signal c) is
        /// at r * COLUMNCOUNT + c, for example row 1, signal 2 is at index 5. It is bound directly
        /// as the grid's data source.
        /// </summary>
        private PreviewElement[] m_previewElements;
        /// <summary>
        /// Captured once, so the preview timestamps stay the same across every rebuild of the same
        /// control instance.
        /// </summary>
        private DateTime m_timeReference;
        /// <summary>
        /// COLUMNCOUNT is the number of sample signals, and so the number of VALUEn columns.
        /// ROWCOUNT is the number of sample timestamps in the multi layout.
        /// </summary>
        private readonly int COLUMNCOUNT;
        private readonly int ROWCOUNT;

        /// <summary>
        /// The configuration is used only to give the signal picker its list of signals.
        /// </summary>
        public DBTimeProfileCtrl(CIoConfig cfg)
        {
            InitializeComponent();
            // The signal picker is created in code and given the text box's location, size and
            // anchor, so the two share one spot on the page. The ID-mode handler keeps at most one
            // of them visible.
            this.scIdSignal = new qualelia.Client.SignalSelectCombo();
            this.scIdSignal.Location = this.tbIdValue.Location;
            this.scIdSignal.Size = this.tbIdValue.Size;
            this.scIdSignal.Anchor = this.tbIdValue.Anchor;
            this.Controls.Add(this.scIdSignal);
            this.scIdSignal.Visible = false;
            this.scIdSignal.Filter = cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter.Signals;
            this.scIdSignal.AddSpecialItem(qualelia.SignalId.Unassigned.CompactNr, Localizer.GetString("Unassigned"), 53);
            this.scIdSignal.IoConfiguration = cfg;
            this.scIdSignal.ValueChanged += new qualelia.View.Utility.CustomCombo.ValueChangedHandler(OnSignalChanged);
            // The selected index is later cast straight to DBIdColumnValue, and the value box's
            // index to DBValueColumnName. The item order here must therefore match those enums'
            // numeric values.
            cbIdColValue.Items.AddRange(new object[] { qualelia.Client.ClientResources.DB_IDCOL_CUSTOM,
                qualelia.Client.ClientResources.DB_IDCOL_EDIT,
                qualelia.Client.ClientResources.DB_IDCOL_SIGNAL,
                qualelia.Client.ClientResources.DB_IDCOL_INDEX,
                qualelia.Client.ClientResources.DB_IDCOL_INDEX1,
                qualelia.Client.ClientResources.DB_IDCOL_SVNAME,
                qualelia.Client.ClientResources.DB_IDCOL_SVCOMMENT });
            cbValueColName.Items.AddRange(new object[] { qualelia.Client.ClientResources.DB_IDCOL_EDIT,
                qualelia.Client.ClientResources.DB_IDCOL_INDEX,
                qualelia.Client.ClientResources.DB_IDCOL_INDEX1,
                qualelia.Client.ClientResources.DB_IDCOL_SVNAME,
                qualelia.Client.ClientResources.DB_IDCOL_SVCOMMENT });

            m_timeReference = DateTime.Now;
            var rand = new Random();

            COLUMNCOUNT = 3;
            ROWCOUNT = 2;
            // Holds six elements. The grid shows one grid row per element, so the preview always
            // has six rows.
            m_previewElements = new PreviewElement[COLUMNCOUNT * ROWCOUNT];
            for (int ri = 0; ri < ROWCOUNT; ++ri)
            {
                int index = ri * COLUMNCOUNT;
                for (int ci = 0; ci < COLUMNCOUNT; ++ci)
                    m_previewElements[index + ci] = new PreviewElement(rand);
            }
            previewGrid.DataSource = m_previewElements;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both size spinners accept 4 to 5000, with a value size of 256 and an ID
        /// size of 16 preset. The grid view cannot be edited, sorted, filtered or have its columns
        /// moved or resized.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBTimeProfileCtrl));
            this.label7 = new System.Windows.Forms.Label();
            this.spValueColSize = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.spIdColSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.previewGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.label6 = new System.Windows.Forms.Label();
            this.tbValueColFixed = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbValueColName = new System.Windows.Forms.ComboBox();
            this.tbIdValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbIdColValue = new System.Windows.Forms.ComboBox();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.rbMax = new System.Windows.Forms.RadioButton();
            this.rbMin = new System.Windows.Forms.RadioButton();
            this.rbAverage = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbTimeColumn = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spValueColSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spIdColSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // spValueColSize
            // 
            resources.ApplyResources(this.spValueColSize, "spValueColSize");
            this.spValueColSize.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spValueColSize.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.spValueColSize.Name = "spValueColSize";
            this.spValueColSize.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // spIdColSize
            // 
            resources.ApplyResources(this.spIdColSize, "spIdColSize");
            this.spIdColSize.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spIdColSize.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.spIdColSize.Name = "spIdColSize";
            this.spIdColSize.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // previewGrid
            // 
            resources.ApplyResources(this.previewGrid, "previewGrid");
            this.previewGrid.MainView = this.gridView;
            this.previewGrid.Name = "previewGrid";
            this.previewGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.GridControl = this.previewGrid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowColumnResizing = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsCustomization.AllowRowSizing = true;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbValueColFixed
            // 
            resources.ApplyResources(this.tbValueColFixed, "tbValueColFixed");
            this.tbValueColFixed.Name = "tbValueColFixed";
            this.tbValueColFixed.TextChanged += new System.EventHandler(this.tbValueColFixed_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbValueColName
            // 
            this.cbValueColName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValueColName.FormattingEnabled = true;
            resources.ApplyResources(this.cbValueColName, "cbValueColName");
            this.cbValueColName.Name = "cbValueColName";
            this.cbValueColName.SelectedIndexChanged += new System.EventHandler(this.cbValueColName_SelectedIndexChanged);
            // 
            // tbIdValue
            // 
            resources.ApplyResources(this.tbIdValue, "tbIdValue");
            this.tbIdValue.Name = "tbIdValue";
            this.tbIdValue.TextChanged += new System.EventHandler(this.tbIdValue_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbIdColValue
            // 
            this.cbIdColValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIdColValue.FormattingEnabled = true;
            resources.ApplyResources(this.cbIdColValue, "cbIdColValue");
            this.cbIdColValue.Name = "cbIdColValue";
            this.cbIdColValue.SelectedIndexChanged += new System.EventHandler(this.cbIdColValue_SelectedIndexChanged);
            // 
            // pnlFilter
            // 
            resources.ApplyResources(this.pnlFilter, "pnlFilter");
            this.pnlFilter.Controls.Add(this.rbMax);
            this.pnlFilter.Controls.Add(this.rbMin);
            this.pnlFilter.Controls.Add(this.rbAverage);
            this.pnlFilter.Controls.Add(this.rbNone);
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Name = "pnlFilter";
            // 
            // rbMax
            // 
            resources.ApplyResources(this.rbMax, "rbMax");
            this.rbMax.Name = "rbMax";
            // 
            // rbMin
            // 
            resources.ApplyResources(this.rbMin, "rbMin");
            this.rbMin.Name = "rbMin";
            // 
            // rbAverage
            // 
            resources.ApplyResources(this.rbAverage, "rbAverage");
            this.rbAverage.Name = "rbAverage";
            // 
            // rbNone
            // 
            resources.ApplyResources(this.rbNone, "rbNone");
            this.rbNone.Name = "rbNone";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbTimeColumn
            // 
            resources.ApplyResources(this.cbTimeColumn, "cbTimeColumn");
            this.cbTimeColumn.Name = "cbTimeColumn";
            this.cbTimeColumn.UseVisualStyleBackColor = true;
            this.cbTimeColumn.CheckedChanged += new System.EventHandler(this.cbTimeColumn_CheckedChanged);
            // 
            // DBTimeProfileCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbTimeColumn);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.spValueColSize);
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cbIdColValue);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.spIdColSize);
            this.Controls.Add(this.tbIdValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbValueColName);
            this.Controls.Add(this.previewGrid);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbValueColFixed);
            this.Name = "DBTimeProfileCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.spValueColSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spIdColSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// If p is not a DBTimeProfile, the method does nothing.
        /// </summary>
        public void InitProfile(Profile p)
        {
            DBTimeProfile prof = p as DBTimeProfile;
            if (prof == null)
                return;
            // Setting SelectedIndex below still runs the ID-mode handler, so control visibility is
            // updated. Only the preview rebuild and the ID-size growth are held back by this flag.
            initializing = true;

            // A FilterMode outside the four cases leaves the radio buttons as they were.
            switch(prof.FilterMode)
            {
                case FilteringMode.None:
                    rbNone.Checked = true;
                    break;
                case FilteringMode.Min:
                    rbMin.Checked = true;
                    break;
                case FilteringMode.Max:
                    rbMax.Checked = true;
                    break;
                case FilteringMode.Average:
                    rbAverage.Checked = true;
                    break;
            }

            // Clamps a stored enum value to a valid item index. For example, 9 with 7 items gives
            // 6, and -1 gives 0, so an out-of-range value selects an edge item instead of
            // throwing.
            cbIdColValue.SelectedIndex = Math.Max(0, Math.Min(cbIdColValue.Items.Count - 1, (int) prof.IdColumnValue));
            tbIdValue.Text = prof.IdColumnText;
            this.scIdSignal.SelectedSignalId = prof.IdColumnSignal;
            NumericUpDownHelper.SetIntValue(spIdColSize, prof.IdColumnSize);
            cbValueColName.SelectedIndex = Math.Max(0, Math.Min(cbValueColName.Items.Count - 1, (int) prof.ValueColumnName));
            tbValueColFixed.Text = prof.ValueColumnText;
            NumericUpDownHelper.SetIntValue(spValueColSize, prof.ValueColumnSize);
            cbTimeColumn.Checked = prof.AddLocalTime;

            initializing = false;
            // Builds the preview once, now that all controls hold the profile's values.
            cbValueColName_SelectedIndexChanged();
        }

        /// <summary>
        /// If p is not a DBTimeProfile, the method does nothing. The radio buttons are read in a
        /// fixed order, and if none is checked the profile keeps its previous FilterMode.
        /// </summary>
        public void FillProfile(Profile p)
        {
            DBTimeProfile prof = p as DBTimeProfile;
            if (prof == null)
                return;

            if (rbNone.Checked)
                prof.FilterMode = FilteringMode.None;
            else if (rbMin.Checked)
                prof.FilterMode = FilteringMode.Min;
            else if (rbMax.Checked)
                prof.FilterMode = FilteringMode.Max;
            else if (rbAverage.Checked)
                prof.FilterMode = FilteringMode.Average;

            // An index of -1 means nothing is selected. In that case the stored enum is left
            // unchanged instead of being cast from -1.
            if (cbIdColValue.SelectedIndex >= 0)
                prof.IdColumnValue = (DBIdColumnValue)cbIdColValue.SelectedIndex;
            prof.IdColumnText = tbIdValue.Text;
            prof.IdColumnSignal = this.scIdSignal.SelectedSignalId;
            prof.IdColumnSize = NumericUpDownHelper.GetIntValue(spIdColSize);

            if (cbValueColName.SelectedIndex >= 0)
                prof.ValueColumnName = (DBValueColumnName) cbValueColName.SelectedIndex;
            prof.ValueColumnText = tbValueColFixed.Text;
            prof.ValueColumnSize = NumericUpDownHelper.GetIntValue(spValueColSize);

            prof.AddLocalTime = cbTimeColumn.Checked;
        }

        /// <summary>
        /// Chooses which ID input the user sees. A fixed text shows the text box, a signal name
        /// shows the picker, and the custom mode disables the ID size spinner. Every other mode
        /// hides both inputs.
        /// </summary>
        private void cbIdColValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool showEdit = false;
            bool showSignalSelect = false;
            bool enableIdStringLength = true;
            DBIdColumnValue value = (DBIdColumnValue) cbIdColValue.SelectedIndex;
            if (value == DBIdColumnValue.Editable)
                showEdit = true;
            else if (value == DBIdColumnValue.Signalname)
                showSignalSelect = true;
            else if (value == DBIdColumnValue.Custom)
                enableIdStringLength = false;
            
            tbIdValue.Visible = showEdit;
            this.scIdSignal.Visible = showSignalSelect;
            spIdColSize.Enabled = enableIdStringLength;

            cbValueColName_SelectedIndexChanged();
        }

        /// <summary>
        /// The fixed-caption text box is shown only for the fixed-value mode. The helper call then
        /// rebuilds the preview.
        /// </summary>
        private void cbValueColName_SelectedIndexChanged(object sender, EventArgs e)
        {
            DBValueColumnName value = (DBValueColumnName)cbValueColName.SelectedIndex;
            tbValueColFixed.Visible = (value == DBValueColumnName.FixedValue);
            cbValueColName_SelectedIndexChanged();
        }

        /// <summary>
        /// In editable ID mode, typing text longer than the ID column size raises the size to
        /// match. For example, with a size of 16, a 20-character text sets it to 20. This is
        /// skipped while loading, so a stored size is not overwritten.
        /// </summary>
        private void tbIdValue_TextChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                DBIdColumnValue value = (DBIdColumnValue)cbIdColValue.SelectedIndex;
                if (value == DBIdColumnValue.Editable && 
                    tbIdValue.Text.Length > NumericUpDownHelper.GetIntValue(spIdColSize))
                {
                    NumericUpDownHelper.SetIntValue(spIdColSize, tbIdValue.Text.Length);
                }
            }
            cbValueColName_SelectedIndexChanged();
        }

        private void tbValueColFixed_TextChanged(object sender, EventArgs e)
        {
            cbValueColName_SelectedIndexChanged();
        }

        private void OnSignalChanged(object sender, CustomCombo.EventArgsValueChanged ea)
        {
            cbValueColName_SelectedIndexChanged();
        }

        private void cbTimeColumn_CheckedChanged(object sender, EventArgs e)
        {
            cbValueColName_SelectedIndexChanged();
        }

        /// <summary>
        /// Rebuilds the whole preview. It removes all columns, adds the columns the current
        /// settings produce in display order, rewrites IDs, timestamps and value masks in the
        /// shared elements, and then refreshes the grid.
        /// </summary>
        private void cbValueColName_SelectedIndexChanged()
        {
            if (initializing)
                return;
            gridView.Columns.Clear();

             // Time column
            GridColumn gridColumn = gridView.Columns.Add();
            gridColumn.Caption = "I_TIME";
            gridColumn.FieldName = "TIMESTAMP";
            // Setting VisibleIndex to the last position places each column after the ones already
            // added, so the order in which they are added is the display order.
            gridColumn.VisibleIndex = gridView.Columns.Count - 1;
            gridColumn.DisplayFormat.FormatType = FormatType.DateTime;
            // Adds milliseconds to the culture's long time pattern. For example, "HH:mm:ss"
            // becomes "HH:mm:ss.fff".
            gridColumn.DisplayFormat.FormatString = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Replace("ss", "ss.fff");

            if (cbTimeColumn.Checked)
            {
                GridColumn gridLocalColumn = gridView.Columns.Add();
                gridLocalColumn.Caption = "LOCAL_TIME";
                gridLocalColumn.FieldName = "LOCALTIMESTAMP";
                gridLocalColumn.VisibleIndex = gridView.Columns.Count - 1;
                gridLocalColumn.DisplayFormat.FormatType = FormatType.DateTime;
                gridLocalColumn.DisplayFormat.FormatString = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Replace("ss", "ss.fff");
            }

            TimeSpan sampleSpan = TimeSpan.FromSeconds(1);

             // Id column
            DBIdColumnValue idValue = (DBIdColumnValue) cbIdColValue.SelectedIndex;
            // The custom ID mode shows no ID column. The elements' IDs then keep whatever they
            // last held.
            if (idValue != DBIdColumnValue.Custom)
            {
                GridColumn gridIdColumn = gridView.Columns.Add();
                gridIdColumn.Caption = "I_ID";
                gridIdColumn.FieldName = "ID";
                gridIdColumn.VisibleIndex = gridView.Columns.Count - 1;

                // The repeater is a String.Format pattern filled with the signal index. User or
                // signal text has its braces doubled so they print literally: "a{b}" becomes
                // "a{{b}}" and prints as "a{b}".
                string repeater = "";
                if (idValue == DBIdColumnValue.Editable)
                    repeater = tbIdValue.Text.Replace("{", "{{").Replace("}", "}}");
                else if (idValue == DBIdColumnValue.Signalname)
                    repeater = (!string.IsNullOrEmpty(this.scIdSignal.Value) ? this.scIdSignal.Value : qualelia.Client.ClientResources.DB_IDCOL_SIGNAL).Replace("{", "{{").Replace("}", "}}");
                else if (idValue == DBIdColumnValue.Index)
                    repeater = "A_0_{0}";
                else if (idValue == DBIdColumnValue.Index1)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_INDEX1_FORMAT;
                else if (idValue == DBIdColumnValue.SourceServer)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_SVNAME_FORMAT;
                else if (idValue == DBIdColumnValue.SourceComment)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_SVCOMMENT_FORMAT;

                // Every time row gets the same IDs per signal. With the index pattern, signals 0
                // to 2 give A_0_0, A_0_1 and A_0_2.
                for (int i = 0; i < ROWCOUNT; ++i)
                {
                    int index = i * COLUMNCOUNT;
                    for (int j = 0; j < COLUMNCOUNT; ++j)
                        m_previewElements[index + j].ID = String.Format(repeater, j);
                }
            }

             // Value column
            DBValueColumnName valueValue = (DBValueColumnName) cbValueColName.SelectedIndex;
            // Multi is true only when the ID comes from the signal index or its source, not a
            // custom, typed or single signal ID, and the values are not collapsed into one fixed
            // column. In that case each sample row carries one signal's value.
            bool multi = (idValue != DBIdColumnValue.Custom &&
                idValue != DBIdColumnValue.Editable &&
                idValue != DBIdColumnValue.Signalname &&
                valueValue != DBValueColumnName.FixedValue);

            if (valueValue == DBValueColumnName.FixedValue)
            {
                GridColumn gridValueColumn = gridView.Columns.Add();
                gridValueColumn.Caption = tbValueColFixed.Text;
                gridValueColumn.FieldName = "SINGLEVALUE";
                gridValueColumn.VisibleIndex = gridView.Columns.Count - 1;

                // Truncates the reference time to whole seconds and converts it to UTC. For
                // example, 12:00:05.734 becomes 12:00:05.000, since integer division by the ticks
                // in one second (10,000,000) drops the fraction.
                DateTime timestamp = new DateTime(m_timeReference.Ticks / sampleSpan.Ticks * sampleSpan.Ticks).ToUniversalTime();
                for (int i = 0; i < ROWCOUNT; ++i)
                {
                    int index = i * COLUMNCOUNT;
                    for (int j = 0; j < COLUMNCOUNT; ++j)
                    {
                        m_previewElements[index + j].TIMESTAMP = timestamp;
                        m_previewElements[index + j].LOCALTIMESTAMP = timestamp.ToLocalTime();
                    }
                    timestamp += sampleSpan;
                }

                // For per-signal ID modes, the three elements of a time row get signal-specific
                // alternative texts in the single value column. Element 0 gets the decimal copy of
                // VALUE1, element 1 gets "437.0" in place of "text 437", and so on.
                if (idValue == DBIdColumnValue.Index || idValue == DBIdColumnValue.Index1 ||
                    idValue == DBIdColumnValue.SourceServer || idValue == DBIdColumnValue.SourceComment)
                {
                    for (int i = 0; i < ROWCOUNT; ++i)
                    {
                        PreviewElement element = m_previewElements[i * COLUMNCOUNT];
                        element.Fill(PreviewElement.FILLMODE.VALUE1 | PreviewElement.FILLMODE.ALTVALUE1);
                        element.SINGLEVALUE = element.VALUE1;

                        element = m_previewElements[i * COLUMNCOUNT + 1];
                        element.Fill(PreviewElement.FILLMODE.VALUE2 | PreviewElement.FILLMODE.ALTVALUE2);
                        element.SINGLEVALUE = element.VALUE2;

                        element = m_previewElements[i * COLUMNCOUNT + 2];
                        element.Fill(PreviewElement.FILLMODE.VALUE3 | PreviewElement.FILLMODE.ALTVALUE3);
                        element.SINGLEVALUE = element.VALUE3;
                    }
                }
            }
            else
            {
                 // Normal values
                string repeater = "";
                // Value modes other than these four leave the repeater empty, so all three value
                // column captions are blank.
                if (valueValue == DBValueColumnName.Index)
                    repeater = "A_0_{0}";
                else if (valueValue == DBValueColumnName.Index1)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_INDEX1_FORMAT;
                else if (valueValue == DBValueColumnName.SourceServer)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_SVNAME_FORMAT;
                else if (valueValue == DBValueColumnName.SourceComment)
                    repeater = qualelia.Client.ClientResources.DB_IDCOL_SVCOMMENT_FORMAT;

                for (int i = 0; i < COLUMNCOUNT; ++i)
                {
                    GridColumn gridValueColumn1 = gridView.Columns.Add();
                    gridValueColumn1.Caption = String.Format(repeater, i);
                    gridValueColumn1.FieldName = "VALUE" + (i + 1);
                    gridValueColumn1.VisibleIndex = gridView.Columns.Count - 1;
                }
                // Multi layout: two timestamps one second apart, three elements each. Element j
                // shows only VALUEj+1 (mask 1, 2 or 4), so the other two cells in its row read
                // NULL.
                if (multi)
                {
                    DateTime timestamp = new DateTime(m_timeReference.Ticks / sampleSpan.Ticks * sampleSpan.Ticks).ToUniversalTime(); ;
                    for (int i = 0; i < ROWCOUNT; ++i)
                    {
                        int tg = i * COLUMNCOUNT;
                        for (int j = 0; j < COLUMNCOUNT; ++j)
                        {
                            int tgj = tg + j;
                            m_previewElements[tgj].TIMESTAMP = timestamp;
                            m_previewElements[tgj].LOCALTIMESTAMP = timestamp.ToLocalTime();
                            m_previewElements[tgj].Fill(1 << j);
                        }

                        timestamp += sampleSpan;
                    }
                }
                else 
                {
                     // Only single
                    DateTime timestamp = new DateTime(m_timeReference.Ticks / sampleSpan.Ticks * sampleSpan.Ticks).ToUniversalTime(); ;
                    // Single layout: all six elements get their own timestamp, one second apart.
                    // Each element gets mask 7, so all three value columns show their normal
                    // texts.
                    for (int i = 0; i < m_previewElements.Length; ++i)
                    {
                        m_previewElements[i].TIMESTAMP = timestamp;
                        m_previewElements[i].LOCALTIMESTAMP = timestamp.ToLocalTime();
                        m_previewElements[i].Fill(7);
                        timestamp += sampleSpan;
                    }
                }
            }

            // The elements were changed in place, so the grid must be told to read them again
            // before the new values appear.
            previewGrid.RefreshDataSource();
        }
    }
}
