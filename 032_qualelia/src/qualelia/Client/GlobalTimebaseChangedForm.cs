/*
 * Handles a change of the global timebase for analog input modules. The static entry point works
 * out, for each module, which timebase keeps it a multiple of the new global value. If no module's
 * timebase would change, it applies the global value at once; otherwise it lists the affected
 * modules in a modal grid. Each row is a ModuleInfo whose properties are bound to the grid columns
 * by field name, and its setters keep edited values on multiples of the new global timebase. On OK
 * the values are written to the configuration and a checksum taken before and after is checked; if
 * that check fails, every value is put back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.IoConfiguration;
using qualelia.Utility;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;

namespace qualelia.Client
{
  using IoConfig = global::iocagx; // the document type; the DGM200E page imports a namespace qualelia.IoConfig
  class GlobalTimebaseChangedForm : Form
  {
    /// <summary>
    /// Wraps one module for display and editing. Timebases are integers in 1/10000 ms, so 10000
    /// means one millisecond.
    /// </summary>
    class ModuleInfo
    {
      /// <summary>
      /// Static, so every row shares it. It must be set before any ModuleInfo is built, because the
      /// constructor and the NewTimebaseInMs setter both divide by it.
      /// </summary>
      public static int NewGlobalTimebase;

      public AnalogIn Module;
      public bool ChangeRequired;
      /// <summary>
      /// Starts true for every row (set at the end of the constructor), so each listed module is
      /// checked by default.
      /// </summary>
      private bool bChange;

      public ModuleInfo(AnalogIn mod)
      {
        this.Module = mod;
        this.PreviousTimebase = mod.Timebase;

        this.ModuleName = this.Module.DisplayName;

        this.ChangeRequired = false;
        this.PreviousTimebase = mod.Timebase;
        // A timebase below the new global one must be raised to it. Clones only get the new value,
        // not a locked change flag.
        if (mod.Timebase < NewGlobalTimebase)
        {
          ChangeRequired = !mod.is_clone;
          NewTimebase = NewGlobalTimebase;
        }
        else if (mod.Timebase == mod.config.GlobalTimebase && mod.UseGlobalTimebase)
        {
          //for normal analog in cards
          ChangeRequired = (NewGlobalTimebase > mod.Timebase) || (mod.Timebase % NewGlobalTimebase != 0);
          NewTimebase = NewGlobalTimebase;
        }
        else if (mod.Timebase % NewGlobalTimebase != 0)
        {
          //starting timebase is not a multiple of the new Global Timebase
          ChangeRequired = true;
          
          //Take the closest number that is a multiple of the new global timebase
          int lower = Math.Max(NewGlobalTimebase, (mod.Timebase / NewGlobalTimebase) * NewGlobalTimebase);
          int upper = (mod.Timebase / NewGlobalTimebase + 1) * NewGlobalTimebase;
          
          if ((mod.Timebase - lower) <= (upper - mod.Timebase))
            NewTimebase = lower; //specified timebase is closer to lower
          else
            NewTimebase = upper; //specified timebase is closer to upper
        }
        else
        {
          ChangeRequired = false;
          NewTimebase = mod.Timebase;
        }
        bChange = true;
      }

      public string ModuleName { get; }
      public int PreviousTimebase { get; }
      /// <summary>
      /// The grid shows this property; dividing by 10000.0 turns 6000 into 0.6 ms.
      /// </summary>
      public double PreviousTimebaseInMs
      {
        get
        {
          return PreviousTimebase / 10000.0;
        }
      }

      public int NewTimebase { get; set; }

      public double NewTimebaseInMs
      {
        get
        {
          return NewTimebase / 10000.0;
        }
        set
        {
          // Unlike the constructor, this rounds down to a multiple. With global 2500, typing 0.7
          // ms gives 7000, then 5000. Values below one global step are raised to that step.
          int tmp3 = Math.Max(NewGlobalTimebase, (int)Math.Round(value * 10000.0));
          tmp3 = (tmp3 / NewGlobalTimebase) * NewGlobalTimebase;  //to make sure it is a muliptle of the global timebase
          if (tmp3 != NewTimebase)
          {
            bChange = true;
            NewTimebase = tmp3;
          }
        }
      }

      /// <summary>
      /// Bound to the check column. The setter cannot clear the flag while ChangeRequired is true,
      /// so a required change always stays applied.
      /// </summary>
      public bool ChangeTimebase
      {
        get
        {
          return (this.ChangeRequired || bChange);
        }
        set
        {
          bChange = ChangeRequired || value;
        }
      }

      public int ImageIndex
      {
        get
        {
          return Module.nImageIndex;
        }
      }

      /// <summary>
      /// Overlays take priority in this order: disabled, then not ready, then read-only. A return
      /// of 0 means no overlay is drawn.
      /// </summary>
      public int OverlayImageIndex
      {
        get
        {
          if (!Module.Enabled)
            return qualelia.IoConfiguration.SignalTreeImageList.OverlayDisabled;
          else if (!Module.IsReady)
            return qualelia.IoConfiguration.SignalTreeImageList.OverlayInvalid;
          else if (Module.IsReadOnly)
            return qualelia.IoConfiguration.SignalTreeImageList.OverlayLocked;
          return 0;
        }
      }
    }
    
    IoConfig m_config;

    /// <summary>
    /// Checksum snapshot taken in the constructor, before any timebase is touched, and compared
    /// with a fresh one on OK.
    /// </summary>
    int oldCrcI;
    int oldCrcS;

    List<ModuleInfo> modules;

    /// <summary>
    /// Suppresses the module's own timebase messages while the new values are worked out. Only
    /// modules with a Timebase property whose value would change are listed. With an empty list the
    /// global value is applied directly and true is returned; otherwise the result is true only
    /// when the dialog closes with OK.
    /// </summary>
    public static bool ShowIfNecesary(IWin32Window parent, IoConfig config, int newGlobalTimebase)
    {
      ModuleInfo.NewGlobalTimebase = newGlobalTimebase;
      AnalogIn.TimebaseMessageMode = General_TimebaseMessageMode.NEVER_SHOW;
      List<ModuleInfo> modules = new List<ModuleInfo>(config.modules.Count);
      foreach (var module in config.modules)
      {
        if (!module.is_clone || module.UseGlobalTimebase)
        {
          var properties = module.GetProperties();
          if (properties.IndexOf(properties["Timebase"]) >= 0)  // search for the Timebase property
          {
            var modinfo = new ModuleInfo(module);
            if(modinfo.PreviousTimebase != modinfo.NewTimebase)
            {
              modules.Add(modinfo);
            }
          }
        }
      }

      if(modules.Count == 0)
      {
        config.GlobalTimebase = newGlobalTimebase;
        return true;
      }
      else
      {
        using (var form = new GlobalTimebaseChangedForm(config, modules))
        {
          return form.ShowDialog(parent) == DialogResult.OK;
        }
      }
    }



    GlobalTimebaseChangedForm(IoConfig config, List<ModuleInfo> modules)
    {
      InitializeComponent();
      m_config = config;
      this.modules = modules;
      ConfigChecksum.Instance.CalculateCrcGCFG(out oldCrcI, out oldCrcS);

      pbWarning.Image = qualelia.Client.IOManagerResources.qualelia_warning1_128px;
      // The spin step is one global timebase in ms, and that step is also the smallest value. The
      // upper limit is 1000 ms.
      repSpinEdit.Increment = (decimal)ModuleInfo.NewGlobalTimebase / 10000;
      repSpinEdit.MinValue = repSpinEdit.Increment;
      repSpinEdit.MaxValue = 1000;
      // Picks the mask from the finest digit of the global timebase in ms. For example, 2500 (0.25
      // ms) gets "g2".
      if (ModuleInfo.NewGlobalTimebase % 100 != 0)
        repSpinEdit.Mask.EditMask = "g3";
      else if (ModuleInfo.NewGlobalTimebase % 1000 != 0)
        repSpinEdit.Mask.EditMask = "g2";
      else if (ModuleInfo.NewGlobalTimebase % 10000 != 0)
        repSpinEdit.Mask.EditMask = "g1";
      else
        repSpinEdit.Mask.EditMask = "g0";
      grid.DataSource = modules;
    }

    void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      ModuleInfo mod = gridView.GetRow(e.RowHandle) as ModuleInfo;
      if (mod == null)
        return;
      // Grays the check cell of rows whose change is forced, matching the editor being blocked in
      // gridView_ShowingEditor.
      if (e.Column == colChange)
      {
        if (mod.ChangeRequired)
        {
          e.Appearance.BackColor = System.Drawing.Color.Gainsboro;
          e.Appearance.ForeColor = System.Drawing.Color.Black;
        }
      }
      else if (e.Column == colImage)
      {
        // Bounds are widened by one pixel on each side so the background also covers the cell
        // edges.
        Rectangle bounds = e.Bounds;
        --bounds.X;
        --bounds.Y;
        bounds.Width += 2;
        bounds.Height += 2;
        e.Appearance.DrawBackground(e.Cache, bounds);
        int nImageIndex = mod.ImageIndex;
        if (nImageIndex >= 0 && nImageIndex < qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count)
        {
          int imagestyle = 0;
          int overlayIdx = mod.OverlayImageIndex;
          if (overlayIdx > 0)
            imagestyle = qualelia.Utility.Win32.WindowsAPI.INDEXTOOVERLAYMASK(overlayIdx);
          imagestyle |= (int)qualelia.Utility.Win32.WindowsAPI.ILD_NORMAL;
          // Centers a 16-pixel icon in the cell.
          int x = bounds.X + (bounds.Width - 16) / 2;
          int y = bounds.Y + (bounds.Height - 16) / 2;
          // The native ImageList_Draw call needs a device context, which must be released before
          // GDI+ draws again.
          var hdc = e.Graphics.GetHdc();
          qualelia.Utility.Win32.WindowsAPI.ImageList_Draw(qualelia.IoConfiguration.SignalTreeImageList.List.Handle, nImageIndex, hdc, x, y, imagestyle);
          e.Graphics.ReleaseHdc(hdc);
        }
        // Marked handled even when the index is out of range, so the grid never draws the raw
        // integer.
        e.Handled = true;
      }
    }


    private void btOk_Click(object sender, EventArgs e)
    {
      int oldTB = m_config.GlobalTimebase;

      m_config.GlobalTimebase = ModuleInfo.NewGlobalTimebase;

      // Unchecked rows are written back with their previous timebase, so only checked rows change.
      foreach (var module in modules)
      {
        if(module.ChangeTimebase)
        {
          module.Module.Timebase = module.NewTimebase;
        }
        else
        {
          module.Module.Timebase = module.PreviousTimebase;
        }
      }

      int newcrci;
      int newcrcs;
      ConfigChecksum.Instance.CalculateCrcGCFG(out newcrci, out newcrcs);

      // OK is set only when the checksum check passes. Otherwise every value is restored and the
      // dialog stays open.
      if (ConfigChecksum.Instance.MacFormulaCheck(oldCrcI, newcrci, oldCrcS, newcrcs))
      {
        this.DialogResult = DialogResult.OK;
      }
      else
      {
        //cancel
        m_config.GlobalTimebase = oldTB;

        foreach (var module in modules)
        {
          module.Module.Timebase = module.PreviousTimebase;
        }
      }
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
    }


    private void repCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      // Closing the editor commits the check value, so CustomDrawCell repaints with the updated
      // state.
      gridView.CloseEditor(); // needed so that cell colors are updated
    }

    private void gridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      var currentMod = gridView.GetRow(gridView.FocusedRowHandle) as ModuleInfo;
      if (currentMod != null && currentMod.ChangeRequired
        && gridView.FocusedColumn == colChange)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// A left click on the header of the check or new-timebase column copies the focused row's
    /// value into every row below it. A non-default cursor, for example while resizing a column,
    /// skips this.
    /// </summary>
    private void gridView_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left || Cursor.Current != Cursors.Default)
        return;
      GridHitInfo info = gridView.CalcHitInfo(new Point(e.X, e.Y));
      if (info.InColumn)
      {
        GridColumn column = info.Column;
        if (column != colChange && column != colNewTimebase)
          return;
        int idx = gridView.FocusedRowHandle;
        // int.MinValue is the grid's invalid row handle, meaning no row is focused.
        if (idx == int.MinValue)
          return;
        object o = gridView.GetRowCellValue(idx, column);
        gridView.BeginUpdate();
        for (int i = idx + 1; i < gridView.DataRowCount; ++i)
        {
          // Values pass through the ModuleInfo setters, so the rounding and the locked change
          // flags still apply.
          gridView.SetRowCellValue(i, column, o);
        }
        gridView.EndUpdate();
      }
    }

    private System.ComponentModel.IContainer components = null;
    private Label label1;
    private PictureBox pbWarning;
    private GridControl grid;
    private GridView gridView;
    private GridColumn colModule;
    private GridColumn colPrevTimebase;
    private GridColumn colNewTimebase;
    private GridColumn colChange;
    private RepositoryItemCheckEdit repCheckEdit;
    private Button btOk;
    private Button btCancel;
    private RepositoryItemSpinEdit repSpinEdit;
    private GridColumn colImage;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Columns bind by FieldName to ModuleInfo properties, so renaming a property breaks its column
    /// silently.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalTimebaseChangedForm));
      this.label1 = new Label();
      this.pbWarning = new PictureBox();
      this.grid = new GridControl();
      this.gridView = new GridView();
      this.colImage = new GridColumn();
      this.colModule = new GridColumn();
      this.colPrevTimebase = new GridColumn();
      this.colNewTimebase = new GridColumn();
      this.repSpinEdit = new RepositoryItemSpinEdit();
      this.colChange = new GridColumn();
      this.repCheckEdit = new RepositoryItemCheckEdit();
      this.btOk = new Button();
      this.btCancel = new Button();
      ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repSpinEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCheckEdit)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // pbWarning
      // 
      resources.ApplyResources(this.pbWarning, "pbWarning");
      this.pbWarning.Name = "pbWarning";
      this.pbWarning.TabStop = false;
      // 
      // grid
      // 
      resources.ApplyResources(this.grid, "grid");
      this.grid.MainView = this.gridView;
      this.grid.Name = "grid";
      this.grid.RepositoryItems.AddRange(new RepositoryItem[] {
        this.repCheckEdit,
        this.repSpinEdit});
      this.grid.ViewCollection.AddRange(new BaseView[] {
        this.gridView});
      // 
      // gridView
      // 
      this.gridView.Columns.AddRange(new GridColumn[] {
        this.colImage,
        this.colModule,
        this.colPrevTimebase,
        this.colNewTimebase,
        this.colChange});
      this.gridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
      this.gridView.GridControl = this.grid;
      this.gridView.Name = "gridView";
      this.gridView.OptionsCustomization.AllowColumnMoving = false;
      this.gridView.OptionsCustomization.AllowFilter = false;
      this.gridView.OptionsCustomization.AllowGroup = false;
      this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
      this.gridView.OptionsCustomization.AllowSort = false;
      this.gridView.OptionsMenu.EnableColumnMenu = false;
      this.gridView.OptionsMenu.EnableFooterMenu = false;
      this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
      this.gridView.OptionsSelection.MultiSelect = true;
      this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
      this.gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.OptionsView.ShowIndicator = false;
      this.gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
      this.gridView.ShowingEditor += new CancelEventHandler(this.gridView_ShowingEditor);
      this.gridView.MouseUp += new MouseEventHandler(this.gridView_MouseUp);
      // 
      // colImage
      // 
      this.colImage.FieldName = "ImageIndex";
      this.colImage.Name = "colImage";
      this.colImage.OptionsColumn.FixedWidth = true;
      this.colImage.OptionsColumn.ReadOnly = true;
      this.colImage.OptionsColumn.ShowCaption = false;
      resources.ApplyResources(this.colImage, "colImage");
      // 
      // colModule
      // 
      resources.ApplyResources(this.colModule, "colModule");
      this.colModule.FieldName = "ModuleName";
      this.colModule.Name = "colModule";
      this.colModule.OptionsColumn.AllowEdit = false;
      this.colModule.OptionsColumn.ReadOnly = true;
      // 
      // colPrevTimebase
      // 
      resources.ApplyResources(this.colPrevTimebase, "colPrevTimebase");
      this.colPrevTimebase.FieldName = "PreviousTimebaseInMs";
      this.colPrevTimebase.Name = "colPrevTimebase";
      this.colPrevTimebase.OptionsColumn.AllowEdit = false;
      this.colPrevTimebase.OptionsColumn.ReadOnly = true;
      // 
      // colNewTimebase
      // 
      resources.ApplyResources(this.colNewTimebase, "colNewTimebase");
      this.colNewTimebase.ColumnEdit = this.repSpinEdit;
      this.colNewTimebase.FieldName = "NewTimebaseInMs";
      this.colNewTimebase.Name = "colNewTimebase";
      // 
      // repSpinEdit
      // 
      resources.ApplyResources(this.repSpinEdit, "repSpinEdit");
      this.repSpinEdit.Buttons.AddRange(new EditorButton[] {
        new EditorButton((ButtonPredefines)resources.GetObject("repSpinEdit.Buttons"))});
      this.repSpinEdit.Mask.EditMask = resources.GetString("repSpinEdit.Mask.EditMask");
      this.repSpinEdit.Name = "repSpinEdit";
      // 
      // colChange
      // 
      resources.ApplyResources(this.colChange, "colChange");
      this.colChange.ColumnEdit = this.repCheckEdit;
      this.colChange.FieldName = "ChangeTimebase";
      this.colChange.Name = "colChange";
      // 
      // repCheckEdit
      // 
      resources.ApplyResources(this.repCheckEdit, "repCheckEdit");
      this.repCheckEdit.Name = "repCheckEdit";
      this.repCheckEdit.CheckedChanged += new EventHandler(this.repCheckEdit_CheckedChanged);
      // 
      // btOk
      // 
      resources.ApplyResources(this.btOk, "btOk");
      this.btOk.Name = "btOk";
      this.btOk.UseVisualStyleBackColor = true;
      this.btOk.Click += new EventHandler(this.btOk_Click);
      // 
      // btCancel
      // 
      resources.ApplyResources(this.btCancel, "btCancel");
      this.btCancel.DialogResult = DialogResult.Cancel;
      this.btCancel.Name = "btCancel";
      this.btCancel.UseVisualStyleBackColor = true;
      this.btCancel.Click += new EventHandler(this.btCancel_Click);
      // 
      // GlobalTimebaseChangedForm
      // 
      this.AcceptButton = this.btOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btCancel;
      this.ControlBox = false;
      this.Controls.Add(this.btCancel);
      this.Controls.Add(this.btOk);
      this.Controls.Add(this.grid);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pbWarning);
      this.Name = "GlobalTimebaseChangedForm";
      this.SizeGripStyle = SizeGripStyle.Hide;
      ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repSpinEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repCheckEdit)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
