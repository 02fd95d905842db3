/*
 * Editor panel for a PaduSit I/O module that extends IoDeviceControl with a "read configuration"
 * link, a diagnostics tab and its own grid row colouring. The constructor wires row styling, tab
 * selection and channel-type callbacks that pick PaduSit channel types only in Extended view mode.
 * During diagnosis, AddDiagnoseRequests appends one digital request after the base requests and
 * remembers its index. UpdateDiagnoseValues then takes the bool array at that index and writes 1.0
 * or 0.0 into digital channels by signal number. The diagnostics control updates only while its
 * tab is selected and stops on ApplyChanges.
 */
using System;

internal class PaduSitDeviceControl : IoDeviceControl
{
    private DiagnosticsControl diagnosticsControl;
    private BorderPanel addPanel;
    private System.Windows.Forms.LinkLabel linkReadConfig;
    private Crownwood.DotNetMagic.Controls.TabPage diagnosticsPage;

    private int digitalRequestIndex;

    private System.ComponentModel.IContainer components;

    public PaduSitDeviceControl()
    {
        this.InitializeComponent();
        this.linkReadConfig.Text = Localization.GetString("DPMSReadConfig");
        // The link area is widened to the full localized text; the designer's fixed length of 30
        // would not fit other text lengths.
        this.linkReadConfig.LinkArea = new System.Windows.Forms.LinkArea(0, this.linkReadConfig.Text.Length);
        // Default row style and even/odd appearances are turned off so that OnGridRowStyle alone
        // decides each row's colours.
        analogGrid.DefaultRowStyle = false;
        analogGrid.View.OptionsView.EnableAppearanceEvenRow = false;
        analogGrid.View.OptionsView.EnableAppearanceOddRow = false;
        analogGrid.View.RowStyle += OnGridRowStyle;
        digitalGrid.DefaultRowStyle = false;
        digitalGrid.View.OptionsView.EnableAppearanceEvenRow = false;
        digitalGrid.View.OptionsView.EnableAppearanceOddRow = false;
        digitalGrid.View.RowStyle += OnGridRowStyle;
        this.diagnosticsControl = new DiagnosticsControl(this);

        tabControl.SelectionChanged += OnTabSelectionChanged;

        digitalGrid.ChannelTypeRequested += GetDigitalChannelType;
        analogGrid.ChannelTypeRequested += GetAnalogChannelType;

        SetVisibleRowCount(190);

    }

    private System.Type GetDigitalChannelType(object channel)
    {
        // Outside Extended view mode the callback returns null instead of a PaduSit channel type.
        if (this.ViewMode == ChannelViewMode.Extended)
            return typeof(PaduSitDigitalChannel);
        return null;
    }

    private System.Type GetAnalogChannelType(object channel)
    {
        if (this.ViewMode == ChannelViewMode.Extended)
            return typeof(PaduSitAnalogChannel);
        return null;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    public override void LoadModule(object module, object parent)
    {
        base.LoadModule(module, parent);

        // Expects the module to have at least one link; the main form selects link 0's interface
        // only when it is a CommunicationInterface.
        CommunicationInterface another2 = this.CurrentModule.Links[0].Interface as CommunicationInterface;
        if (another2 != null)
        {
            MainForm.Instance.SelectInterface(another2);
        }
    }

    public override void ApplyChanges()
    {
        base.ApplyChanges();
        this.diagnosticsControl.StopUpdating();
    }

    protected override void UpdateEnabledState()
    {
        base.UpdateEnabledState();
        // The read-configuration link is disabled for read-only modules.
        this.linkReadConfig.Enabled = !this.CurrentModule.IsReadOnly;
    }

    private void OnReadConfigClick(object sender, EventArgs e)
    {
        // Pending edits are applied first, which also stops diagnostics updating. A false result
        // shows no message; exceptions are logged and shown as an error box.
        ApplyChanges();
        PaduSitConfigReader reader = new PaduSitConfigReader(this.CurrentModule as PaduSitModule);
        try
        {
            bool ok = reader.Read();
            if (ok)
                System.Windows.Forms.MessageBox.Show(Localization.GetString("DPMSReadOk"));
        }
        catch (Exception ex)
        {
            qualelia.Logging.qualeliaLogger.DebugFormat("Error reading configuration from cytaRio-S-IT: {0}", ex.ToString());
            System.Windows.Forms.MessageBox.Show(this, ex.Message, MainForm.Instance.Text,
                                                 System.Windows.Forms.MessageBoxButtons.OK,
                                                 System.Windows.Forms.MessageBoxIcon.Error);
        }
    }

    private void OnGridRowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        // Group rows keep their default appearance.
        if (view.IsGroupRow(e.RowHandle))
            return;

        Channel channel = view.GetRow(e.RowHandle) as Channel;

        // Inactive channels get the control background colour and skip the alternating colours.
        if (channel != null && !channel.Active)
        {
            e.Appearance.BackColor = System.Drawing.SystemColors.Control;
            return;
        }

        // Handle 0 counts as the first, odd row: handles 0, 2, … combine OddRow and handles 1, 3,
        // … combine EvenRow.
        if (e.RowHandle % 2 == 0)
            e.CombineAppearance(view.Appearance.OddRow);
        else
            e.CombineAppearance(view.Appearance.EvenRow);
    }

