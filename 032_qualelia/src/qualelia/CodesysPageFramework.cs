// The readable Codesys module page (CodesysAnalyzerModuleControl, qualelia/Client/iomys.cs) and its request
// variant are written against a page framework the I/O manager holds under other names: the connection page
// (ConfigPage) is the module panel's connection page contract iomyu, a symbol of the selection window is the
// Codesys address book's variable, the signal direction the configuration's iocahb, the symbol cell editor's
global using DownloadFileProgressDialog = iomb;
// grid (IOPropertyGrid: m_grid its view, the page three parents above it) the page's signal grid z.
global using ConfigPage = iomyu;
global using CSymbol = CodesysSymbolVariable;
global using ioDirection = iocahb;
global using IOPropertyGrid = z;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The module page the readable Codesys pages derive from: the generic module page (iomjl) under the names they
/// give its parts, with their hooks: SetModuleConfig/GetModuleConfig (showing and leaving a module), ConnectionDialog
/// (placing the pages after the general, analog and digital ones), Update_Control_States_ReadOnly (the read-only
/// state), SetModuleSpecificDiagModule/diagCallback (the page's diagnose requests and their answers).
/// </summary>
public class IOManagerBaseUserControl : iomjl
{
    protected Crownwood.DotNetMagic.Controls.TabControl m_tabControl => this.iomcv;
    protected Crownwood.DotNetMagic.Controls.TabPage m_pagePG => this.iomcw;
    protected Crownwood.DotNetMagic.Controls.TabPage analogTab => this.iomdb;
    protected PropertyGrid m_propertyGrid => this.iomcx;
    protected PictureBox pictureBoxPG => this.iomcy;
    protected z gridAna => this.iomdd;
    protected z gridDig => this.iomde;
    protected iocalv m_analyserModule => this.iomcz;
    protected int m_idRequest => this.iomdh;

    /// <summary>
    /// A signal given a symbol in its grid's Symbol column (added from the selection window, picked with the cell
    /// editor or typed) reads it: it is named after it and active.
    /// </summary>
    public IOManagerBaseUserControl()
    {
        this.iomdd.iomh += this.OnSymbolChanged;
        this.iomde.iomh += this.OnSymbolChanged;
    }

    void OnSymbolChanged(object sender, iomcd e)
    {
        if (e.iomb != "Symbol" || e.ioma == null)
            return;
        e.ioma.Name = System.Convert.ToString(e.iomc);
        e.ioma.Active = e.ioma.Name.Length > 0;
    }

    public override void iomax(object selectedObject, object module)
    {
        this.SetModuleConfig(module ?? selectedObject, selectedObject);
    }

    /// <summary>Shows the module (tag: the object of its node).</summary>
    public virtual void SetModuleConfig(object moduleConfig, object tag)
    {
        base.iomax(tag, moduleConfig);
    }

    public override void iomay()
    {
        this.GetModuleConfig();
    }

    /// <summary>Leaves the module: the page's edits are in it.</summary>
    public virtual void GetModuleConfig()
    {
        base.iomay();
    }

    /// <summary>The signal grids show the columns of the module's signal class (e.g. the Symbol of symbol-addressed signals).</summary>
    protected override void iomag(bool flag = false)
    {
        if (this.iomcz != null)
        {
            this.iomdd.iomc(this.iomcz.iocj(iocahb.All, true).GetType().GetElementType());
            this.iomde.iomc(this.iomcz.iocl(iocahb.Digital, true).GetType().GetElementType());
        }
        base.iomag(flag);
        this.ConnectionDialog(flag);
    }

    /// <summary>Places the page's own pages after the general, analog and digital pages.</summary>
    protected virtual void ConnectionDialog(bool initiallyMoved)
    {
    }

    protected override void ionk()
    {
        base.ionk();
        this.Update_Control_States_ReadOnly();
    }

    /// <summary>The module's read-only state changed: the page's edit controls follow.</summary>
    protected virtual void Update_Control_States_ReadOnly()
    {
    }

