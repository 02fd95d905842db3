/*
 * Supplies the grid cell editors and settings panels for an S7 interface over TCP/IP. Two
 * button-edit helpers put an ellipsis button on grid cells. A click walks up from the grid to the
 * hosting S7TcpIpVarTree, reads the focused IORowS7, opens the tree's operand or symbol dialog and
 * writes the result back into the row before committing the editor. The interface control moves
 * the port number between a spinner and the interface object, shows TCP and UDP open status from
 * diagnostics, resets the port to a per-type default and adds firewall exceptions through the
 * diagnostic provider. The subscribers control replaces its base grid with an S7TCPRepositoryGrid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// Editor for the operand column. RepGrid must be assigned before any click, because the
    /// handler reads RepGrid.GridView and RepGrid.ParentForm before it enters its try block.
    /// </summary>
    internal class S7OperandEditHelper
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit itemButtonEdit;
        public RepositoryGrid RepGrid;

        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepositoryItemButtonEdit
        {
            get { return itemButtonEdit; }
        }

        public S7OperandEditHelper()
        {
            itemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            itemButtonEdit.Name = "S7OperandEdit";
            // Clearing the default buttons leaves the single ellipsis button as the only way to
            // open the dialog.
            itemButtonEdit.Buttons.Clear();
            itemButtonEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            itemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(itemButtonEdit_ButtonClick);
        }

        protected virtual void itemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit view = sender as DevExpress.XtraEditors.ButtonEdit;
            DevExpress.XtraGrid.Views.Grid.GridView gridView = RepGrid.GridView;
            Form parentForm = RepGrid.ParentForm;

            try
            {
                // get the var tree which hosts us
                var tree = RepGrid.Parent.Parent.Parent as S7TcpIpVarTree;
                if (tree == null)
                    return;

                // get the data row
                var rowS7 = gridView.GetRow(gridView.FocusedRowHandle) as IORowS7;
                if (rowS7 == null)
                    return;

                // What the user typed into the cell is stored in the row's operand before the
                // dialog is built, so the dialog starts from that text.
                rowS7.Operand.SetName(view.Text);
                var device = tree.GetOperandDialog();
                if (device != null)
                {
                    device.MultipleSelection = false;
                    // Dig512 takes precedence. Otherwise a word-operand grid gets Ana and any
                    // other grid gets Dig.
                    if (tree.UseDig512)
                        device.DataTypeMode = qualelia.Client.IoManager.DataTypeMode.Dig512;
                    else
                        device.DataTypeMode = this.RepGrid.IsWordOperand ? qualelia.Client.IoManager.DataTypeMode.Ana : qualelia.Client.IoManager.DataTypeMode.Dig;

                    // The dialog receives a new S7Operand built from the row's operand. The row
                    // itself is only written after the dialog returns OK.
                    qualelia.IoConfiguration.S7Operand op = new qualelia.IoConfiguration.S7Operand(rowS7.Operand);
                    // An empty row inherits the operand of the row above it, moved on to the next
                    // address. This lets consecutive rows be filled in sequence.
                    if (rowS7.S7OperandName == "")
                    {
                        // the name equals the name of the upper row (if exists)
                        int rowHandle = gridView.FocusedRowHandle - 1;
                        if (rowHandle >= 0)
                        {
                            var upperRow = gridView.GetRow(rowHandle) as IORowS7;
                            if (upperRow != null && upperRow.S7OperandName != "")
                            {
                                op.SetName(upperRow.S7OperandName);
                                op.AdvanceAddress();
                            }
                        }
                    }

                    device.SetS7Operand(op);

                    // open dialog
                    if (device.ShowDialog(RepGrid) == DialogResult.OK)
                    {
                        qualelia.IoConfiguration.S7Operand op2 = device.S7Operand;
                        string name = op2.GetLocalizedName();
                        qualelia.IoConfiguration.S7DataTypeEnum dataType = (qualelia.IoConfiguration.S7DataTypeEnum)op2.GetDataType();
                        // The row fields, the extra value segment and the symbol are only touched
                        // when the chosen name or data type differs from what the row already
                        // holds.
                        if (rowS7.S7OperandName != name || rowS7.S7DataType != dataType)
                        {
                            rowS7.S7OperandName = name;
                            rowS7.S7DataType = dataType;

                            S7TcpIpRowHelper.SetExtraValSegment(rowS7);
                            // A new operand no longer matches the old symbol, so the symbol is
                            // cleared.
                            rowS7.S7Symbol = System.String.Empty; // reset Symbol field
                            view.EditValue = ""; // to update the symbol field
                        }
                        // The localized name is written to the editor whether or not the row
                        // changed. CloseEditor then commits the cell.
                        view.EditValue = op2.GetLocalizedName();
                        view.SelectAll();
                        gridView.CloseEditor();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Editor for the symbol column. It has the same structure and RepGrid precondition as
    /// S7OperandEditHelper, but it works on a symbol string instead of an operand object.
    /// </summary>
    internal class S7SymbolGridEditorHelper
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit itemButtonEdit;
        public RepositoryGrid RepGrid;

        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepositoryItemButtonEdit
        {
            get { return itemButtonEdit; }
        }

        public S7SymbolGridEditorHelper()
        {
            itemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            itemButtonEdit.Name = "S7SymbolGridEditor";
            itemButtonEdit.Buttons.Clear();
            itemButtonEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            itemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(itemButtonEdit_ButtonClick);
        }

        protected virtual void itemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit view = sender as DevExpress.XtraEditors.ButtonEdit;
            DevExpress.XtraGrid.Views.Grid.GridView gridView = RepGrid.GridView;
            Form parentForm = RepGrid.ParentForm;

            try
            {
                // get the var tree which hosts us
                var tree = RepGrid.Parent.Parent.Parent as S7TcpIpVarTree;
                if (tree == null)
                    return;

                // get the data row
                var rowS7 = gridView.GetRow(gridView.FocusedRowHandle) as IORowS7;
                if (rowS7 == null)
                    return;

                var device = tree.GetSymbolDialog();
                if (device != null)
                {
                    device.MultipleSelection = false;
                    if (tree.UseDig512)
                        device.DataTypeMode = qualelia.Client.IoManager.DataTypeMode.Dig512;
                    else
                        device.DataTypeMode = this.RepGrid.IsWordOperand ? qualelia.Client.IoManager.DataTypeMode.Ana : qualelia.Client.IoManager.DataTypeMode.Dig;

                    // An empty cell takes the symbol of the row above, if that row has one. Unlike
                    // the operand editor, nothing is advanced, so the same symbol is proposed
                    // again.
                    string symbol = view.Text;
                    if (symbol == "")
                    {
                        // the name equals the name of the upper row (if exists)
                        int rowHandle = gridView.FocusedRowHandle - 1;
                        if (rowHandle >= 0)
                        {
                            var upperRow = gridView.GetRow(rowHandle) as IORowS7;
                            if (upperRow != null && upperRow.S7Symbol != "")
                            {
                                symbol = upperRow.S7Symbol;
                            }
                        }
                    }

                    device.S7Symbol = symbol;

                    // open dialog
                    if (device.ShowDialog(RepGrid) == DialogResult.OK)
                    {
                        view.EditValue = device.S7Symbol;
                        view.SelectAll();
                        // The chosen symbol is applied to the row's connector, and the extra value
                        // segment is then recomputed from the updated row.
                        rowS7.SetS7Connector(device.S7Symbol, true);
                        S7TcpIpRowHelper.SetExtraValSegment(rowS7);
                        gridView.CloseEditor();
                        gridView.UpdateCurrentRow(); // force update the underlying operand name
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Settings panel for TCP/IP-based interfaces. It builds on InterfaceConfigUI, which provides
    /// gbProps, btResetStats, m_iface and m_diagType.
    /// </summary>
    internal class S7TcpIpInterfaceControl : qualelia.Plugins.InterfaceConfigUI
    {
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbUdpOpen;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbTcpOpen;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.NumericUpDown spPortNr;
        private System.Windows.Forms.Button btAddToFirewall;
        private System.ComponentModel.IContainer components;

        public S7TcpIpInterfaceControl()
        {
            this.InitializeComponent();
            // Places btResetStats 4 pixels below the property group and stretches it to the
            // bottom, leaving a 4-pixel margin. Example: Height 300 and gbProps.Bottom 200 give
            // top 204 and height 300 - 200 - 8 = 92.
            this.btResetStats.SetBounds(this.btResetStats.Left, this.gbProps.Bottom + 4, this.btResetStats.Width, this.Height - this.gbProps.Bottom - 4 - 4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returning true asks the base panel to show its reset-statistics button.
        /// </summary>
        protected override bool ResetStatsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Designer layout. The port spinner accepts 1 to 65535 and starts at 4170. The TCP and UDP
        /// status boxes are read-only and are only filled by HandleDiag.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7TcpIpInterfaceControl));
            this.btAddToFirewall = new System.Windows.Forms.Button();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.btReset = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tbUdpOpen = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTcpOpen = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.repBaudRateItem)).BeginInit();
            this.gbProps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // repBaudRate
            // 
            this.repBaudRate.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repBaudRateItem});
            // 
            // gbProps
            // 
            this.gbProps.Controls.Add(this.btAddToFirewall);
            this.gbProps.Controls.Add(this.spPortNr);
            this.gbProps.Controls.Add(this.label1);
            this.gbProps.Controls.Add(this.btReset);
            this.gbProps.Controls.Add(this.tbTcpOpen);
            this.gbProps.Controls.Add(this.label4);
            this.gbProps.Controls.Add(this.label3);
            this.gbProps.Controls.Add(this.tbUdpOpen);
            resources.ApplyResources(this.gbProps, "gbProps");
            this.gbProps.Controls.SetChildIndex(this.tbUdpOpen, 0);
            this.gbProps.Controls.SetChildIndex(this.label3, 0);
            this.gbProps.Controls.SetChildIndex(this.label4, 0);
            this.gbProps.Controls.SetChildIndex(this.tbTcpOpen, 0);
            this.gbProps.Controls.SetChildIndex(this.btReset, 0);
            this.gbProps.Controls.SetChildIndex(this.label1, 0);
            this.gbProps.Controls.SetChildIndex(this.spPortNr, 0);
            this.gbProps.Controls.SetChildIndex(this.btAddToFirewall, 0);
            this.gbProps.Controls.SetChildIndex(this.btResetStats, 0);
            resources.ApplyResources(this.btResetStats, "btResetStats");
            // 
            // btAddToFirewall
            // 
            resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
            this.btAddToFirewall.Name = "btAddToFirewall";
            this.btAddToFirewall.UseVisualStyleBackColor = true;
            this.btAddToFirewall.Click += new System.EventHandler(this.btAddToFirewall_Click);
            // 
            // spPortNr
            // 
            resources.ApplyResources(this.spPortNr, "spPortNr");
            this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNr.Name = "spPortNr";
            this.spPortNr.Value = new decimal(new int[] {
            4170,
            0,
            0,
            0});
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.OnResetClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbUdpOpen
            // 
            resources.ApplyResources(this.tbUdpOpen, "tbUdpOpen");
            this.tbUdpOpen.Name = "tbUdpOpen";
            this.tbUdpOpen.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbTcpOpen
            // 
            resources.ApplyResources(this.tbTcpOpen, "tbTcpOpen");
            this.tbTcpOpen.Name = "tbTcpOpen";
            this.tbTcpOpen.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // S7TcpIpInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "S7TcpIpInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.repBaudRateItem)).EndInit();
            this.gbProps.ResumeLayout(false);
            this.gbProps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// m_iface is read only after base.Config has run. An interface that is not a
        /// TcpIpInterfaceInfo leaves the spinner at its current value.
        /// </summary>
        public override void Config(object iface, object diag)
        {
            base.Config(iface, diag);

            var tcpIface = m_iface as TcpIpInterfaceInfo;
            if (tcpIface == null)
                return;

            qualelia.Utility.NumericUpDownHelper.SetIntValue(spPortNr, tcpIface.PortNr);
        }

        /// <summary>
        /// Writes the spinner back to PortNr, the reverse of Config. Non-TCP/IP interfaces are left
        /// untouched.
        /// </summary>
        public override void UpdateIface()
        {
            base.UpdateIface();

            var tcpIface = m_iface as TcpIpInterfaceInfo;
            if (tcpIface == null)
                return;

            tcpIface.PortNr = qualelia.Utility.NumericUpDownHelper.GetIntValue(spPortNr);
        }

        /// <summary>
        /// Only diagnostics of this panel's type that carry exactly one element are used. If that
        /// element is not a CTcpIpDiag, the connection list is cleared by passing null.
        /// </summary>
        public override void HandleDiag(string ifName, int diagType, object[] diag)
        {
            if (diagType != m_diagType)
                return;

            if (diag.Length != 1)
                return;

            var tcpIpDiag = diag[0] as qualelia.Driver.CTcpIpDiag;
            if (tcpIpDiag != null)
            {
                // TCP -----------------------------------------
                qualelia.Utility.TBHelper.Update(tbTcpOpen, global::Localizer.GetString(tcpIpDiag.TCPOpenSucceeded ? "StrLinkOk" : "error"));
                qualelia.Utility.TBHelper.UpdateBackColor(tbTcpOpen, tcpIpDiag.TCPOpenSucceeded ? System.Drawing.Color.Lime : System.Drawing.Color.Red);
                // UDP -----------------------------------------
                qualelia.Utility.TBHelper.Update(tbUdpOpen, global::Localizer.GetString(tcpIpDiag.UDPOpenSucceeded ? "StrLinkOk" : "error"));
                qualelia.Utility.TBHelper.UpdateBackColor(tbUdpOpen, tcpIpDiag.UDPOpenSucceeded ? System.Drawing.Color.Lime : System.Drawing.Color.Red);

                UpdateConnections(tcpIpDiag.Connections);
            }
            else
                UpdateConnections(null);
        }

        /// <summary>
        /// Default ports per interface type: VIP 5001, S7_Protocol 4170 and TDC 4171. Any other
        /// type leaves the spinner unchanged.
        /// </summary>
        private void OnResetClicked(object sender, EventArgs e)
        {
            switch (m_iface.InterfaceType)
            {
                case qualelia.IoConfiguration.PcInterfaceType.VIP:
                    spPortNr.Value = 5001;
                    break;
                case qualelia.IoConfiguration.PcInterfaceType.S7_Protocol:
                    spPortNr.Value = 4170;
                    break;
                case qualelia.IoConfiguration.PcInterfaceType.TDC:
                    spPortNr.Value = 4171;
                    break;
            }
        }

        /// <summary>
        /// Adds a TCP exception and, only if that succeeds, a UDP exception for the same port. A
        /// single success message appears only when both succeed, and a failure at either step
        /// shows the failure message.
        /// </summary>
        private void btAddToFirewall_Click(object sender, EventArgs e)
        {
            try
            {
                qualelia.IDiagnoseProvider2 diag = MainForm.Instance.GetDiagnosticProvider(false) as qualelia.IDiagnoseProvider2;
                if (diag == null)
                    return;

                string app = null;
                switch (m_iface.InterfaceType)
                {
                    case qualelia.IoConfiguration.PcInterfaceType.VIP:
                        app = "cytaRio: VIP protocol";
                        break;
                    case qualelia.IoConfiguration.PcInterfaceType.S7_Protocol:
                        app = "cytaRio: S7 protocol";
                        break;
                    case qualelia.IoConfiguration.PcInterfaceType.TDC:
                        app = "cytaRio: TDC protocol";
                        break;
                }

                // The wait cursor stays up while both firewall commands run, and the using block
                // restores it afterwards.
                using (new qualelia.Utility.WaitCursor())
                {
                    string port = qualelia.Utility.NumericUpDownHelper.GetIntValue(spPortNr).ToString();
                    // The final false and true arguments are the only difference between the TCP
                    // and UDP exception objects, apart from the name suffix.
                    var ex = new qualelia.FirewallPortException(app + " (TCP)", port, false);
                    if (diag.DoCommand(qualelia.DiagCommandType.AddFirewallException, ex))
                    {
                        // add udp exception
                        ex = new qualelia.FirewallPortException(app + " (UDP)", port, true);
                        if (diag.DoCommand(qualelia.DiagCommandType.AddFirewallException, ex))
                            System.Windows.Forms.MessageBox.Show(MainForm.Instance,
                                global::Localizer.GetString("AddFirewallExceptionOk"), this.btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            System.Windows.Forms.MessageBox.Show(MainForm.Instance,
                                global::Localizer.GetString("AddFirewallExceptionFail"), this.btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(MainForm.Instance,
                            global::Localizer.GetString("AddFirewallExceptionFail"), this.btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            { }
        }

    } // class

    /// <summary>
    /// Subscribers view that swaps in the S7-specific grid.
    /// </summary>
    internal class S7TCPIPSubscribersControl : SubscribersControl
    {
        public S7TCPIPSubscribersControl()
        {
            // The base grid is removed from the panel and unhooked from both handlers before it is
            // disposed, so the disposed grid stays neither displayed nor wired to the handlers.
            GridPanel.Controls.Remove(Grid);
            Grid.DiagnosticItemAdded -= new DiagnosticsItemEventHandler(Grid_DiagnosticsItem);
            Grid.ForceSecondClick -= new EventHandler<ForceSecondClickEventArgs>(Grid_ForceSecondClick);
            Grid.Dispose();
            
            // The replacement grid fills the panel and is wired to the same two handlers, so
            // diagnostics and second-click events reach the base control as before.
            Grid = new S7TCPRepositoryGrid();
            Grid.Dock = DockStyle.Fill;
            GridPanel.Controls.Add(Grid);
            Grid.DiagnosticItemAdded += new DiagnosticsItemEventHandler(Grid_DiagnosticsItem);
            Grid.ForceSecondClick += new EventHandler<ForceSecondClickEventArgs>(Grid_ForceSecondClick);
        }
    }
}
