/*
 * Shows diagnostic views of one module's link interface in a tabbed control and keeps them fed
 * with data from a diagnose provider. The code chooses which requests to register by the selected
 * tab, and the results are routed back the same way. Results for any request set but the latest
 * registered one are dropped. A two-byte read at offset 578 gives an interface type byte, and each
 * change of that byte rebuilds the layout: either an info tab plus a hex tab, or separate link,
 * process and hex tabs with one of three link-info controls. The hex viewer reads and writes
 * module memory directly as the user scrolls or edits.
 */
using qualelia;

using cytaRio.Shared.Gui.Controls;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class iomja : UserControl, iomih, iomid
{
    #region Private members

    protected TabControl amt;

    protected TabPage amu;

    protected TabPage iomc;

    protected HexViewer iomd;

    private Panel linkInfoPanel;

    private Panel procInfoPanel;

    private GroupBox procInfoGroupBox;

    private TabPage linkInfoTab;

    private Panel tabLinkInfoPanel;

    private TabPage procInfoTab;

    private Panel tabProcInfoPanel;

    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private Container components;

    /// <summary>
    /// Module item being shown; its ioca is used as the memory id in every read, write and request.
    /// </summary>
    protected iocxh iomm;

    /// <summary>
    /// Address range handed to the hex viewer: 0x140000 for large memory, 0x10000 otherwise.
    /// </summary>
    protected int iomn;

    /// <summary>
    /// Id returned by the last SetRequests call; iomac ignores results carrying any other id, and
    /// -1 means no set is current.
    /// </summary>
    protected int iomo;

    protected byte[] iomp;

    /// <summary>
    /// Request set registered last; the hex refresh path reuses iomq[0] when the hex tab is
    /// selected.
    /// </summary>
    protected DiagnoseRequest[] iomq;

    /// <summary>
    /// True only while InitializeComponent runs, so the SelectionChanged handler ioma ignores the
    /// tab changes the designer code makes.
    /// </summary>
    protected bool iomr;

    /// <summary>
    /// Position of the interface type read within the current request set, or -1 when the set has
    /// none (process tab, hex tab).
    /// </summary>
    private int typeRequestIndex = -1;

    /// <summary>
    /// Type byte last applied to the layout. It starts at 0, so a first async reading of 0 counts
    /// as unchanged.
    /// </summary>
    private byte lastInterfaceType;

    /// <summary>
    /// Link-info control currently in use: one of iomv, iomw or iomx, cached so that switching back
    /// reuses them.
    /// </summary>
    protected iomiz iomu;

    protected iomjb iomv;

    protected iomjc iomw;

    protected iomiw iomx;

    protected qualelia.Plugins.Fob.FobProcControl iomy;

    #endregion

    #region Construction and destruction

    public iomja(bool largeMemory)
    {
        iomo = -1;
        iomp = new byte[65536];
        iomq = new DiagnoseRequest[4];
        typeRequestIndex = -1;

        iomr = true;
        InitializeComponent();
        iomr = false;
        iomn = largeMemory ? 0x140000 : 0x10000;

        iomd = new HexViewer();
        // Keeps the viewer 20 pixels shorter than the hex tab so it fits when the tab is smaller
        // than the viewer's default height.
        iomd.Height = Math.Min(iomd.Height, iomc.Height - 20);
        iomd.Location = new Point(95, 10);
        iomd.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom);
        iomd.SetData(iomp);
        iomd.ViewChanged += OnHexViewRefresh;
        iomd.WriteData += WriteHexBytes;
        iomc.Controls.Add(iomd);

        iomv = new iomjb();
        iomv.Dock = DockStyle.Fill;
        linkInfoPanel.Controls.Add(iomv);
        // Starts with the standard layout's link control, matching the info tab that holds
        // linkInfoPanel.
        iomu = iomv;

        iomy = new qualelia.Plugins.Fob.FobProcControl();
        iomy.Dock = DockStyle.Fill;
        procInfoPanel.Controls.Add(iomy);

        TabControlStyle.Style(amt);
        amt.SelectedIndex = 0;

        amt.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
        amu.ImageIndex = 57;
        iomc.ImageIndex = 56;
        linkInfoTab.ImageIndex = 67;
        procInfoTab.ImageIndex = 57;
        amt.PageGotFocus += new EventHandler(OnPageGotFocus);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }

            // At most one cached link control sits in a panel at a time, so the detached ones are
            // not reached by the container's own disposal. Each is passed to iomjp.iomi and then
            // cleared.
            iomjp.iomi(iomv, true);
            iomv = null;
            iomjp.iomi(iomw, true);
            iomw = null;
            iomjp.iomi(iomx, true);
            iomx = null;
        }

        base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(iomja));
        amt = new TabControl();
        amu = new TabPage();
        procInfoGroupBox = new GroupBox();
        procInfoPanel = new Panel();
        linkInfoPanel = new Panel();
        iomc = new TabPage();
        linkInfoTab = new TabPage();
        tabLinkInfoPanel = new Panel();
        procInfoTab = new TabPage();
        tabProcInfoPanel = new Panel();
        amt.SuspendLayout();
        amu.SuspendLayout();
        procInfoGroupBox.SuspendLayout();
        linkInfoTab.SuspendLayout();
        procInfoTab.SuspendLayout();
        SuspendLayout();
        amt.Appearance = VisualAppearance.MultiDocument;
        resources.ApplyResources(amt, "tabControl1");
        amt.MediaPlayerDockSides = false;
        amt.Name = "tabControl1";
        amt.OfficeDockSides = false;
        amt.SelectedIndex = 2;
        amt.ShowArrows = false;
        amt.ShowClose = false;
        amt.ShowDropSelect = false;
        amt.Style = VisualStyle.Plain;
        amt.TabPages.AddRange(new TabPage[4] { amu, iomc, linkInfoTab, procInfoTab });
        amt.TextInactiveColor = SystemColors.ControlText;
        amt.TextTips = true;
        amt.SelectionChanged += ioma;
        amu.Controls.Add(procInfoGroupBox);
        amu.Controls.Add(linkInfoPanel);
        amu.InactiveBackColor = Color.Empty;
        amu.InactiveTextBackColor = Color.Empty;
        amu.InactiveTextColor = Color.Empty;
        resources.ApplyResources(amu, "tabInfo");
        amu.Name = "tabInfo";
        amu.SelectBackColor = Color.Empty;
        amu.Selected = false;
        amu.SelectTextBackColor = Color.Empty;
        amu.SelectTextColor = Color.Empty;
        resources.ApplyResources(procInfoGroupBox, "groupBox1");
        procInfoGroupBox.Controls.Add(procInfoPanel);
        procInfoGroupBox.Name = "groupBox1";
        procInfoGroupBox.TabStop = false;
        resources.ApplyResources(procInfoPanel, "pnlProcInfo");
        procInfoPanel.Name = "pnlProcInfo";
        resources.ApplyResources(linkInfoPanel, "pnlLinkInfo");
        linkInfoPanel.Name = "pnlLinkInfo";
        iomc.InactiveBackColor = Color.Empty;
        iomc.InactiveTextBackColor = Color.Empty;
        iomc.InactiveTextColor = Color.Empty;
        resources.ApplyResources(iomc, "tabHex");
        iomc.Name = "tabHex";
        iomc.SelectBackColor = Color.Empty;
        iomc.Selected = false;
        iomc.SelectTextBackColor = Color.Empty;
        iomc.SelectTextColor = Color.Empty;
        linkInfoTab.Controls.Add(tabLinkInfoPanel);
        linkInfoTab.InactiveBackColor = Color.Empty;
        linkInfoTab.InactiveTextBackColor = Color.Empty;
        linkInfoTab.InactiveTextColor = Color.Empty;
        resources.ApplyResources(linkInfoTab, "tabLinkInfo");
        linkInfoTab.Name = "tabLinkInfo";
        linkInfoTab.SelectBackColor = Color.Empty;
        linkInfoTab.SelectTextBackColor = Color.Empty;
        linkInfoTab.SelectTextColor = Color.Empty;
        resources.ApplyResources(tabLinkInfoPanel, "pnlTabLinkInfo");
        tabLinkInfoPanel.Name = "pnlTabLinkInfo";
        procInfoTab.Controls.Add(tabProcInfoPanel);
        procInfoTab.InactiveBackColor = Color.Empty;
        procInfoTab.InactiveTextBackColor = Color.Empty;
        procInfoTab.InactiveTextColor = Color.Empty;
        resources.ApplyResources(procInfoTab, "tabProcInfo");
        procInfoTab.Name = "tabProcInfo";
        procInfoTab.SelectBackColor = Color.Empty;
        procInfoTab.Selected = false;
        procInfoTab.SelectTextBackColor = Color.Empty;
        procInfoTab.SelectTextColor = Color.Empty;
        resources.ApplyResources(tabProcInfoPanel, "pnlTabProcInfo");
        tabProcInfoPanel.Name = "pnlTabProcInfo";
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(amt);
        Name = "FobFInterfaceLinkControl";
        amt.ResumeLayout(false);
        amu.ResumeLayout(false);
        procInfoGroupBox.ResumeLayout(false);
        linkInfoTab.ResumeLayout(false);
        procInfoTab.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion Component Designer generated code

    #region Virtual functions

    /// <summary>
    /// Binds the process control to the module, loads the visible hex range, then builds and
    /// registers the request set for the selected tab. Any exception is swallowed.
    /// </summary>
    public virtual void ionl(IDiagnoseProvider provider)
    {
        try
        {
            iomy.SetModuleItem(iomm, provider);
            int id = iomm.ioca;
            iomp = provider.ReadMemory(id, iomd.FirstVisibleAddress, iomd.VisibleByteCount);
            if (iomp != null)
            {
                // The third argument gives the viewer the full address range from iomn, not just
                // the bytes that were read.
                iomd.SetData(iomp, iomd.FirstVisibleAddress, iomn);
            }
            else
            {
                iomd.SetData(iomp);
            }
            iomq = ioov(provider);
            iomo = provider.SetRequests(iomq, 250);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the request set for the selected tab. The info tab combines process requests, link
    /// requests and the type read. The link tab uses link requests and the type read. The process
    /// tab uses only process requests. The hex tab uses one ReadBytes request covering the visible
    /// bytes. An unknown tab gives an empty array, never null.
    /// </summary>
    protected virtual DiagnoseRequest[] ioov(IDiagnoseProvider provider)
    {
        DiagnoseRequest[] requests = null;
        // Reset first so a set without the type read leaves no stale index for ioma(object[]).
        typeRequestIndex = -1;
        TabPage selectedTab = amt.SelectedTab;
        if (selectedTab == amu)
        {
            ArrayList list = new ArrayList();
            iomy.UpdateInfo(list);
            iomu.iooq(iomm, list);
            ioma(list);
            requests = (DiagnoseRequest[])list.ToArray(typeof(DiagnoseRequest));
        }
        else if (selectedTab == linkInfoTab)
        {
            ArrayList list = new ArrayList();
            iomu.iooq(iomm, list);
            ioma(list);
            requests = (DiagnoseRequest[])list.ToArray(typeof(DiagnoseRequest));
        }
        else if (selectedTab == procInfoTab)
        {
            ArrayList list = new ArrayList();
            iomy.UpdateInfo(list);
            requests = (DiagnoseRequest[])list.ToArray(typeof(DiagnoseRequest));
        }
        else if (selectedTab == iomc)
        {
            requests = new DiagnoseRequest[1];
            requests[0] = new DiagnoseRequest();
            requests[0].RequestType = DiagnoseRequestType.ReadBytes;
            requests[0].Id = iomm.ioca;
            requests[0].Offset = iomd.FirstVisibleAddress;
            requests[0].Size = iomd.VisibleByteCount;
        }

        if (requests == null)
        {
            requests = new DiagnoseRequest[0];
        }

        return requests;
    }

    /// <summary>
    /// Routes results to the controls of the selected tab, in the same order ioov added their
    /// requests. Results from an older request id are discarded.
    /// </summary>
    public virtual void iomac(string source, int requestId, object[] results)
    {
        if (requestId != iomo)
        {
            return;
        }

        TabPage selectedTab = amt.SelectedTab;
        if (selectedTab == amu)
        {
            iomy.OnHandleInfo(results);
            iomu.ioor(results);
            ioma(results);
            return;
        }

        if (selectedTab == linkInfoTab)
        {
            iomu.ioor(results);
            ioma(results);
            return;
        }

        if (selectedTab == procInfoTab)
        {
            iomy.OnHandleInfo(results);
            return;
        }

        if (selectedTab == iomc)
        {
            // The hex set has exactly one request, so its bytes are results[0]. The update is
            // skipped when the page is hidden.
            if (results[0] is byte[] bytes && iomc.Visible)
            {
                iomd.UpdateData(bytes, 0, bytes.Length, 0);
            }
        }
    }

    #endregion

    #region Protected functions

    /// <summary>
    /// Runs on every tab selection change. It also runs directly from ioma(object[]) with the same
    /// page as old and new, which passes the null check and forces the requests to be rebuilt and
    /// registered again.
    /// </summary>
    protected void ioma(TabControl tabControl, TabPage oldPage, TabPage newPage)
    {
        if (iomr)
        {
            return;
        }

        // Any page other than the hex tab triggers iomd.iomac(), including a re-selection of the
        // same page.
        if (newPage != iomc && iomd != null)
        {
            iomd.iomac();
        }

        if (oldPage == null || newPage == null)
        {
            return;
        }

        iomjp manager = iomjp.ape;
        if (manager == null)
        {
            return;
        }

        if (iomm == null)
        {
            return;
        }

        IDiagnoseProvider provider = manager.iomhb(false);
        if (provider != null)
        {
            try
            {
                iomq = ioov(provider);
                iomo = provider.SetRequests(iomq, 250);
            }
            catch (Exception) { }
        }
    }

    #endregion

    #region Public functions

    public virtual void iomay()
    {
    }

    /// <summary>
    /// Switches to a new module item. The type is read synchronously through iomb, so the layout
    /// matches before any request results arrive.
    /// </summary>
    public virtual void iomax(object item, object context)
    {
        iomm = item as iocxh;
        iomjp.ape.iomhd(item as iocxh);
        iomb();
    }

    #endregion

    private void OnPageGotFocus(object sender, EventArgs e)
    {
        if (iomc.Selected && iomd != null)
        {
            iomd.Focus();
        }
    }

    /// <summary>
    /// On a hex view change with the hex tab selected, iomo is set to -1 before the requests are
    /// cleared, so iomac drops any result still in flight. The visible range is then read directly
    /// and the request offset and size are moved to it. Note that this provider comes from
    /// manager.ioma.CreateDiagnoseProvider(), not from iomhb.
    /// </summary>
    private void OnHexViewRefresh(object sender, EventArgs e)
    {
        iomjp manager = iomjp.ape;
        if (manager == null)
        {
            return;
        }

        IDiagnoseProvider provider = manager.ioma.CreateDiagnoseProvider();
        if (provider != null && iomm != null)
        {
            if (amt.SelectedTab == iomc && iomq != null && iomq[0] != null)
            {
                iomo = -1;
                provider.ClearRequests();
                iomp = provider.ReadMemory(iomq[0].Id, iomd.FirstVisibleAddress, iomd.VisibleByteCount);
                if (iomp != null)
                {
                    iomd.ReplaceData(iomp, 0, iomp.Length, 0, iomd.FirstVisibleAddress);
                }

                iomq[0].Offset = iomd.FirstVisibleAddress;
                iomq[0].Size = iomd.VisibleByteCount;
                iomo = provider.SetRequests(iomq, 250);
            }
            else
            {
                iomp = provider.ReadMemory(iomm.ioca, iomd.FirstVisibleAddress, iomd.VisibleByteCount);
                if (iomp != null)
                {
                    iomd.ReplaceData(iomp, 0, iomp.Length, 0, iomd.FirstVisibleAddress);
                }
            }
        }
    }

    /// <summary>
    /// Writes the bytes edited in the viewer to the module at the given offset. Empty or null data
    /// is skipped.
    /// </summary>
    private void WriteHexBytes(int offset, byte[] data)
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider != null && data != null && data.Length != 0)
        {
            int id = iomm.ioca;
            provider.WriteMemory(id, offset, data);
        }
    }

    /// <summary>
    /// Appends the two-byte type read at offset 578 and records its index. For example, with three
    /// link requests and two process requests already in the list, Count becomes 6 and
    /// typeRequestIndex becomes 5.
    /// </summary>
    protected void ioma(ArrayList requests)
    {
        DiagnoseRequest request = new DiagnoseRequest();
        request.Id = iomm.ioca;
        request.RequestType = DiagnoseRequestType.ReadBytes;
        request.Offset = 578;
        request.Size = 2;
        requests.Add(request);
        typeRequestIndex = requests.Count - 1;
    }

    /// <summary>
    /// Picks the type byte out of async results. The bounds checks cover sets built without the
    /// type read and short result arrays.
    /// </summary>
    protected void ioma(object[] results)
    {
        if (typeRequestIndex < 0 || results == null || typeRequestIndex >= results.Length)
        {
            return;
        }

        byte[] bytes = results[typeRequestIndex] as byte[];
        if (bytes == null || bytes.Length < 1)
        {
            return;
        }

        // An unchanged byte returns here, so the layout and request set are not rebuilt on every
        // poll.
        if (bytes[0] == lastInterfaceType)
        {
            return;
        }

        iocxf type = iocxf.effy_std_di32do32;
        // 36, 64 and 96 select the three special types. Every other value, including 0, falls back
        // to effy_std_di32do32.
        switch (bytes[0])
        {
            case 36:
                type = iocxf.effy_mix_32di10do8_12di10do8;
                break;
            case 64:
                type = iocxf.IDR__32_bits;
                break;
            case 96:
                type = iocxf.IDR__32_bits_with_user_shadow_registers;
                break;
        }

        lastInterfaceType = bytes[0];
        ioow(type);
        // The new layout may change which requests the tabs need, so the set is rebuilt and
        // registered again with the current page as both old and new.
        ioma(amt, amt.SelectedTab, amt.SelectedTab);
    }

    /// <summary>
    /// Synchronous counterpart of ioma(object[]). It uses the same read and mapping but applies the
    /// type even when the byte has not changed.
    /// </summary>
    protected void iomb()
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider == null || iomm == null)
        {
            return;
        }

        byte[] bytes = provider.ReadMemory(iomm.ioca, 578, 2);
        if (bytes == null)
        {
            return;
        }

        iocxf type = iocxf.effy_std_di32do32;
        switch (bytes[0])
        {
            case 36:
                type = iocxf.effy_mix_32di10do8_12di10do8;
                break;
            case 64:
                type = iocxf.IDR__32_bits;
                break;
            case 96:
                type = iocxf.IDR__32_bits_with_user_shadow_registers;
                break;
        }

        lastInterfaceType = bytes[0];
        ioow(type);
    }

    /// <summary>
    /// Switches layouts, using the presence of linkInfoTab or amu to tell which layout is showing.
    /// The std and mix types use two tabs, with the process control back inside procInfoGroupBox.
    /// Other types use three tabs with the process control on its own tab. The check for an
    /// already-active link control comes after the tab change, so the tabs are corrected even when
    /// that control stays.
    /// </summary>
    protected virtual void ioow(iocxf type)
    {
        if (type == iocxf.effy_std_di32do32 || type == iocxf.effy_mix_32di10do8_12di10do8)
        {
            // The constructor leaves all four tabs present, so the first std or mix type always
            // passes this check and trims to two tabs.
            if (amt.TabPages.Contains(linkInfoTab))
            {
                amt.SuspendLayout();
                amt.TabPages.Clear();
                amt.TabPages.AddRange(new TabPage[2] { amu, iomc });
                amt.ResumeLayout();
                tabProcInfoPanel.Controls.Clear();
                procInfoPanel.Controls.Add(iomy);
            }

            if (iomu is iomjb)
            {
                return;
            }

            if (iomv == null)
            {
                iomv = new iomjb();
                iomv.Dock = DockStyle.Fill;
            }

            linkInfoPanel.Controls.Clear();
            linkInfoPanel.Controls.Add(iomv);
            iomu = iomv;
        }
        else
        {
            if (amt.TabPages.Contains(amu))
            {
                amt.SuspendLayout();
                amt.TabPages.Clear();
                amt.TabPages.AddRange(new TabPage[3] { linkInfoTab, procInfoTab, iomc });
                amt.ResumeLayout();
                // The link tab icon comes from the module item's iocv rather than a fixed index.
                linkInfoTab.ImageIndex = iomm.iocv;
                procInfoPanel.Controls.Clear();
                tabProcInfoPanel.Controls.Add(iomy);
            }

            if (type == iocxf.IDR__32_bits)
            {
                if (iomu is iomjc)
                {
                    return;
                }

                if (iomw == null)
                {
                    iomw = new iomjc();
                    iomw.Dock = DockStyle.Fill;
                }

                tabLinkInfoPanel.Controls.Clear();
                tabLinkInfoPanel.Controls.Add(iomw);
                iomu = iomw;
                return;
            }

            if (type == iocxf.IDR__32_bits_with_user_shadow_registers)
            {
                if (iomu is iomiw)
                {
                    return;
                }

                if (iomx == null)
                {
                    iomx = new iomiw();
                    iomx.Dock = DockStyle.Fill;
                }

                tabLinkInfoPanel.Controls.Clear();
                tabLinkInfoPanel.Controls.Add(iomx);
                iomu = iomx;
                IDiagnoseProvider provider = iomjp.ape.iomhb(false);
                if (provider != null)
                {
                    // The shadow-register control also gets a 16-bit value read from offset 6280,
                    // converted by BitConverter in the machine's byte order. The value is left
                    // unchanged if the read fails or returns fewer than 2 bytes.
                    byte[] bytes = provider.ReadMemory(iomm.ioca, 6280, 2);
                    if (bytes != null && bytes.Length >= 2)
                    {
                        iomx.ioma = BitConverter.ToUInt16(bytes, 0);
                    }
                }
            }
        }
    }
}