    /// <summary>Shows the read-only state again (after another page was selected).</summary>
    protected void UpdateReadOnly()
    {
        this.ionk();
    }

    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        base.iomar(provider, requests, ref updateTime);
        this.SetModuleSpecificDiagModule(provider, requests, ref updateTime);
    }

    /// <summary>Adds the page's own diagnose requests.</summary>
    protected virtual void SetModuleSpecificDiagModule(IDiagnoseProvider module, List<DiagnoseRequest> requests, ref int idRequest)
    {
    }

    public override void iomac(string name, int id, object[] results)
    {
        base.iomac(name, id, results);
        this.diagCallback(name, id, results);
    }

    /// <summary>Answer to the page's diagnose requests (requestId: the id the provider gave them).</summary>
    public virtual void diagCallback(string taskName, int requestId, object[] rets)
    {
    }
}

/// <summary>The readable names of the connection page contract (iomyu) the Codesys pages call.</summary>
internal static class ConfigPageNames
{
    extension(iomyu page)
    {
        public Control m_configForm => page.iond;

        public void SetModuleConfig(iocalv module) => page.ioqx(module);

        public void UpdateConfig() => page.ioqy();

        public void SetReadOnly(bool readOnly) => page.ioqz(readOnly);

        public void FireOnDiagCommand(DiagCommandType type, IQualeliaCallback callback) => page.iora(type, callback);

        public void SerializeParameters(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index) => page.ioqv(provider, requests, ref index);

        public void DeserializeParameters(object[] results) => page.ioqw(results);
    }

    extension(CodesysSymbolVariable symbol)
    {
        /// <summary>The symbol goes into an analog signal (it is no bool).</summary>
        public bool m_analog => !symbol.IsDigital;
    }

    extension(qualelia.Client.IoManager.DataTypeMode)
    {
        /// <summary>The Codesys Symbol cell editor's mode for a grid without data types (the digital grid): its symbols.</summary>
        public static qualelia.Client.IoManager.DataTypeMode Integer => qualelia.Client.IoManager.DataTypeMode.Digital;
    }

    extension(iocalv module)
    {
        /// <summary>The module's digital signals of a direction (inactive ones when includeInactive).</summary>
        public iocbao[] ReconstructedDigitalSymbols(iocahb direction, bool includeInactive) => module.iocl(direction, includeInactive);

        /// <summary>The module's analog signals of a direction (inactive ones when includeInactive).</summary>
        public iocbap[] ReconstructedAnalogSymbols(iocahb direction, bool includeInactive) => module.iocj(direction, includeInactive);
    }

    extension(z grid)
    {
        /// <summary>The grid's view of the signals.</summary>
        public DevExpress.XtraGrid.Views.Grid.GridView General => grid.iomb;

        /// <summary>The grid's signals take data types (analog signals); binary signals are read as integers.</summary>
        public bool m_useDataTypes => grid.ioma.Analog;
    }
}

/// <summary>A diagnostics tab of a module page: the diagnose control (DiagPanel) showing the module's values.</summary>
internal class IOSimpleDiagnoseSymbols
{
    readonly qualelia.Driver.Controls.IDiagnoseControl control;

    protected IOSimpleDiagnoseSymbols(qualelia.Driver.Controls.IDiagnoseControl control)
    {
        this.control = control;
    }

    public Control DiagPanel => this.control.DiagnoseUI;

    public iocalv ModuleConfig
    {
        set { this.control.Module = value; }
    }

    public void FillParameters(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime) => this.control.AddRequests(provider, requests, ref updateTime);

    public void SetReturnValues(object[] results) => this.control.HandleReplies(results);
}

/// <summary>The Codesys diagnostics tab: the Codesys diagnose control of the page.</summary>
internal class CodesysDiagnoseSymbols : IOSimpleDiagnoseSymbols
{
    public CodesysDiagnoseSymbols(iomjl page) : base(new qualelia.Driver.Controls.CodesysDiagControl(page))
    {
    }
}

/// <summary>
/// The Codesys symbol selection window of the readable Codesys page: the Codesys symbol browser, whose picked
/// symbols go to the page (AddSymbolAnalog) and whose update command the page's connection runs.
/// </summary>
internal class SelectionWindow : CodesysSymbolBrowser
{
    sealed class Owner : IoConfigDialog
    {
        internal qualelia.Client.CodesysAnalyzerModuleControl page;

