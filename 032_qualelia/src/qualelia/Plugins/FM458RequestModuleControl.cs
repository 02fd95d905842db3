/*
 * Provides the editing panel for an FM458 request or reply module. It adds a Connection tab and
 * keeps a symbol-edit link enabled and captioned according to the module's CPU and type. It fills
 * the analog and digital output signal grids with symbol names, either by drag and drop or through
 * one shared symbol editor window. FM458RequestModuleControl owns at most one editor form at a
 * time: GetSymbolEditor creates it on first use, and closing or disposing it clears the reference.
 * FM458SymbolGridEditor is a grid-cell ellipsis button that finds this control three parents above
 * its grid and opens the same editor as a modal dialog. Most handlers read the bound module
 * configuration m_m, so they only work after DoDataBind has run.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.Utils;
using DevExpress.Data.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

using Crownwood.DotNetMagic.Controls;

using qualeliaIoConfig;
using qualelia.Data;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.Controls;
using qualelia.Controls.Designer;
using qualelia.Controls.Designer.Controllers;
using qualelia.Processing;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

namespace qualelia.Plugins
{
  internal class FM458RequestModuleControl : ModuleControl, ISymbolEditorOwner
  {
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Content of the Connection tab. It is created in the constructor after InitializeComponent
    /// and given this control as owner, and it receives the new value whenever CPUName, SlaveNr or
    /// SlaveFormat is edited.
    /// </summary>
    private FM458streamTab m_conn_stream;

		private GradientPanel AddPanel1;
		private System.Windows.Forms.LinkLabel m_symbolEditLink;
    private Crownwood.DotNetMagic.Controls.TabPage tbConn;

    /// <summary>
    /// Starts true and is passed to NeedsEditorReset on the first DoDataBind, then set to false, so
    /// the first binding is reported differently from later rebindings.
    /// </summary>
    private bool m_ignoreCloseEditorEvent = true;
    /// <summary>
    /// The single symbol editor for this control, or null when none exists; GetSymbolEditor creates
    /// it, and both CloseSymbolEditor and the Disposed handler reset it to null.
    /// </summary>
    private FM458EditorForm m_symEditor = null;


    public FM458RequestModuleControl()
		{
      InitializeComponent();
      m_conn_stream = new FM458streamTab();
      m_conn_stream.Owner = this;

      // The grids handle both DragOver and DragDrop, while the tab strip only handles DragOver, so
      // hovering over a tab can switch to the tab that matches the dragged symbol's kind.
      m_analogData.AllowDrop = true;
      m_analogData.DragOver  += new DragEventHandler(DoTabDragOver);
      m_analogData.DragDrop  += new DragEventHandler(DoTabDragDrop);

      m_digitalData.AllowDrop = true;
      m_digitalData.DragOver += new DragEventHandler(DoTabDragOver);
      m_digitalData.DragDrop += new DragEventHandler(DoTabDragDrop);


      tabControl1.SelectedIndex = 0;
      tabControl1.SelectionChanged += new SelectTabHandler(OnSelectionChanged);
      tabControl1.AllowDrop = true;
      tabControl1.DragOver += new DragEventHandler(DoTabDragOver);

      // Makes the whole link text clickable; DoTabChange rebuilds this area each time it rewrites
      // the text, because a stale area would no longer match the text length.
      m_symbolEditLink.LinkArea = new LinkArea(0, m_symbolEditLink.Text.Length);

      AutoScaleMode = AutoScaleMode.None;
    }

		protected override void Dispose( bool disposing )
		{
 			if( disposing && components != null)
 			{
 				components.Dispose();
 			}

 			base.Dispose( disposing );
    }

    void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FM458RequestModuleControl));
      this.AddPanel1 = new GradientPanel();
      this.m_symbolEditLink = new System.Windows.Forms.LinkLabel();
      this.tabControl1.SuspendLayout();
      this.modTab.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.m_analogTab.SuspendLayout();
      this.m_digitalTab.SuspendLayout();
      this.AddPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Controls.SetChildIndex(this.modTab, 0);
      // 
      // modTab
      // 
      this.modTab.Controls.Add(this.AddPanel1);
      resources.ApplyResources(this.modTab, "modTab");
      this.modTab.Controls.SetChildIndex(this.AddPanel1, 0);
      this.modTab.Controls.SetChildIndex(this.pictureBox1, 0);
      this.modTab.Controls.SetChildIndex(this.m_pgModule, 0);
      // 
      // m_pgModule
      // 
      resources.ApplyResources(this.m_pgModule, "propGrid");
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      // 
      // m_analogTab
      // 
      resources.ApplyResources(this.m_analogTab, "analogTab");
      // 
      // m_digitalTab
      // 
      resources.ApplyResources(this.m_digitalTab, "digitalTab");
      // 
      // AddPanel1
      // 
      resources.ApplyResources(this.AddPanel1, "addPanel");
      this.AddPanel1.BackColorTop = System.Drawing.SystemColors.ControlDark;
      this.AddPanel1.Controls.Add(this.m_symbolEditLink);
      this.AddPanel1.Name = "addPanel";
      // 
      // m_symbolEditLink
      // 
      resources.ApplyResources(this.m_symbolEditLink, "linkEditSymbols");
      this.m_symbolEditLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.m_symbolEditLink.Name = "linkEditSymbols";
      this.m_symbolEditLink.TabStop = true;
      this.m_symbolEditLink.UseCompatibleTextRendering = true;
      this.m_symbolEditLink.Click += new System.EventHandler(this.OnClickEditSymbols);
      // 
      // FM458RequestModuleControl
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "FM458RequestModuleControl";
      this.tabControl1.ResumeLayout(false);
      this.modTab.ResumeLayout(false);
      this.modTab.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.m_analogTab.ResumeLayout(false);
      this.m_digitalTab.ResumeLayout(false);
      this.AddPanel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Keeps the Connection tab at index 1, creating it on the first call and moving it back to 1
    /// if the base call left it elsewhere.
    /// </summary>
    protected override void InitializeTabpages(bool add)
    {
      base.InitializeTabpages(add);
      if (tbConn == null)
      {
        tbConn = new Crownwood.DotNetMagic.Controls.TabPage(StringTable.GetString("Connection"), m_conn_stream, tabControl1.ImageList, 89);
        tabControl1.TabPages.Insert(1, tbConn);
      }
      else
      {
        if (tabControl1.TabPages.IndexOf(tbConn) != 1)
        {
          if (tabControl1.TabPages.Contains(tbConn))
            tabControl1.TabPages.Remove(tbConn);
          tabControl1.TabPages.Insert(1, tbConn);
        }
      }

      int analogIndex = tabControl1.TabPages.IndexOf(m_analogTab);
      int digitalIndex = tabControl1.TabPages.IndexOf(m_digitalTab);
      // If the analog tab comes after the digital tab, the digital tab is reinserted at the analog
      // tab's old index. For example, with analog at 4 and digital at 2, removing digital shifts
      // analog to 3, and inserting at 4 places digital right after it.
      if (analogIndex > 0 && digitalIndex > 0 && analogIndex > digitalIndex)
      {
        if (tabControl1.TabPages.Contains(m_digitalTab))
          tabControl1.TabPages.Remove(m_digitalTab);
        tabControl1.TabPages.Insert(analogIndex, m_digitalTab);
      }
    }

    /// <summary>
    /// Connection-related properties are handled here and return early, so the base handler only
    /// sees other properties.
    /// </summary>
    protected override void OnPropertyGridChanged(object s, PropertyValueChangedEventArgs e)
    {
      FM458RequestModuleConfigData module = m_pgModule.SelectedObject as FM458RequestModuleConfigData;
      if (e.ChangedItem.PropertyDescriptor.Name == "CPUName")
      {
        m_conn_stream.SetUDPBlockingValue(module.CPUName);
        // A CPU change also reruns DoTabChange, because the symbol link is only enabled when the
        // new CPU name resolves to a known CPU.
        DoTabChange();
        return;  
      }
      if (e.ChangedItem.PropertyDescriptor.Name == "SlaveNr")
      {
        m_conn_stream.SetUDPBlockingValue(module.SlaveNr);
        return;  
      }
      if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
      {
        // Passes the module link at index 1 for the input direction and index 0 otherwise.
        MainForm.Instance.HandleBusNrChange(module.Links[Direction == DirectionEnum.Input ? 1 : 0]);
        return; 
      }

      if (e.ChangedItem.PropertyDescriptor.Name == "SlaveFormat")
      {
        m_conn_stream.SetUDPBlockingValue((module as FM458ConfigData).SlaveFormat);
        // Redraws the property grid after the format change so it shows the module's current
        // values.
        m_pgModule.Refresh();
        return; 
      }

      base.OnPropertyGridChanged(s, e);
    }

    protected override void UpdateLook()
    {
      base.UpdateLook();
      DoTabChange();
      m_conn_stream.SetUDPBlockingValue(m_m.IsReadOnly);
    }

    /// <summary>
    /// Disables the link for read-only modules and returns before touching any captions. Otherwise
    /// it enables the link only when the CPU name is non-empty and found. For reply types it then
    /// turns each "TDC" in the link and editor captions into "FM458", and for other types the
    /// reverse, so repeated calls leave already converted text unchanged.
    /// </summary>
    protected void DoTabChange()
    {
      if (m_m.IsReadOnly)
      {
        m_symbolEditLink.Enabled = false;
        return;
      }
      string cpuname = (m_m as FM458RequestModuleConfigData).CPUName;
      if (cpuname.Length ==0 || TDCGR.Instance.GetCpu(cpuname) == null)
        m_symbolEditLink.Enabled = false;
      else
        m_symbolEditLink.Enabled = true;

      string ofModType, toModType;
      if (m_m.TypeNumber == ModuleType.FM458Reply || m_m.TypeNumber == ModuleType.FM458V2Reply)
      {
        ofModType = "TDC";
        toModType = "FM458";
      }
      else
      {
        ofModType = "FM458";
        toModType = "TDC";
      }
      m_symbolEditLink.Text = m_symbolEditLink.Text.Replace(ofModType, toModType);
      m_symbolEditLink.LinkArea = new LinkArea(0, m_symbolEditLink.Text.Length);

      if (m_symEditor != null)
      {
        m_symEditor.Text = m_symEditor.Text.Replace(ofModType, toModType);
      }
    }

    /// <summary>
    /// The cast throws if the bound module is not FM458RequestModuleConfigData. The editor is
    /// closed only when NeedsEditorReset says so; the link state, connection values and connection
    /// binding are then refreshed for the new module.
    /// </summary>
    public override void DoDataBind(object cfg, object rootCfg)
    {
      base.DoDataBind(cfg, rootCfg);

      FM458RequestModuleConfigData mcd = (FM458RequestModuleConfigData)m_m;

      if (TDCGR.Instance.NeedsEditorReset(m_ignoreCloseEditorEvent))
      {
        CloseSymbolEditor();
      }
      
      DoTabChange();
      m_conn_stream.ResetValues();
      m_ignoreCloseEditorEvent = false;
      m_conn_stream.SetUDPBlockingDataBinding(mcd); 
    }


    /// <summary>
    /// Hides the editor without disposing it and pushes the connection tab values before the base
    /// validation runs.
    /// </summary>
    public override void OnDataValidated()
    {
      HideSymbolEditor();
      m_conn_stream.UpdateValues();
      base.OnDataValidated();
    }

    public override void SetDiagnoseProvider(IDiagnoseProvider provider)
    {
    }

    public override void OnValuesChanged(string text, int index, object[] values)
    {
    }

    /// <summary>
    /// Only selecting the Connection tab reloads its values and refreshes the property grid and
    /// link.
    /// </summary>
    private void OnSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage page, Crownwood.DotNetMagic.Controls.TabPage otherPage)
    {
      if (page == tbConn)
      {
        m_conn_stream.UpdateValues();
        m_pgModule.Refresh();
        DoTabChange();
      }
    }

    /// <summary>
    /// On first use it creates the editor, places it 10 pixels right of and below the parent form,
    /// registers it as owned by the main form and listens for its disposal. Later calls return the
    /// same instance.
    /// </summary>
    public FM458EditorForm GetSymbolEditor()
    {
      if (m_symEditor == null)
      {
        m_symEditor = new FM458EditorForm(this);
        Point location = ParentForm.Location;
        location.Offset(10, 10);
        m_symEditor.Location = location;
        m_symEditor.Disposed += new EventHandler(OnSymbolEditorDisposed);
        MainForm.Instance.AddOwnedForm(m_symEditor);
      }
      return m_symEditor;
    }

    /// <summary>
    /// Dispose raises Disposed, so OnSymbolEditorDisposed also runs and detaches the form from the
    /// main form; the assignment keeps the field null either way.
    /// </summary>
    public void CloseSymbolEditor()
    {
      if (m_symEditor != null)
      {
        m_symEditor.Dispose();
        m_symEditor = null;
      }
    }

    /// <summary>
    /// Runs whether CloseSymbolEditor or the user closed the editor. It detaches the form from the
    /// main form, unsubscribes, clears the field and brings the main form forward.
    /// </summary>
    private void OnSymbolEditorDisposed(object sender, EventArgs e)
    {
      if (m_symEditor != null)
      {
        MainForm mainForm = MainForm.Instance;
        if (mainForm != null)
          mainForm.RemoveOwnedForm(m_symEditor);
        m_symEditor.Disposed -= new EventHandler(OnSymbolEditorDisposed);
        m_symEditor = null;
        if (mainForm != null)
          mainForm.Activate();
      }
    }

    private void HideSymbolEditor()
    {
      if (m_symEditor != null)
      {
        m_symEditor.Hide();
      }
    }

    /// <summary>
    /// Looks for the first output analog row without a symbol and, if every analog row has one,
    /// searches the digital rows. If both are full, focus goes to analog row 0. last holds the
    /// symbol of the row before the free one, or the first row's symbol when row 0 is free, and it
    /// seeds the editor. For example, analog symbols A, B, "" give symbolPos 2 and last B. When
    /// everything is full, last is the final digital symbol.
    /// </summary>
    private void OnClickEditSymbols(object sender, System.EventArgs e)
    {
      int symbolPos = -1;
      bool analog = true;
      string last = "";
      ConfigTag[] analogs = m_m.GetAnalogSignals(DirectionEnum.Output, true) as ConfigTag[];
      last = analogs.Length > 0 ? analogs[0].Symbol : "";
      for (int i = 0; i < analogs.Length; i++)
      {
        if (analogs[i].Symbol == "")
        {
          symbolPos = i;
          break;
        }
        last = analogs[i].Symbol;
      }
      if (symbolPos < 0)
      {
        analog = false;
        ConfigTag[] digitals = m_m.GetDigitalSignals(DirectionEnum.Output, true) as ConfigTag[];
        last = digitals.Length > 0 ? digitals[0].Symbol : "";
        for (int i = 0; i < digitals.Length; i++)
        {
          if (digitals[i].Symbol == "")
          {
            symbolPos = i;
            break;
          }
          last = digitals[i].Symbol;
        }
      }
      if (symbolPos < 0)
      {
        symbolPos = 0;
        analog = true;
      }
      if (analog)
      {
        m_analogTab.Selected = true;
        m_analogData.TheGridView.FocusedRowHandle = symbolPos;
      }
      else
      {
        m_digitalTab.Selected = true;
        m_digitalData.TheGridView.FocusedRowHandle = symbolPos;
      }

      string CPU = TypeOfCPU();
      // open the editor with the last added symbol
      FM458EditorForm symbolEditor = GetSymbolEditor();
      // Opened modeless with the data type chosen automatically, unlike the grid button path,
      // which opens a modal dialog fixed to analog or digital.
      symbolEditor.Modeless = true;
      symbolEditor.DataTypeMode = DataTypeMode.Auto;
      symbolEditor.CPUtype = CPU;
      symbolEditor.SymbolData = TDCGR.GetSymbolFromFullName(last, CPU);
      symbolEditor.Show();
      symbolEditor.Activate();
    }

    public string TypeOfCPU()
    {
      return (m_m as FM458RequestModuleConfigData).CPUName;
    }

    public virtual ModuleType GetModuleType()
    {
      return m_m.TypeNumber;
    }

    /// <summary>
    /// Writes the CPU-qualified name into the grid that matches the tag's kind. If that tab was not
    /// selected yet, the first empty Symbol cell is used, or an error is shown and false returned
    /// when there is none. Otherwise the focused row is used, falling back to row 0 when nothing is
    /// focused.
    /// </summary>
    public virtual bool AddSymbol(string symbol, TdcSymbol tag)
    {
      symbol = TDCGR.GetSymbolFullName(symbol, TypeOfCPU());
      GridView view = null;
      bool switchTabs = false;
      if (tag.IsDigital)
      {
        if (!m_digitalTab.Selected)
        {
          tabControl1.SelectedTab = m_digitalTab;
          switchTabs = true;
        }
        view = m_digitalData.TheGridView;
      }
      else
      {
        if (!m_analogTab.Selected)
        {
          tabControl1.SelectedTab = m_analogTab;
          switchTabs = true;
        }
        view = m_analogData.TheGridView;
      }
      int pos = view.FocusedRowHandle;
      ConfigTag data;
      if (switchTabs)
      {
        // search for a free row
        bool found = false;
        GridColumn symbolColumn = view.Columns["Symbol"];
        for (int i = 0; i < view.DataRowCount; i++)
        {
          object fieldValue = view.GetRowCellValue(i, symbolColumn);
          if (fieldValue == null || fieldValue.ToString() == "")
          {
            pos = i;
            view.FocusedRowHandle = pos;
            found = true;
            break;
          }
        }
        if (!found)
        {
          MessageBox.Show(ParentForm, StringTable.GetString("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      if (pos < 0)
      {
        pos = 0;
        view.FocusedRowHandle = pos;
      }

      // Returns false without writing anything when the row holds no ConfigTag.
      data = view.GetRow(pos) as ConfigTag;

      if (data == null)
        return false;

      data.Symbol = symbol;
      view.SetRowCellValue(pos, view.Columns["Symbol"], data.Symbol);
      // Focus then moves to the next row; past the last row it jumps to row 0 of the other grid.
      // For example, with 8 rows, writing row 7 gives pos 8 and switches grids.
      pos++;
      if (pos == view.DataRowCount)
      {
        if (m_digitalTab.Selected)
        {
          view = m_analogData.TheGridView;
          m_analogTab.Selected = true;
        }
        else
        {
          view = m_digitalData.TheGridView;
          m_digitalTab.Selected = true;
        }
        view.FocusedRowHandle = -1;
        pos = 0;
      }

      view.FocusedRowHandle = pos;
      return true;
    }

    /// <summary>
    /// A drop is allowed only when the module is editable, its CPU is found, the data yields a
    /// symbol for that CPU and the pointer is over a data row. Over the tab strip, which is not a
    /// grid, it only selects the tab for the symbol's kind. Over the wrong grid, it switches to the
    /// other tab and hit-tests against that tab's view.
    /// </summary>
    private void DoTabDragOver(object sender, DragEventArgs e)
    {
      e.Effect = DragDropEffects.None;
      if (m_m.IsReadOnly)
        return;
      TdcCpu cpu = TDCGR.Instance.GetCpu(TypeOfCPU());
      if (cpu == null)
        return;
      TdcSymbol symbol = TDCGR.Instance.GetDroppedSymbol(e.Data, cpu);
      if (symbol != null)
      {
        bool isDigital = symbol.IsDigital;
        SymbolGridContainer grid = sender as SymbolGridContainer;
        if (grid == null)
        {
          if (isDigital)
          {
            tabControl1.SelectedTab = m_digitalTab;
            return;
          }
          tabControl1.SelectedTab = m_analogTab;
          return;
        }
        GridView view = grid.TheGridView;
        if ((grid == m_digitalData) != isDigital)
        {
          if (isDigital)
          {
            tabControl1.SelectedTab = m_digitalTab;
            view = m_digitalData.TheGridView;
          }
          else
          {
            tabControl1.SelectedTab = m_analogTab;
            view = m_analogData.TheGridView;
          }
        }
        GridHitInfo hitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
        if (hitInfo.IsValid && hitInfo.InRow)
          e.Effect = e.AllowedEffect;
        // Brings this form to the front while a usable symbol is dragged over it.
        this.ParentForm.Activate();
      }
    }

    /// <summary>
    /// Repeats the DragOver checks, rejects unsupported symbols with a message and focuses the row
    /// under the pointer. The name is then built from the CPU found three parent levels above the
    /// symbol, a backslash and the symbol's full name.
    /// </summary>
    private void DoTabDragDrop(object sender, DragEventArgs e)
    {
      if (m_m.IsReadOnly)
        return;
      TdcCpu cpu = TDCGR.Instance.GetCpu(TypeOfCPU());
      if (cpu == null)
        return;
      TdcSymbol symbol = TDCGR.Instance.GetDroppedSymbol(e.Data, cpu);
      if (symbol == null)
        return;
      SymbolGridContainer grid = sender as SymbolGridContainer;
      GridView view = grid.TheGridView;
      bool isDigital = symbol.IsDigital;
      if ((grid == m_digitalData) != isDigital)
      {
        if (isDigital)
        {
          tabControl1.SelectedTab = m_digitalTab;
          view = m_digitalData.TheGridView;
        }
        else
        {
          tabControl1.SelectedTab = m_analogTab;
          view = m_analogData.TheGridView;
        }
      }
      if (!symbol.IsSupported)
      {
        MessageBox.Show(StringTable.GetString("ErrSDSymbolNotSupported", symbol.TypeName, symbol.GetFullSymbolName()));
        return;
      }
      GridHitInfo hitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
      if (!hitInfo.IsValid || !hitInfo.InRow)
        return;
      view.FocusedRowHandle = hitInfo.RowHandle;
      string fullName = string.Concat(TDCGR.Instance.GetCpuName(symbol.Parent.Parent.Parent as TdcCpu), "\\", symbol.GetFullSymbolName());
      AddSymbol(fullName, symbol);
      // Afterwards the first top-level window whose title starts with "CFC" is brought to the
      // foreground.
      ActivateCfcWindow();
    }

    private void ActivateCfcWindow()
    {
      WindowsAPI.EnumWindows(new WindowsAPI.EnumWindowCallBack(EnumWindowsCallback), 0);
    }

    /// <summary>
    /// Returning false stops EnumWindows at the first match; each title is read into a
    /// 1000-character buffer.
    /// </summary>
    private static bool EnumWindowsCallback(IntPtr hwnd, int lParam)
    {
      StringBuilder title = new StringBuilder(1000);
      WindowsAPI.GetWindowText(hwnd, title, title.Capacity);
      if (title.ToString().StartsWith("CFC"))
      {
        WindowsAPI.SetForegroundWindow(hwnd);
        return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Supplies a button editor with one ellipsis button for Symbol cells. GridContainer must be set
  /// before any click, because the click handler reads it straight away.
  /// </summary>
  internal class FM458SymbolGridEditor
  {
    protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit m_buttonEdit;

    public SymbolGridContainer GridContainer;

    public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ButtonEdit
    {
      get { return m_buttonEdit; }
    }

    public FM458SymbolGridEditor()
    {
      m_buttonEdit = new RepositoryItemButtonEdit();
      m_buttonEdit.Name = "FM458SymbolGridEditor";
      m_buttonEdit.Buttons.Clear();
      m_buttonEdit.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
      m_buttonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonEdit_ButtonClick);
    }
    
    /// <summary>
    /// Does nothing unless the control three parents above the container is a
    /// FM458RequestModuleControl and the focused row holds a ConfigTag. The editor is seeded with
    /// the cell text, or with the previous row's symbol when the cell is empty. On OK, the
    /// CPU-qualified name goes into both the cell editor and the row's ConfigTag.
    /// </summary>
    protected virtual void ButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      DevExpress.XtraEditors.ButtonEdit button = sender as DevExpress.XtraEditors.ButtonEdit;
      
      GridView view = GridContainer.TheGridView;
      FM458RequestModuleControl rmCtrl = null;
      try
      {
        rmCtrl = GridContainer.Parent.Parent.Parent as FM458RequestModuleControl;
        if (rmCtrl == null)
          return;

        ConfigTag symbolData = view.GetRow(view.FocusedRowHandle) as ConfigTag;
        if (symbolData == null)
          return;
        
        FM458EditorForm SymbolEditor = rmCtrl.GetSymbolEditor();
        if (SymbolEditor != null)
        {
          SymbolEditor.Modeless = false;
          SymbolEditor.DataTypeMode = GridContainer.IsAnalog ? DataTypeMode.Analog : DataTypeMode.Digital;
          SymbolEditor.CPUtype = rmCtrl.TypeOfCPU();
          string text = button.Text;
          if (text == "")
          {
            int previndex = view.FocusedRowHandle - 1;
            if (previndex >= 0)
            {
              ConfigTag data = view.GetRow(previndex) as ConfigTag;
              if (data != null && data.Symbol != "")
                text = data.Symbol;
            }
          }
          SymbolEditor.SymbolData = TDCGR.GetSymbolFromFullName(text, rmCtrl.TypeOfCPU());
          // A visible modeless editor is hidden first, because WinForms does not allow ShowDialog
          // on a form that is already visible.
          if (SymbolEditor.Visible)
            SymbolEditor.Hide();

          if (SymbolEditor.ShowDialog(GridContainer) == DialogResult.OK)
          {
            string SymbolName = TDCGR.GetSymbolFullName(SymbolEditor.SymbolData, rmCtrl.TypeOfCPU());
            button.EditValue = SymbolName;
            button.SelectAll();
            symbolData.Symbol = SymbolName;
            view.CloseEditor();
          }
        }
      }
      catch (Exception)
      {
      }
    }

  }
}
