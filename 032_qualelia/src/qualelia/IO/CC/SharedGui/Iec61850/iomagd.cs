/*
 * Provides the IEC 61850 module page. It builds on the iomjl page with a "Select symbols" link
 * that opens one symbol browser window, and ioql writes each symbol picked there into the next
 * free analog or digital signal row. _fx holds that browser. iooi creates it lazily and rebinds it
 * to the current connection, and its Disposed handler clears the field so the next iooi call
 * builds a new one. Changes to the data set, control block and external timestamp properties
 * re-resolve signal symbols against the connection's symbol tree, and the user is offered the
 * chance to clear signals whose symbols are not in the selected data set.
 */
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.IO.CC.SharedGui.Iec61850
{
  partial class iomagd : iomjl
  {
    private IContainer components = null;
    private iomw panel1;
    protected LinkLabel linkEditSymbols;

    /// <summary>
    /// The single symbol browser for this page, or null until iooi creates it; it is reset to null
    /// whenever the window is disposed.
    /// </summary>
    private Iec61850SymbolBrowser _fx;
    /// <summary>
    /// Stays true until the first iomax call finishes; iomax passes it to iokf to decide whether to
    /// discard the existing browser.
    /// </summary>
    private bool _firstSelect = true;

    public iomagd()
    {
      InitializeComponent();
      // The localized text replaces the designer text, so LinkArea is reset to the new length; the
      // designer's fixed 30-character area would not match other translations.
      linkEditSymbols.Text = global::iomf.ioma("SelectSymbols");
      linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
      // Both grids show the module's IEC 61850 signals (their symbol columns), as other module pages set their row type.
      iomdd.iomc(typeof(iocbbf));
      iomde.iomc(typeof(iocbbf));

      AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Places the link panel at the bottom left of the module tab, anchored so it keeps that corner
    /// when the tab resizes, and wires the link's Click to linkEditSymbols_Click.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomagd));
      this.panel1 = new iomw();
      this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
      this.iomcv.SuspendLayout();
      this.iomcw.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
      this.iomdb.SuspendLayout();
      this.iomdc.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
      // 
      // tabControl1
      // 
      resources.ApplyResources(this.iomcv, "tabControl1");
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.iomcy, "pictureBox1");
      // 
      // analogTab
      // 
      resources.ApplyResources(this.iomdb, "analogTab");
      // 
      // digitalTab
      // 
      resources.ApplyResources(this.iomdc, "digitalTab");
      // 
      // modTab
      // 
      this.iomcw.Controls.Add(this.panel1);
      resources.ApplyResources(this.iomcw, "modTab");
      this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
      this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
      this.iomcw.Controls.SetChildIndex(this.panel1, 0);
      // 
      // propGrid
      // 
      this.iomcx.Size = new System.Drawing.Size(338, 463);
      resources.ApplyResources(this.iomcx, "propGrid");
      // 
      // addPanel
      // 
      resources.ApplyResources(this.panel1, "addPanel");
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.panel1.ioma = System.Drawing.SystemColors.ControlDark;
      this.panel1.Controls.Add(this.linkEditSymbols);
      this.panel1.Location = new System.Drawing.Point(16, 476);
      this.panel1.Name = "addPanel";
      this.panel1.Size = new System.Drawing.Size(338, 32);
      this.panel1.TabIndex = 5;
      // 
      // linkEditSymbols
      // 
      resources.ApplyResources(this.linkEditSymbols, "linkEditSymbols");
      this.linkEditSymbols.AutoSize = true;
      this.linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
      this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkEditSymbols.Location = new System.Drawing.Point(5, 8);
      this.linkEditSymbols.Name = "linkEditSymbols";
      this.linkEditSymbols.Size = new System.Drawing.Size(103, 17);
      this.linkEditSymbols.TabIndex = 0;
      this.linkEditSymbols.TabStop = true;
      this.linkEditSymbols.Text = "Select symbols";
      this.linkEditSymbols.UseCompatibleTextRendering = true;
      this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Name = "Iec61850ModuleControl";
      this.iomcv.ResumeLayout(false);
      this.iomcw.ResumeLayout(false);
      this.iomcw.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
      this.iomdb.ResumeLayout(false);
      this.iomdc.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.iomcv.SelectedIndex = 0;
      this.iomcv.AllowDrop = true;
    }

    protected override void ionk()
    {
      base.ionk();
      // Symbols cannot be picked for a read-only component, so the link is disabled to match.
      linkEditSymbols.Enabled = !base.iomcz.IsReadOnly;
    }

    /// <summary>
    /// Applies the same read-only rule as ionk, but without running the base refresh.
    /// </summary>
    protected void iomb()
    {
      if (base.iomcz.IsReadOnly)
      {
        linkEditSymbols.Enabled = false;
        return;
      }
      linkEditSymbols.Enabled = true;
    }

    public virtual CIec61850ConnectionConfig ioqk()
    {
      // Returns null unless the component is an iocacz with a non-null ioca; iooi passes that null
      // straight to SetConnection.
      iocacz component = base.iomcz as iocacz;
      if (component != null && component.ioca != null)
        return component.ioca.ioca;
      return null;
    }

    public virtual Iec61850SymbolBrowser iooi()
    {
      // Creates the window once, 10 px right of and below the parent form, as an owned form of the
      // main window so it stays above it.
      if (_fx == null)
      {
        _fx = new Iec61850SymbolBrowser(this);
        System.Drawing.Point location = this.ParentForm.Location;
        location.Offset(10, 10);
        _fx.Location = location;
        _fx.Disposed += new System.EventHandler(this.Symbolbrowser_Disposed);
        iomjp.ape.AddOwnedForm(_fx);
      }
      // Runs on every call, including reuse, so the browser always reflects the component
      // currently shown.
      _fx.SetConnection(ioqk(), base.iomcz as iocacz);
      return _fx;
    }

    void Symbolbrowser_Disposed(object sender, EventArgs e)
    {
      // Undoes the registration done in iooi; clearing _fx lets the next iooi call create a fresh
      // window, and focus then returns to the main window.
      if (_fx != null)
      {
        iomjp mainForm = iomjp.ape;
        if (mainForm != null)
          mainForm.RemoveOwnedForm(_fx);

        _fx.Disposed -= new System.EventHandler(this.Symbolbrowser_Disposed);
        _fx = null;

        if (mainForm != null)
          mainForm.Activate();
      }
    }

    public void iomc()
    {
      if (_fx != null)
      {
        // Dispose raises the browser's Disposed event, so Symbolbrowser_Disposed also runs; the
        // explicit null keeps _fx empty either way.
        _fx.Dispose();
        _fx = null;
      }
    }

    private void onIECDatasetAvailable()
    {
      if (_fx != null)
      {
        // Only hides the window, so _fx and its state stay available for reuse.
        _fx.Hide();
      }
    }

    /// <summary>
    /// Boolean symbols go to the digital grid (iomde) and all others to the analog grid (iomdd).
    /// Returns false, writing nothing, when no free row exists after a tab switch or when the
    /// target row is not an iocadb.
    /// </summary>
    public virtual bool ioql(iocado symbol, string symbolName)
    {
      DevExpress.XtraGrid.Views.Grid.GridView view = null;
      bool tabChanged = false;
      if (symbol.ioca)
      { // Boolean symbol
        if (!iomdc.Selected)
        {
          iomcv.SelectedTab = iomdc;
          tabChanged = true;
          _fx.Activate();
        }

        view = iomde.iomb;
      }
      else
      {
        if (!iomdb.Selected)
        {
          iomcv.SelectedTab = iomdb;
          tabChanged = true;
          _fx.Activate();
        }

        view = iomdd.iomb;
      }

      // Without a tab switch, the focused row is overwritten even if it already holds a symbol.
      int row = view.FocusedRowHandle;
      if (tabChanged)
      {
        // After a tab switch, the first row whose Symbol cell is null or empty is used instead of
        // the focused row.
        bool fFoundEmpty = false;
        DevExpress.XtraGrid.Columns.GridColumn colSymbol = view.Columns["Symbol"];
        for (int rowCount = 0; rowCount < view.DataRowCount; rowCount += 1)
        {
          object value2 = view.GetRowCellValue(rowCount, colSymbol);
          if (value2 == null || value2.ToString() == "")
          {
            row = rowCount;
            view.FocusedRowHandle = row;
            fFoundEmpty = true;
            break;
          }
        }

        if (!fFoundEmpty)
        {
          MessageBox.Show(this.ParentForm, global::iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          _fx.Activate();
          return false;
        }
      }

      // A negative handle, meaning no row has focus, falls back to the first row.
      if (row < 0)
      {
        row = 0;
        view.FocusedRowHandle = row;
      }

      iocadb signal = view.GetRow(row) as iocadb;
      if (signal == null)
      {
        return false;
      }

      // Written through the view so the grid shows the value at once. An iocbbf row also takes the
      // symbol's iocz value in iogt.
      view.SetRowCellValue(row, view.Columns["Symbol"], symbolName);

      iocbbf dataSignal = signal as iocbbf;
      if (dataSignal != null)
      {
        dataSignal.iogt = symbol.iocz;
      }

      // With external timestamps on, the time symbol is resolved from the picked attribute. If
      // that resolution returns null, the existing TimeSymbol is left unchanged.
      if (efw())
      {
        iocadj val = _fx.ResolveAttribute(symbol);

        if (val != null)
          signal.TimeSymbol = val.GetFullSymbolName(true);

      }
      
      // Moves focus to the next row so repeated picks fill consecutive rows. For example, with 8
      // rows, writing row 7 gives row 8, which equals DataRowCount, so the other tab is selected
      // and focus goes to its row 0.
      row++;
      if (row == view.DataRowCount)
      {
        if (iomdc.Selected)
        {
          view = iomdd.iomb;
          iomdb.Selected = true;
          _fx.Activate();
        }
        else
        {
          view = iomde.iomb;
          iomdc.Selected = true;
          _fx.Activate();
        }

        view.FocusedRowHandle = -1;
        row = 0;
      }

      view.FocusedRowHandle = row;

      return true;
    }

    /// <summary>
    /// Finds the first analog signal whose Symbol is exactly "" and, failing that, the first such
    /// digital signal. symbol tracks the last assigned name before that row, so the browser opens
    /// near the previous pick. For example, analog symbols "A", "B", "" give row 2 and "B". With no
    /// free row anywhere, focus goes to analog row 0 and symbol keeps the last digital name.
    /// </summary>
    private void linkEditSymbols_Click(object sender, EventArgs e)
    {
      int focusIndex = -1;
      bool focusOnAnalog = true;
      string symbol = "";
      // check first which symbols are already taken
      iocbah[] analogPoints = (iomcz.iocj(iocahb.ioce, true) as iocbah[]);
      symbol = ((analogPoints.Length > 0) ? analogPoints[0].Symbol : "");
      for (int i = 0; i < analogPoints.Length; i++)
      {
        if (analogPoints[i].Symbol == "")
        {
          focusIndex = i;
          break;
        }
        symbol = analogPoints[i].Symbol;
      }

      if (focusIndex < 0)
      {
        focusOnAnalog = false;
        iocbah[] digitalPoints = (iomcz.iocl(iocahb.ioce, true) as iocbah[]);
        symbol = ((digitalPoints.Length > 0) ? digitalPoints[0].Symbol : "");
        for (int j = 0; j < digitalPoints.Length; j++)
        {
          if (digitalPoints[j].Symbol == "")
          {
            focusIndex = j;
            break;
          }
          symbol = digitalPoints[j].Symbol;
        }
      }

      if (focusIndex < 0)
      {
        focusIndex = 0;
        focusOnAnalog = true;
      }

      if (focusOnAnalog)
      {
        iomdb.Selected = true;
        iomdd.iomb.FocusedRowHandle = focusIndex;
      }
      else
      {
        iomdc.Selected = true;
        iomde.iomb.FocusedRowHandle = focusIndex;
      }
      Iec61850SymbolBrowser browser = iooi();
      // Opens the browser non-modally in add mode with automatic type detection, so picks are
      // written through ioql rather than a dialog result.
      browser.AddMode = true;
      browser.TypeMode = DataTypeMode.Auto;
      browser.SymbolName = symbol;
      browser.Show();
      browser.Activate();
    }

    public void iome()
    {
      if (_fx != null)
        _fx.ReloadSymbols();
    }

    /// <summary>
    /// True only when the component is an iocacz with UseExternalTimestamp set.
    /// </summary>
    public bool efw()
    {
      iocacz comp = iomcz as iocacz;
      return (comp != null && comp.UseExternalTimestamp);
    }

    /// <summary>
    /// Rebinds the symbol editors and refreshes the link state. When the component has no
    /// LogicalDevice but does have a connection, it loads the symbol tree for the connection's
    /// AdbName and takes the name of its first child as the default.
    /// </summary>
    public override void iomax(object sender, object e)
    {
      base.iomax(sender, e);
      AttachSymbolEditors();
      if (iomagc.ioma.iokf(_firstSelect))
        iomc();

      iomb();

      _firstSelect = false;
      iocacz _comp = iomcz as iocacz;
      if (_comp.LogicalDevice == "" && _comp.ioca != null)
      {
        iocadi _symbolTree = iomagc.ioma.ioca(_comp.ioca.ioca.AdbName);
        _symbolTree.ioca();
        if (_symbolTree.iocb.Count > 0)
        {
          _comp.LogicalDevice = ((CSymbolObject)_symbolTree.iocb[0]).Name;
          iomcx.Refresh();
        }
      }
    }

    public override void iomay()
    {
      base.iomay();
    }

    /// <summary>
    /// Adds no diagnose requests for this page and leaves count unchanged.
    /// </summary>
    protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
    {
    }

    /// <summary>
    /// Dispatches on the name of the changed property; the base handler runs last in every case.
    /// </summary>
    protected override void iomae(object s, PropertyValueChangedEventArgs e)
    {
      if (e.ChangedItem.PropertyDescriptor.Name == "DataSetProp")
      {
        // The old value is passed so that Cancel in CheckDataSetSymbols can restore it.
        CheckDataSetSymbols(iomcz as iocacz, e.OldValue as string);
      }
      else if (e.ChangedItem.PropertyDescriptor.Name == "GooseControlBlockProp")
      {
        var c = iomcz as iocacz;

        var st = iomagc.ioma.ioca(c.ioca.ioca.AdbName);
        st.ioca();
        // Looks up the chosen GOOSE control block in the symbol tree. Its data set is adopted only
        // when iocny is not "dynamic"; otherwise an empty iocny is marked "dynamic".
        st.ioca(c.GooseControlBlockProp, out iocadj node);
        iocads controlBlock = node as iocads;
        if (controlBlock != null && c.iocny != "dynamic")
        {
          if (c.DataSetProp != controlBlock.ioccr)
          {
            c.DataSetProp = controlBlock.ioccr;
            CheckDataSetSymbols(c, null);
          }
        }
        else if (c.iocny=="")
        {
          c.iocny = "dynamic";
          iomcx.Refresh();
        }
        
      }
      else if (e.ChangedItem.PropertyDescriptor.Name == "ControlBlockProp")
      {
        var c = iomcz as iocacz;

        var st = iomagc.ioma.ioca(c.ioca.ioca.AdbName);
        st.ioca();
        // Unlike the GOOSE branch, this adopts the block's data set whenever it names one,
        // whatever iocny holds. Without a data set, an empty iocny becomes "dynamic".
        st.ioca(c.ControlBlockProp, out iocadj node);
        iocads controlBlock = node as iocads;
        if (controlBlock != null && !string.IsNullOrEmpty(controlBlock.ioccr))
        {
          if (c.DataSetProp != controlBlock.ioccr)
          {
            c.DataSetProp = controlBlock.ioccr;
            CheckDataSetSymbols(c, null);
            iomcx.Refresh();
          }
        }
        else if (c.iocny == "")
        {
          c.iocny = "dynamic";
          iomcx.Refresh();
        }
      }
      else if (e.ChangedItem.PropertyDescriptor.Name == nameof(iocacz.UseExternalTimestamp))
      {
        var c = iomcz as iocacz;
        // Only signals with a symbol but no time symbol get one, so existing time symbols are
        // kept. The tree is loaded once, on the first such signal, and the data set is passed only
        // when iocny names one that is not "dynamic". iong runs whether the flag was turned on or
        // off.
        if (c.UseExternalTimestamp)
        {
          iocadi ct = null;
          iocadm ds= null;
          foreach (var sig in c.ioco<iocadb>(iocahb.ioce, true, true, true))
          {
            if (!string.IsNullOrEmpty(sig.Symbol) && string.IsNullOrEmpty(sig.TimeSymbol))
            {
              if (ct is null)
              {
                ct = iomagc.ioma.ioca(c.ioca.ioca.AdbName);
                ct.ioca();
                if (!string.IsNullOrEmpty(c.iocny) && c.iocny != "dynamic")
                  ds = ct.ioca(c.iocny);
              }
              if (ct.ioca(sig.Symbol, out iocadj node))
              {
                iocadj ts = ct.ioca(node, ds);
                if (ts != null)
                  sig.TimeSymbol = ts.GetFullSymbolName(true);
              }
            }
          }
        }
        iong();
      }

      base.iomae(s, e);
    }

    /// <summary>
    /// Runs only for a named data set other than "dynamic" that is found in the tree. Pass 0 scans
    /// analog signals (iocj) and pass 1 digital ones (iocl). A signal counts as broken once when
    /// its Symbol, or else its TimeSymbol, is set but missing from the data set.
    /// </summary>
    private void CheckDataSetSymbols(iocacz c, string oldValue)
    {
      if(c.iocny!="dynamic" && !string.IsNullOrEmpty(c.iocny))
      {
        var st = iomagc.ioma.ioca(c.ioca.ioca.AdbName);
        if (st != null)
        {
          var ds = st.ioca(c.iocny);
          if (ds != null)
          {
            var broken = new List<iocadb>();
            for (int pass = 0; pass < 2; pass++)
            {
              iocbao[] array = (pass == 0) ? c.iocj(iocahb.ioce, true) : c.iocl(iocahb.ioce, true);
              foreach (iocadb signal in array)
              {
                if (!string.IsNullOrEmpty(signal.Symbol) && !ds.ioca(signal.Symbol))
                {
                  broken.Add(signal);
                }
                else if (!string.IsNullOrEmpty(signal.TimeSymbol) && !ds.ioca(signal.TimeSymbol))
                {
                  broken.Add(signal);
                }
              }
            }

            if (broken.Count > 0)
            {
              // A null oldValue, as from a control-block change, leaves nothing to revert, so only
              // Yes and No are offered. Cancel restores the old data set, Yes clears both symbols
              // of every broken signal, and No keeps them all.
              DialogResult dr = MessageBox.Show(iomjp.ape, global::iomf.ioma("Iec61850DataSetChangedQuestion"), global::iomf.ioma("Iec61850DataSetChangedCaption"),
                oldValue == null ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
              if (dr == DialogResult.Cancel)
              {
                c.DataSetProp = oldValue;
                iomcx.Refresh();
                return;
              }
              else if (dr == DialogResult.Yes)
              {
                foreach(var sig in broken)
                {
                  sig.Symbol = "";
                  sig.TimeSymbol = "";
                }
                iomai();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Check the configuration.
    /// </summary>
    internal void ioma(IQualeliaCallback callback)
    {
      // Calls callback.Finished itself only when the command is not started: when there is no
      // provider, when DoCommand returns false, or after reporting an exception as an error. When
      // DoCommand returns true, this method does not call Finished.
      IDiagnoseProvider2 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
      if (provider == null)
      {
        callback.Finished();
        return;
      }

      try
      {
        iocacz comp = iomcz as iocacz;
        CIec61850ConnectionArgs lArgs = new CIec61850ConnectionArgs(comp.ioca.ioca, ((iocalv)comp.ioca).Name, callback);

        if (!provider.DoCommand(DiagCommandType.Iec61850ConfigCheck, lArgs))
          callback.Finished();
      }
      catch (Exception ex)
      {
        callback.Report(qualeliaMessageType.Error, ex.Message, false);
        callback.Finished();
      }
    }
  }
}