        public bool AddSymbol(CodesysSymbolVariable symbol) => this.page.AddSymbolAnalog(symbol);

        public void SendDiagCommand(DiagCommandType command, IQualeliaCallback callback) => this.page.FillParameters(command, callback);
    }

    public SelectionWindow(qualelia.Client.CodesysAnalyzerModuleControl page) : this(new Owner { page = page })
    {
    }

    SelectionWindow(Owner owner) : base(owner)
    {
    }

    public void FillData(CCodesysConfig config) => this.SetCodesysConfig(config);

    /// <summary>Adds symbols to the page (true) or picks one symbol name (false).</summary>
    public bool SetAnalog
    {
        get { return this.ActionMode; }
        set { this.ActionMode = value; }
    }

    public qualelia.Client.IoManager.DataTypeMode DataTypeMode
    {
        get { return this.DataTypeFilter; }
        set { this.DataTypeFilter = value; }
    }

    /// <summary>The symbol name shown (and picked).</summary>
    public string SetSignalName
    {
        get { return this.Symbol; }
        set { this.Symbol = value; }
    }

    public void CloseAndDispose()
    {
        this.Close();
        this.Dispose();
    }
}

namespace qualelia.Controls
{
    /// <summary>A white panel framed in BackColr1 (the link panel below a page's property grid).</summary>
    public class WhiteBackgroundPanel : Panel
    {
        public Color BackColr1 { get; set; } = SystemColors.ControlDark;

        public WhiteBackgroundPanel()
        {
            this.BackColor = Color.White;
            this.ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(this.BackColr1))
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }
    }
}

namespace qualelia.Client
{
    /// <summary>
    /// The I/O manager's window under the name the readable pages give it (apt: the open window): its server
    /// connection (m_Com), its cached pages (PluginDialogPages) and the forms it owns.
    /// </summary>
    internal class GlobalPurple
    {
        readonly iomjp window;

        GlobalPurple(iomjp window)
        {
            this.window = window;
        }

        public static GlobalPurple apt => iomjp.ape == null ? null : new GlobalPurple(iomjp.ape);

        public object m_Com => this.window.ioma;

        public Hashtable PluginDialogPages => ((iomie)this.window).iomt;

        public void AddOwnedForm(Form form) => this.window.AddOwnedForm(form);

        public void RemoveOwnedForm(Form form) => this.window.RemoveOwnedForm(form);

        public void Activate() => this.window.Activate();
    }

    /// <summary>
    /// Keeps the client's copy of a driver's address books (m_pluginPath, the local address folder) in step with
    /// the server's: UpdateClientData reads them (ReadAdresses) when asked to.
    /// </summary>
    internal abstract class PluginHandlerBase
    {
        protected static PluginHandlerBase m_pluginHandler;
        protected string m_pluginPath;

        protected string m_localAddressFolder => this.m_pluginPath;

        /// <summary>Reads the address books from the server; the base has none to read.</summary>
        protected virtual void ReadAdresses()
        {
        }

        /// <summary>Reads the address books when onOk (the page's first showing); true when the local copies changed.</summary>
        public virtual bool UpdateClientData(bool onOk)
        {
            if (!onOk)
                return false;
            string before = this.LocalState();
            this.ReadAdresses();
            return this.LocalState() != before;
        }

        /// <summary>The local address books: their names, times and sizes.</summary>
        string LocalState()
        {
            if (!Directory.Exists(this.m_localAddressFolder))
                return "";
            System.Text.StringBuilder state = new System.Text.StringBuilder();
            foreach (string file in Directory.GetFiles(this.m_localAddressFolder, "*.adr"))
                state.Append(file).Append('|').Append(File.GetLastWriteTimeUtc(file).Ticks).Append('|').Append(new FileInfo(file).Length).Append(';');
            return state.ToString();
        }

        /// <summary>Removes the local copies of the address books.</summary>
        protected void DeleteLocalAddressFolder()
        {
            if (!Directory.Exists(this.m_localAddressFolder))
                return;
            foreach (string file in Directory.GetFiles(this.m_localAddressFolder, "*.adr"))
                File.Delete(file);
        }
    }
}