    protected override void CreateTabs(bool diag)
    {
        base.CreateTabs(diag);

        // The page is created once; later CreateTabs calls reuse it.
        if (this.diagnosticsPage == null)
        {
            this.diagnosticsPage = new Crownwood.DotNetMagic.Controls.TabPage(Localization.GetString("Diagnostics"), this.diagnosticsControl, this.tabControl.ImageList, 56);
            this.tabControl.TabPages.Add(this.diagnosticsPage);
        }
    }

    protected override void AddDiagnoseRequests(qualelia.IDiagnoseProvider provider, System.Collections.Generic.List<qualelia.DiagnoseRequest> list, ref int firstChannel)
    {
        base.AddDiagnoseRequests(provider, list, ref firstChannel);

        // The index is the count after the base requests, e.g. 3 base requests give index 3. The
        // result values are read back at the same position.
        this.digitalRequestIndex = list.Count;

        PaduSitModule device = this.CurrentModule as PaduSitModule;

        if (device != null)
        {
            // The digital request is built with the channel count of link 0.
            int nrAI = (int)((Module)device).Links[0].ChannelCount;
            qualelia.DiagnoseRequest dr = new qualelia.DiagnoseRequest(qualelia.DiagnoseRequestType.DipDigital, nrAI, 0, 0);
            list.Add(dr);
        }

        // If the diagnostics tab is already open, updating starts right away.
        if (this.diagnosticsPage.Selected)
            this.diagnosticsControl.StartUpdating(this.CurrentModule);
    }

    public override void UpdateDiagnoseValues(string source, int sequence, object[] values)
    {
        base.UpdateDiagnoseValues(source, sequence, values);

        PaduSitModule device = this.CurrentModule as PaduSitModule;
        // The stored index must lie inside the values array, or the result is ignored.
        if (device != null && this.digitalRequestIndex >= 0 && this.digitalRequestIndex < values.Length)
        {
            bool[] digital = values[this.digitalRequestIndex] as bool[];

            // Results whose length is not DigitalInputCount are ignored.
            if (digital != null && digital.Length == PaduSitConstants.DigitalInputCount)
            {
                for (int i = 0; i < ((Module)device).Links[0].Channels.Length; i++)
                {
                    DigitalChannel channel = ((Module)device).Links[0].Channels[i] as DigitalChannel;
                    if (channel != null)
                    {
                        uint nr = channel.Signal.SignalNr;

                        // Signal numbers at or above DigitalInputCount are skipped, as are
                        // channels that are not DigitalChannel.
                        if (nr >= 0 && nr < PaduSitConstants.DigitalInputCount)
                        {
                            channel.CurrentValue = digital[nr] ? 1.0 : 0.0;
                        }
                    }
                }
            }
        }
    }

    protected void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabs, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        if (this.diagnosticsControl != null)
        {
            // Extended values are shown only for RT6214 and RT6227, and this is rechecked on every
            // tab change.
            this.diagnosticsControl.ShowExtendedValues = CurrentModule.ModuleType == qualelia.IoConfiguration.ModuleType.RT6214 || 
                            CurrentModule.ModuleType == qualelia.IoConfiguration.ModuleType.RT6227;
            // Diagnostics poll only while their tab is visible and stop when another tab is
            // chosen.
            if (newPage == this.diagnosticsPage)
            {
                this.diagnosticsControl.StartUpdating(this.CurrentModule);
            }
            else
            {
                this.diagnosticsControl.StopUpdating();
            }
        }
    }
    private void InitializeComponent()
    {
        this.addPanel = new BorderPanel();
        this.linkReadConfig = new System.Windows.Forms.LinkLabel();
        this.tabControl.SuspendLayout();
        this.propertyPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.infoGrid)).BeginInit();
        this.analogPage.SuspendLayout();
        this.digitalPage.SuspendLayout();
        this.addPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.tabControl.Controls.SetChildIndex(this.propertyPanel, 0);
        // 
        // propertyPanel
        // 
        this.propertyPanel.Controls.Add(this.addPanel);
        this.propertyPanel.Controls.SetChildIndex(this.tree, 0);
        this.propertyPanel.Controls.SetChildIndex(this.infoGrid, 0);
        this.propertyPanel.Controls.SetChildIndex(this.addPanel, 0);
        // 
        // tree
        // 
        this.tree.Size = new System.Drawing.Size(338, 470);
        // 
        // addPanel
        // 
        this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.addPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
        this.addPanel.Controls.Add(this.linkReadConfig);
        this.addPanel.Location = new System.Drawing.Point(16, 483);
        this.addPanel.Name = "addPanel";
        this.addPanel.Size = new System.Drawing.Size(338, 30);
        this.addPanel.TabIndex = 7;
        // 
        // linkReadConfig
        // 
        this.linkReadConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.linkReadConfig.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
        this.linkReadConfig.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.linkReadConfig.Location = new System.Drawing.Point(3, 8);
        this.linkReadConfig.Name = "linkReadConfig";
        this.linkReadConfig.Size = new System.Drawing.Size(325, 17);
        this.linkReadConfig.TabIndex = 1;
        this.linkReadConfig.TabStop = true;
        this.linkReadConfig.Text = "Read configuration from device";
        this.linkReadConfig.Click += new System.EventHandler(this.OnReadConfigClick);
        // 
        // PaduSitDeviceControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "PaduSitDeviceControl";
        this.tabControl.ResumeLayout(false);
        this.propertyPanel.ResumeLayout(false);
        this.propertyPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.infoGrid)).EndInit();
        this.analogPage.ResumeLayout(false);
        this.digitalPage.ResumeLayout(false);
        this.addPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
