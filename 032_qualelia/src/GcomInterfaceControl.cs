/*
 * Hosts four link-configuration tabs, each holding a GcomLinkControl that is given its zero-based
 * link index. LoadData stores the diagnostic provider, fetches the NDIS adapter list from the
 * server on first use, and hands both to every link control. RefreshData passes the same stored
 * values again, so it relies on LoadData having run first.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

public partial class GcomInterfaceControl : UserControl, IGlobalSettingsControl {
    private TabControl tabControl;

    private Container components = null;
    GcomLinkControl[] linkControls;
    IoDiagnosticProvider diagnosticProvider;
    NdisAdaptersList ndisAdapters;

    public GcomInterfaceControl() {
        this.InitializeComponent();

        // AddStrip cuts the bitmap into 17-pixel-wide images, so ImageIndex 1 below selects the
        // second slice.
        Image bitmap = ResourceHelper.GetImage("oknok.bmp");
        ImageList imageList = new ImageList();
        imageList.ColorDepth = ColorDepth.Depth8Bit;
        imageList.TransparentColor = Color.Magenta;
        imageList.ImageSize = new Size(17, 17);
        imageList.Images.AddStrip(bitmap);

        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl);
        tabControl.ImageList = imageList;

        tabControl.SuspendLayout();
        linkControls = new GcomLinkControl[4];
        // Tab captions number the links from 1, while the index later handed to each control
        // starts at 0.
        for (int i = 0; i < 4; i++) {
            Crownwood.DotNetMagic.Controls.TabPage tabPage = new Crownwood.DotNetMagic.Controls.TabPage(ResourceHelper.GetString("Link") + " " + (i + 1));
            linkControls[i] = new GcomLinkControl(tabPage);
            tabPage.Control = linkControls[i];
            tabPage.ImageIndex = 1;
            tabControl.TabPages.Add(tabPage);
        }
        tabControl.ResumeLayout();
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.Location = new System.Drawing.Point(0, 0);
        this.tabControl.MediaPlayerDockSides = false;
        this.tabControl.Name = "tc";
        this.tabControl.OfficeDockSides = false;
        this.tabControl.ShowArrows = false;
        this.tabControl.ShowClose = false;
        this.tabControl.ShowDropSelect = false;
        this.tabControl.Size = new System.Drawing.Size(706, 540);
        this.tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
        this.tabControl.TabIndex = 0;
        this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl.TextTips = true;
        // 
        // GcomInterfaceControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl);
        this.Name = "GcomInterfaceControl";
        this.Size = new System.Drawing.Size(706, 540);
        this.ResumeLayout(false);
    }

    public void RefreshData() {
        for (int i = 0; i < linkControls.Length; i++) {
            linkControls[i].RefreshData(i, diagnosticProvider, ndisAdapters);
        }
    }

    public void LoadData(object diagProvider, object motorConfig) {
        diagnosticProvider = diagProvider as IoDiagnosticProvider;
        // The adapter list is queried once and kept for later LoadData calls.
        if (ndisAdapters == null)
            LoadNdisAdapters();
        for (int i = 0; i < linkControls.Length; i++) {
            linkControls[i].LoadData(i, diagnosticProvider, ndisAdapters);
        }
    }

    void LoadNdisAdapters() {
        // A missing provider or an unexpected reply leaves an empty list, so link controls never
        // receive null after loading.
        var diagProvider = ServerAccess.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
        if (diagProvider == null) {
            ndisAdapters = new NdisAdaptersList();
            return;
        }
        ndisAdapters = diagProvider.DoCommandEx(DiagCommandType.Ndis, null) as NdisAdaptersList;
        if (ndisAdapters == null) {
            ndisAdapters = new NdisAdaptersList();
        }
    }
}
