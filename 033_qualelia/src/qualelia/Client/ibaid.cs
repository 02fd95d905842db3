/*
 * Edits one KafkaLevelConfiguration through this user control: iomax takes the configuration
 * object, keeps it in connector and copies its values into the controls, and ibaa copies them back
 * unless the configuration is Locked. iomay saves without validation and ibaby disables the whole
 * control while the configuration is locked. iomax must run first, because these three methods and
 * the IsCurrent helpers read connector, which starts as null. Extra key/value settings live in the
 * _params list bound to the grid and are edited by the add, delete, CSV import and CSV export
 * buttons. The two security combo boxes show or hide the panels holding the SSL and SASL
 * sub-editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using System.IO;

using qualelia.Server.Archiver;
using qualelia.View.Utility;

namespace qualelia.Client
{
    public partial class ibaid : UserControl, ibagl, iomeg
	{
        /// <summary>
        /// Pairs a display label with a value: the combo boxes show the label, and save code reads
        /// Value back from SelectedItem.
        /// </summary>
        private class ComboItem<T>
        {
            protected string label;
            protected T value;

            public ComboItem(string label, T value)
            {
                this.label = label;
                this.value = value;
            }

            public T Value
            {
                get { return value; }
            }

            /// <summary>
            /// ComboBox shows items through ToString, so this makes the label the visible text.
            /// </summary>
            public override string ToString()
            {
                return label;
            }
        }

        /// <summary>
        /// Item order fixes the combo box indexes; iomax finds the stored value's position in this
        /// array and uses it as SelectedIndex.
        /// </summary>
        private static readonly ComboItem<RequiredAcks>[] acks = new[]
        {
            new ComboItem<RequiredAcks>(ClientResources.ibawc, RequiredAcks.None),
            new ComboItem<RequiredAcks>(ClientResources.ibakb, RequiredAcks.Leader),
            new ComboItem<RequiredAcks>(ClientResources.ibaq, RequiredAcks.All),
        };

        private static readonly ComboItem<KafkaSecurityType>[] securityTypes = new[]
        {
            new ComboItem<KafkaSecurityType>("PLAINTEXT", KafkaSecurityType.Plaintext),
            new ComboItem<KafkaSecurityType>("SSL", KafkaSecurityType.SSL),
            new ComboItem<KafkaSecurityType>("SASL/PLAINTEXT", KafkaSecurityType.SASL_Plaintext),
            new ComboItem<KafkaSecurityType>("SASL/SSL", KafkaSecurityType.SASL_SSL),
        };

        /// <summary>
        /// The same enum values as securityTypes in the same order, with labels for the schema
        /// registry connection; SchemaRegSecurityChanged maps them to the same panel layout.
        /// </summary>
        private static readonly ComboItem<KafkaSecurityType>[] securityTypesSchemReg = new[]
        {
            new ComboItem<KafkaSecurityType>("HTTP", KafkaSecurityType.Plaintext),
            new ComboItem<KafkaSecurityType>("HTTPS", KafkaSecurityType.SSL),
            new ComboItem<KafkaSecurityType>("HTTP + Authentication", KafkaSecurityType.SASL_Plaintext),
            new ComboItem<KafkaSecurityType>("HTTPS + Authentication", KafkaSecurityType.SASL_SSL),
        };

        /// <summary>
        /// Set only by iomax; every load, save and lock check reads through it.
        /// </summary>
        private KafkaLevelConfiguration connector = null;
        /// <summary>
        /// Holds the grid rows; it is the source and target of the ExpertParams property.
        /// </summary>
        private BindingList<ParameterItem> _params;

        /// <summary>
        /// The editor returned by PasswordEditWithConfirmation.ReplaceControl for the dummy text
        /// box; load and save read and write its Password, not the text box.
        /// </summary>
        PasswordEditWithConfirmation _schemaRegPassword;

        /// <summary>
        /// One editable grid row; the Key and Value property names match the grid columns'
        /// FieldName values.
        /// </summary>
        private class ParameterItem : IDXDataErrorInfo
        {
            public ParameterItem() : this("", "") { }
            public ParameterItem(string key, string value)
            {
                Key = key;
                Value = value;
            }

            public ParameterItem(KeyValuePair<string,string> src)
            {
                Key = src.Key;
                Value = src.Value;
            }

            public string Key { get; set; }
            public string Value { get; set; }

            /// <summary>
            /// Keys that get a warning when typed as an extra parameter; several are the names the
            /// constructor's tooltips attach to the dedicated controls.
            /// </summary>
            static readonly HashSet<string> pdaParams = new HashSet<string> { "bootstrap.servers", "message.timeout.ms", "acks", "linger.ms", "security.protocol",
                "ssl.ca.location", "ssl.keystore.location", "ssl.keystore.password", "enable.ssl.certificate.verification", "client.id",
                "sasl.mechanisms", "sasl.username", "sasl.password", 
                // schema registry params
                "schema.registry.url", "schema.registry.request.timeout.ms", "schema.registry.basic.auth.credentials.source", "schema.registry.basic.auth.user.info",
                "schema.registry.ssl.ca.location", "schema.registry.ssl.keystore.location", "schema.registry.ssl.keystore.password", "schema.registry.enable.ssl.certificate.verification"
            };

            /// <summary>
            /// Called by the grid's error provider per cell; only the Key cell is checked, and a
            /// listed key gets a warning rather than an error, so the row is still kept.
            /// </summary>
            public void GetPropertyError(string propertyName, DXErrorProvider.ErrorInfo info)
            {
                if (propertyName == nameof(Key) && pdaParams.Contains(Key))
                {
                    info.ErrorText = ClientResources.ibajp;
                    info.ErrorType = ErrorType.Warning;
                }
            }

            /// <summary>
            /// Left empty, so no row-level error is ever reported.
            /// </summary>
            public void GetError(DXErrorProvider.ErrorInfo info)
            {
            }
        }

        /// <summary>
        /// Builds the designer layout, swaps in the password editor, fills the combo boxes and
        /// binds the grid; no configuration is loaded until iomax is called.
        /// </summary>
        public ibaid(DevExpress.Utils.ToolTipController toolTipController)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Runs after InitializeComponent because it needs the dummy text box to exist.
            _schemaRegPassword = PasswordEditWithConfirmation.ReplaceControl(tbSchemRegPassDummy);
            AdjustPanelHeights();


			cbAckMode.Items.AddRange(acks);
            cbClusterSecurity.Items.AddRange(securityTypes);
            cbSchemRegSecurity.Items.AddRange(securityTypesSchemReg);

            _params = new BindingList<ParameterItem>();
            paramGrid.DataSource = _params;

            // No row has focus yet, so deleting starts disabled; OnFocusedRowChanged turns it on
            // later.
            btDeleteParameter.Enabled = false;
            ((DevExpress.XtraGrid.Views.Base.ColumnView)(_viewParam)).FocusedRowChanged += OnFocusedRowChanged;

            toolTipController.SetToolTip(tbClusterAddress, String.Format(ClientResources.ibajq, "bootstrap.servers"));
            CompositeToolTips.SetToolTip(toolTipController, numMsgTimeoutMs, String.Format(ClientResources.ibajq, "message.timeout.ms"));
            toolTipController.SetToolTip(cbAckMode, String.Format(ClientResources.ibajq, "acks"));
            CompositeToolTips.SetToolTip(toolTipController, numLingerMs, String.Format(ClientResources.ibajq, "linger.ms"));

            toolTipController.SetToolTip(btAddParameter, ClientResources.ibal);
            toolTipController.SetToolTip(btDeleteParameter, ClientResources.ibafg);
            toolTipController.SetToolTip(btImportFile, ClientResources.ibaiq);
            toolTipController.SetToolTip(btExportToFile, ClientResources.ibahb);
        }

        /// <summary>
        /// Reads and writes the address text box directly, without going through connector.
        /// </summary>
        public string ClusterAddress
        {
            get { return tbClusterAddress.Text; }
            set { tbClusterAddress.Text = value; }
        }

		private void OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			UpdateDeleteButton();
		}

		/// <summary>
		/// Predicate for Array.FindIndex in iomax; needs connector already set.
		/// </summary>
		private bool IsCurrentAckMode(ComboItem<RequiredAcks> item)
		{
			return item.Value == connector.AckMode;
		}

        private bool IsCurrentClusterSecurity(ComboItem<KafkaSecurityType> item)
        {
            return item.Value == connector.ConnectionConfig.ClusterSecurity.SecurityType;
        }

        private bool IsCurrentSchemaRegistrySecurity(ComboItem<KafkaSecurityType> item)
        {
            return item.Value == connector.ConnectionConfig.SchemaRegistrySecurity.SecurityType;
        }


        /// <summary>
        /// Loads the configuration into the controls. A value with no match in a combo array gives
        /// index -1, and that combo box keeps its previous selection.
        /// </summary>
        public void iomax(object datasource)
		{
			connector = datasource as KafkaLevelConfiguration;

            ckUseSchemReg.Checked = connector.ConnectionConfig.UseSchemaRegistry;

            tbClusterAddress.Text = connector.ConnectionConfig.ClusterAddress;
            tbSchemRegAddress.Text = connector.ConnectionConfig.SchemaRegistryAddress;

			// The stored timeout is in milliseconds but the box shows whole seconds: 45500 ms
			// becomes 45 by integer division, then is clamped into the box's range, whose maximum
			// is 600. ibaa multiplies back by 1000, so 45500 is saved as 45000.
			numMsgTimeoutMs.Value = Math.Max(Math.Min(numMsgTimeoutMs.Maximum, (decimal)(connector.ConnectionConfig.MsgTimeoutMs / 1000)), numMsgTimeoutMs.Minimum);
			// Linger is shown in milliseconds as stored, clamped to at most 1000.
			numLingerMs.Value = Math.Max(Math.Min(numLingerMs.Maximum, (decimal)(connector.LingerMs)), numLingerMs.Minimum);

			int index = Array.FindIndex(acks, IsCurrentAckMode);
			if (index != -1)
			{
				// Setting SelectedIndex on the security combo boxes below raises
				// SelectedIndexChanged when the index changes, which shows the matching SSL/SASL
				// panels.
				cbAckMode.SelectedIndex = index;
			}

            index = Array.FindIndex(securityTypes, IsCurrentClusterSecurity);
            if (index != -1)
            {
                cbClusterSecurity.SelectedIndex = index;
            }

            ksscCluster.Init(connector.ConnectionConfig.ClusterSecurity.SSLConfig);
            ksaslCluster.Init(connector.ConnectionConfig.ClusterSecurity.SASLConfig);

            index = Array.FindIndex(securityTypesSchemReg, IsCurrentSchemaRegistrySecurity);
            if (index != -1)
            {
                cbSchemRegSecurity.SelectedIndex = index;
            }

            ksscSchemReg.Init(connector.ConnectionConfig.SchemaRegistrySecurity.SSLConfig);
            tbSchemRegUsername.Text = connector.ConnectionConfig.SchemaRegistrySecurity.SASLConfig.Username;
            _schemaRegPassword.Password = connector.ConnectionConfig.SchemaRegistrySecurity.SASLConfig.Password;

            // The ExpertParams setter only appends, so the old rows are cleared first or a second
            // load would double them.
            _params.Clear();
            ExpertParams = connector.ConnectionConfig.ExpertParams;
            // CheckedChanged fires only when Checked actually changes, so the enabled state of the
            // schema registry controls is refreshed here explicitly.
            OnUseSchemRegCheckedChanged(null, EventArgs.Empty);
        }

        public void iomay()
		{
			ibaa(false);
		}

        /// <summary>
        /// Writes the controls back into connector; validate is passed on to the sub-editors'
        /// OnSave. A locked configuration is left untouched.
        /// </summary>
        public void ibaa(bool validate)
        {
            if (connector.Locked)
            {
                return;
            }

            connector.ConnectionConfig.UseSchemaRegistry = ckUseSchemReg.Checked;

            connector.ConnectionConfig.ClusterAddress = tbClusterAddress.Text;
            connector.ConnectionConfig.SchemaRegistryAddress = tbSchemRegAddress.Text;
            
            connector.ConnectionConfig.MsgTimeoutMs = (int)numMsgTimeoutMs.Value * 1000;
		    connector.LingerMs = (int)numLingerMs.Value;
			// An empty selection keeps the configuration's existing value.
			if (cbAckMode.SelectedItem != null)
			{
				connector.AckMode = (cbAckMode.SelectedItem as ComboItem<RequiredAcks>).Value;
			}

            if (cbClusterSecurity.SelectedItem != null)
            {
                connector.ConnectionConfig.ClusterSecurity.SecurityType = (cbClusterSecurity.SelectedItem as ComboItem<KafkaSecurityType>).Value;
            }

            ksscCluster.OnSave(validate);
            ksaslCluster.OnSave(validate);

            if (cbSchemRegSecurity.SelectedItem != null)
            {
                connector.ConnectionConfig.SchemaRegistrySecurity.SecurityType = (cbSchemRegSecurity.SelectedItem as ComboItem<KafkaSecurityType>).Value;
            }
            ksscSchemReg.OnSave(validate);

            connector.ConnectionConfig.SchemaRegistrySecurity.SASLConfig.Username = tbSchemRegUsername.Text;
            connector.ConnectionConfig.SchemaRegistrySecurity.SASLConfig.Password = _schemaRegPassword.Password;

            // Reading ExpertParams can show a duplicate-key warning, so saving may pop up a
            // message box.
            connector.ConnectionConfig.ExpertParams = ExpertParams;
        }

        public void ibaby()
        {
            Enabled = !connector.Locked;
        }

        /// <summary>
        /// Converts between the grid rows and a dictionary. Rows with an empty key are dropped; for
        /// a repeated key a warning is shown and the later row wins, so rows (a,1),(a,2) give one
        /// warning and a=2.
        /// </summary>
        private Dictionary<string,string> ExpertParams
        {
            get
            {
                Dictionary<string, string> ret = new Dictionary<string, string>();
                foreach (var pair in _params)
                {
                    if (!String.IsNullOrEmpty(pair.Key))
                    {
                        if (ret.ContainsKey(pair.Key))
                        {
                            MessageBox.Show(this, ClientResources.ibafu, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        ret[pair.Key] = pair.Value;
                    }
                }
                return ret;
            }
            set
            {
                foreach(var pair in value)
                {
                    // Rows are added in the dictionary's enumeration order.
                    _params.Add(new ParameterItem(pair));
                }
            }
        }

        /// <summary>
        /// Appends an empty row and focuses it; the list index equals the row handle because the
        /// grid has sorting, filtering and grouping turned off.
        /// </summary>
        private void OnAddParameterClicked(object sender, EventArgs e)
        {
            _params.Add(new ParameterItem());
            ((DevExpress.XtraGrid.Views.Base.ColumnView)(_viewParam)).FocusedRowHandle = _params.Count - 1;
        }

		/// <summary>
		/// With no selection only the focused row is removed, after checking that its handle is a
		/// valid list index; with one or more selected rows (multi-select is on) the grid deletes
		/// them all.
		/// </summary>
		private void OnDeleteParameterClicked(object sender, EventArgs e)
		{
            if ((_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows().Length == 0)
            {
                if ((_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).FocusedRowHandle < 0 || (_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).FocusedRowHandle >= _params.Count) return;
                _params.RemoveAt((_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).FocusedRowHandle);
            }
            else
            {
                (_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).DeleteSelectedRows();
            }
            UpdateDeleteButton();
        }

        /// <summary>
        /// Imports comma-separated key,value lines from a chosen file and appends them as rows.
        /// Empty lines are skipped, as is any line that does not split into exactly two parts, so a
        /// value containing a comma is not imported. A line is added only when FindIndex returns -1
        /// for its key among the current rows. Read errors are shown in a message box, and rows
        /// added before the error stay.
        /// </summary>
        private void ImportFileClicked(object sender, EventArgs e)
        {
            string filename = "";
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = ClientResources.ibaec;
                ofd.DefaultExt = ".csv";
                ofd.Title = ClientResources.ibaiq;
                ofd.Multiselect = false;
                ofd.CheckFileExists = true;
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                filename = ofd.FileName;
            }

            if (String.IsNullOrEmpty(filename))
            {
                MessageBox.Show(this, ClientResources.ibajf, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (var sr = File.OpenText(filename))
                {
                    string line = "";
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!String.IsNullOrEmpty(line))
                        {
                            var sp = line.Split(',');
                            if (sp.Length == 2 && _params.FindIndex(p => p.Key == sp[0]) == -1)
                            {
                                _params.Add(new ParameterItem(sp[0], sp[1]));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes each row as key,value on its own line, rows with empty keys included; an existing
        /// file is overwritten once the dialog's overwrite prompt is accepted.
        /// </summary>
        private void OnExportToFileClicked(object sender, EventArgs e)
        {
            string filename = "";
            using (SaveFileDialog ofd = new SaveFileDialog())
            {
                ofd.Filter = ClientResources.ibaec;
                ofd.DefaultExt = ".csv";
                ofd.AddExtension = true;
                ofd.Title = ClientResources.ibahb;
                ofd.OverwritePrompt = true;
                ofd.ValidateNames = true;
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                filename = ofd.FileName;
            }

            if (String.IsNullOrEmpty(filename))
            {
                MessageBox.Show(this, ClientResources.ibajf, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (var sr = new StreamWriter(filename))
                {
                    foreach (var p in _params)
                    {
                        sr.WriteLine(p.Key + "," + p.Value);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Negative focused row handles mean no data row has focus, so deleting is disabled.
        /// </summary>
        private void UpdateDeleteButton()
        {
            btDeleteParameter.Enabled = (_viewParam as DevExpress.XtraGrid.Views.Base.ColumnView).FocusedRowHandle >= 0;
        }

        /// <summary>
        /// Shows the SSL panel for SSL and SASL_SSL and the SASL panel for SASL_Plaintext and
        /// SASL_SSL; Plaintext hides both.
        /// </summary>
        private void SecurityChanged(object sender, EventArgs e)
        {
            switch((cbClusterSecurity.SelectedItem as ComboItem<KafkaSecurityType>).Value)
            {
                case KafkaSecurityType.Plaintext:
                    pnlClusterSSL.Visible = false;
                    pnlClusterSASL.Visible = false;
                    break;
                case KafkaSecurityType.SASL_Plaintext:
                    pnlClusterSSL.Visible = false;
                    pnlClusterSASL.Visible = true;
                    break;
                case KafkaSecurityType.SSL:
                    pnlClusterSSL.Visible = true;
                    pnlClusterSASL.Visible = false;
                    break;
                case KafkaSecurityType.SASL_SSL:
                    pnlClusterSSL.Visible = true;
                    pnlClusterSASL.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same mapping as SecurityChanged, applied to the schema registry panels.
        /// </summary>
        private void SchemaRegSecurityChanged(object sender, EventArgs e)
        {
            switch ((cbSchemRegSecurity.SelectedItem as ComboItem<KafkaSecurityType>).Value)
            {
                case KafkaSecurityType.Plaintext:
                    pnlSchemRegSSL.Visible = false;
                    pnlSchemRegSASL.Visible = false;
                    break;
                case KafkaSecurityType.SASL_Plaintext:
                    pnlSchemRegSSL.Visible = false;
                    pnlSchemRegSASL.Visible = true;
                    break;
                case KafkaSecurityType.SSL:
                    pnlSchemRegSSL.Visible = true;
                    pnlSchemRegSASL.Visible = false;
                    break;
                case KafkaSecurityType.SASL_SSL:
                    pnlSchemRegSSL.Visible = true;
                    pnlSchemRegSASL.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only enables or disables the schema registry controls; whether its SSL and SASL panels
        /// are visible is still decided by the security combo box.
        /// </summary>
        private void OnUseSchemRegCheckedChanged(object sender, EventArgs e)
        {
            bool checked_ = ckUseSchemReg.Checked;
            lbSchemRegAddress.Enabled = checked_;
            cbSchemRegSecurity.Enabled = checked_;
            tbSchemRegAddress.Enabled = checked_;
            pnlSchemRegSASL.Enabled = checked_;
            pnlSchemRegSSL.Enabled = checked_;
        }

        /// <summary>
        /// Fits each panel to the bottom of the sub-editor inside it plus 3 pixels: a sub-editor at
        /// Y=5 with height 120 gives a panel height of 128.
        /// </summary>
        private void AdjustPanelHeights()
        {
            pnlClusterSSL.Height = ksscCluster.Location.Y + ksscCluster.Height + 3;
            pnlClusterSASL.Height = ksaslCluster.Location.Y + ksaslCluster.Height + 3;
            pnlSchemRegSSL.Height = ksscCluster.Location.Y + ksscCluster.Height + 3;
        }
    }
}
