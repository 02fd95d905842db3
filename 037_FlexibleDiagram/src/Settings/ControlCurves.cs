using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FlexibleDiagram.Dialogs;
using FlexibleDiagram.DropCurve;
using FlexibleDiagram.Properties;
using cytaRio.Shared.PQU;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Data;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.Utility.TaskDialog;
using qualelia.View.Utility.UserStrings.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FlexibleDiagram.Settings
{
  internal partial class ControlCurves : UserControl, qualelia.View.Utility.IViewPropertyControl2, qualelia.View.Utility.IViewPropertyControl, IControlItem
  {
    /// <summary>
    /// The curve being edited; many handlers write straight into it rather than waiting for
    /// SaveProperties.
    /// </summary>
    private CurveSettings settings;
    private ResourceSettings resSettings;
    private ManagerSettings managerSettings;
    /// <summary>
    /// True during Construct and LoadProperties so handlers that check it skip writing back and
    /// skip refreshes triggered by programmatic control changes.
    /// </summary>
    private bool constructingOrLoading = false;
    private bool pquView = false;

    /// <summary>
    /// Channel ids that were dropped to create the curve; used to pick the harmonic function and to
    /// enable rows whose module or ids match.
    /// </summary>
    private List<string> dragIds = new List<string>();
    /// <summary>
    /// Result of loading harmonic info for a dropped PQU curve; stays true when no such load
    /// happens.
    /// </summary>
    private bool valid = true;

    qualelia.Client.View.IViewHost3 host;
    RepositoryItemChannelTreeEdit edChannel;
    ChannelTreeCombobox comboPQU;
    ChannelTreeCombobox comboVector;

    /// <summary>
    /// Description of the selected PQU module; may be null, in which case the PQU combo boxes are
    /// not rebuilt and row availability is not computed.
    /// </summary>
    cytaRio.Shared.PQU.PQUInfo pquInfo;

    /// <summary>
    /// Data source of the grid: one wrapper per curve entry; SaveEntries rebuilds
    /// settings.CurveEntries from it.
    /// </summary>
    private BindingList<CurveEntryWrapper> wrappedEntries = new BindingList<CurveEntryWrapper>();

    /// <summary>
    /// Set only by the drop constructor; makes the grid read-only, hides the range label and
    /// custom-signal choice, and shows the add-axis buttons.
    /// </summary>
    private bool curveDropped = false;

    /// <summary>
    /// Copy, paste and remove menu shown on the grid only while custom signals are selected.
    /// </summary>
    private ContextMenuStrip customSignalContextMenu;


    /// <summary>
    /// Opens an existing curve; with no PQU info passed, Construct fetches it through
    /// RefreshPQUInfo.
    /// </summary>
    public ControlCurves(ManagerSettings managerSettings, CurveSettings settings, qualelia.Client.View.IViewHost3 host, bool configurePreferences, bool pquView)
    {
      Construct(managerSettings, settings, host, null, configurePreferences, pquView);
    }

    /// <summary>
    /// Builds the control for a curve that was just dropped, with PQU info already known and the
    /// dropped ids kept for row matching.
    /// </summary>
    public ControlCurves(ManagerSettings managerSettings, CurveSettings settings, qualelia.Client.View.IViewHost3 host, cytaRio.Shared.PQU.PQUInfo info, List<string> dragIds, bool pquView)
    {
      this.curveDropped = true;
      this.dragIds = new List<string>(dragIds);

      // when the user drops a vector, make sure to delete all (default) curve signalIDs
      // so the ChannelTree is not populated with custom signals
      if (!string.IsNullOrEmpty(settings.VectorID))
      {
        // Clearing the ids means a dropped vector does not also enable or fill rows from the
        // default ids.
        this.dragIds.Clear();
      }

      Construct(managerSettings, settings, host, info, false, pquView);
    }

    /// <summary>
    /// Order matters: InitializeComponent creates the controls, and constructingOrLoading is set
    /// before RefreshPQUInfo so that call skips UpdateVisibility, which reads comboVector before
    /// LoadVectorCombo has created it.
    /// </summary>
    public void Construct(ManagerSettings managerSettings, CurveSettings settings, qualelia.Client.View.IViewHost3 host, cytaRio.Shared.PQU.PQUInfo info, bool configurePreferences, bool pquView)
    {
      InitializeComponent();

      this.pquView = pquView;

      constructingOrLoading = true;

      // Spin editor range 0 to 100 in steps of 1.
      repositoryItemSpinEdit1.MaxValue = 100;
      repositoryItemSpinEdit1.MinValue = 0;
      repositoryItemSpinEdit1.Increment = 1;

      cbyAxis.DropDownStyle = cbxAxis.DropDownStyle = ComboBoxStyle.DropDownList;

      this.host = host;
      this.managerSettings = managerSettings;
      this.settings = settings;
      this.resSettings = managerSettings.resourceSettings;

      if (info != null)
      {
        this.pquInfo = info;
      }
      else
      {
        RefreshPQUInfo();
      }
      LoadPQUCombo();
      LoadLimitTypeCombo();
      LoadVectorCombo();

      LoadXAxis();
      LoadYAxis();

      numDrawPosition.Increment = 1;

      cbColor.DrawItem += new DrawItemEventHandler(cbColor_DrawItem);
      cbColor.SelectedIndexChanged += new EventHandler(cbColor_SelectedIndexChanged);
      // One empty item per pool colour: the item index is the pool index, and cbColor_DrawItem
      // paints each swatch, so the item text is never shown.
      for (int i = 0; i < resSettings.colorPool.Length; i++)
      {
        cbColor.Items.Add("");
      }

      // A ColorIndex outside the pool leaves the combo without a selection.
      if ((settings.ColorIndex >= 0) && (settings.ColorIndex < resSettings.colorPool.Length))
      { cbColor.SelectedIndex = settings.ColorIndex; }


      // A channel tree editor replaces the designer's combo box editor in the Signal column and
      // can browse channels of several sources.
      edChannel = new RepositoryItemChannelTreeEdit();
      gridControlLabels.RepositoryItems.Add(edChannel);
      edChannel.ChannelTree = host.CreateChannelTree();
      edChannel.MultiSource = true;
      edChannel.ChannelIdParser = host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
      if (edChannel.ChannelTree != null)
      {
        edChannel.ChannelTree.Filter = qualelia.Client.View.ChannelTreeFilter.FilterModArray4;
        // Adds a node with an empty id, labelled as unassigned, so a row's signal can be cleared
        // from the tree.
        edChannel.AddSpecialNode("", Resources.Unassigned, Resources.remove_small);
      }
      edChannel.DrawImages = false;

      colSignal.ColumnEdit = edChannel;
      edChannel.EditValueChanged += new EventHandler(channelChanged);

      var view = gridControlLabels.MainView as GridView;
      if (view != null)
      {
        view.CustomDrawCell += new RowCellCustomDrawEventHandler(CustomDrawCell);
        view.ShowingEditor += new CancelEventHandler(ShowingEditor);
        view.MouseUp += new MouseEventHandler(View_MouseUp);

        // New rows only get tick label and position outside the PQU view; the handler checks
        // pquView again.
        if (!pquView)
        { 
          view.InitNewRow += new InitNewRowEventHandler(view_InitNewRow);
        }

        view.MouseDown += new MouseEventHandler(view_MouseDown);

        // Hooked after LoadLimitTypeCombo filled the items, so filling them does not run the
        // handler.
        comboLimitType.SelectedIndexChanged += new EventHandler(cbShowPQULimits_SelectedIndexChanged);
      }

      numPixelsFixed.Minimum = 0;
      numPixelsFixed.Maximum = 200;
      numPixelsFixed.Increment = 1;

      // The context menu is created inside components, so Dispose releases it.
      if (components == null)
      { components = new Container(); }

      InitContextMenus();

      // Runs while constructingOrLoading is still true, so radio and combo handlers fired by the
      // layout changes return early.
      UpdateVisibility();

      constructingOrLoading = false;
    }

    /// <summary>
    /// Called when this settings page is shown; UnSelected saves when the user moves away.
    /// </summary>
    public void Selected()
    {
      LoadProperties();
    }

    public void UnSelected()
    {
      SaveProperties();
    }


    /// <summary>
    /// A click on the footer first commits the open editor and the current row, so the edited value
    /// reaches the data source.
    /// </summary>
    void view_MouseDown(object sender, MouseEventArgs e)
    {
      GridView view = sender as GridView;
      if (view.CalcHitInfo(e.X, e.Y).HitTest == GridHitTest.Footer)
      {
        view.CloseEditor();
        view.UpdateCurrentRow();
      }
    }

    /// <summary>
    /// Fills a newly added row with the label and relative position of the base-axis tick at the
    /// same index, so row i describes tick i.
    /// </summary>
    void view_InitNewRow(object sender, InitNewRowEventArgs e)
    {
      if (pquView)
      {
        return;
      }

      var view = gridControlLabels.MainView as GridView;
      if (view != null)
      {
        var wrapper = view.GetRow(e.RowHandle) as CurveEntryWrapper;

        if (wrapper != null)
        {
          int index = wrappedEntries.IndexOf(wrapper);

          view.SetRowCellValue(e.RowHandle, colLabel, GetTickLabel(index));
          view.SetRowCellValue(e.RowHandle, colPosition, GetTickRelativePosition(index));
        }
      }
    }

    /// <summary>
    /// Looks up the label of tick tickIndex on the curve's base axis; an axis index or tick index
    /// out of range gives an empty string, e.g. tickIndex 5 on an axis with 5 ticks.
    /// </summary>
    private string GetTickLabel(int tickIndex)
    {
      int xAxisIndex = settings.XAxis;

      if (xAxisIndex < 0 || xAxisIndex >= managerSettings.abSettings.AxisSettingsList.Count)
      {
        return string.Empty;
      }

      AxisBaseSettings axis = managerSettings.abSettings.AxisSettingsList[xAxisIndex];

      if (tickIndex < 0 || tickIndex >= axis.TickList.ticks.Count)
      {
        return string.Empty;
      }

      return axis.TickList.ticks[tickIndex].Label.GetDisplayString(host);
    }

    /// <summary>
    /// Same lookup as GetTickLabel but for the relative position; out-of-range indexes give 0.
    /// </summary>
    private double GetTickRelativePosition(int tickIndex)
    {
      int xAxisIndex = settings.XAxis;

      if (xAxisIndex < 0 || xAxisIndex >= managerSettings.abSettings.AxisSettingsList.Count)
      {
        return 0;
      }

      AxisBaseSettings axis = managerSettings.abSettings.AxisSettingsList[xAxisIndex];

      if (tickIndex < 0 || tickIndex >= axis.TickList.ticks.Count)
      {
        return 0;
      }

      return axis.TickList.ticks[tickIndex].RelativePosition;
    }

    /// <summary>
    /// A user change of limit type is written straight into the PQU settings, then the columns are
    /// rebuilt so ServerLimits shows the Limit column and CustomLimits shows the editable custom
    /// limit column.
    /// </summary>
    void cbShowPQULimits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
      {
        return;
      }

      var itemLimitType = comboLimitType.SelectedItem as EnumWithName<LimitType>;
      if (itemLimitType == null)
      {
        return;
      }

      settings.PQUSettings.LimitType = itemLimitType.Value;

      UpdateColumns();
    }

    /// <summary>
    /// Applies the visible and enabled state of all panels for the current mode; for PQU curves it
    /// also forces the curve style to bars in the settings.
    /// </summary>
    private void UpdateVisibility()
    {
      bool isPQU = settings.IsPQU;

      if (isPQU)
      {
        settings.CurveStyle = CurveStyle.Bars; // limits only for Bar curves
      }
      cbStyle.Enabled = !isPQU;

      gbPQU.Visible = isPQU;

      cbxAxis.Enabled = !isPQU;
      // The X-axis add button shows only for dropped non-PQU curves; the Y-axis add button shows
      // for any dropped curve.
      btnAddXAxis.Visible = (curveDropped && !isPQU);
      btnAddYAxis.Visible = curveDropped;

      // Vector versus custom signals can only be chosen for curves that were not dropped, and the
      // vector picker is enabled only while the vector radio is checked.
      bool customSignalsVisible = !curveDropped;
      radioVector.Enabled = customSignalsVisible;
      radioCustomSignals.Enabled = customSignalsVisible;

      comboVector.Enabled = (customSignalsVisible && radioVector.Checked);

      UpdatePQUVisibility();
      UpdateColumns();
      UpdateNewItemRowPosition();
      UpdateRadioButtonVisibility();
      UpdateControlLabelsContextMenu();
      UpdateControlLabelsMultiSelect();

      comboLimitType.Visible = settings.IsPQU;
    }

    /// <summary>
    /// Enables each PQU combo only when pquInfo exists and the combo has items; the tick list group
    /// is enabled only when all three are.
    /// </summary>
    private void UpdatePQUVisibility()
    {
      if (!settings.IsPQU)
      {
        return;
      }

      bool hasInfo = pquInfo != null;
      comboInput.Enabled = hasInfo && comboInput.Items.Count > 0;
      comboInterval.Enabled = hasInfo && comboInterval.Items.Count > 0;
      comboHarmonicTypeAndFunction.Enabled = hasInfo && comboHarmonicTypeAndFunction.Items.Count > 0;

      gbTicklist.Enabled = (comboInput.Enabled && comboInterval.Enabled && comboHarmonicTypeAndFunction.Enabled);

      // Moves the grid out of the split panel into the group box itself, hiding the vector/custom
      // panel; after the first move Panel2 no longer holds the grid, so later calls skip this, and
      // nothing in this class moves it back.
      if (this.splitContainer2.Panel2.Controls.Contains(gridControlLabels))
      {
        this.splitContainer2.Visible = false; // prevent flickering
        this.splitContainer2.Panel2.Controls.Remove(gridControlLabels);
        this.gbTicklist.Controls.Add(gridControlLabels);
      }
    }

    /// <summary>
    /// Decides which grid columns are shown and editable from PQU mode, limit type, dropped state
    /// and the vector radio, then renumbers the visible columns.
    /// </summary>
    private void UpdateColumns()
    {
      bool isPQU = settings.IsPQU;
      bool isPQUServerLimits = (settings.PQUSettings.LimitType == LimitType.ServerLimits);
      bool isPQUCustomLimits = (settings.PQUSettings.LimitType == LimitType.CustomLimits);
      bool isReadOnly;

      // For dropped curves every column except Enable is locked.
      if (curveDropped)
      {
        // not editable (could be doable, but rather not since accidents are costly)!
        GridView gridView = gridControlLabels.MainView as GridView;
        foreach (GridColumn gc in gridView.Columns)
        {
          if (gc != colEnable)
          {
            gc.OptionsColumn.ReadOnly = true;
            gc.OptionsColumn.AllowEdit = false;
          }
        }
        isReadOnly = true;
      }
      else
      {
        colSignal.Visible = !isPQU;
        colPosition.Visible = !isPQU;
        // With a vector selected the signals come from the vector, so the Signal column is locked;
        // PQU signals come from pquInfo.
        isReadOnly = radioVector.Checked || isPQU;
      }

      colSignal.OptionsColumn.ReadOnly = isReadOnly;
      colSignal.OptionsColumn.AllowEdit = !isReadOnly;

      colHarmonic.Visible = isPQU;
      colEnable.Visible = isPQU;
      colLimits.Visible = (isPQU && isPQUServerLimits);
      colCustomLimits.Visible = (isPQU && isPQUCustomLimits);

      var curHarmonicType = GetCurrentHarmonicType();

      // Absolute harmonics get a plain limit caption; percent harmonics get a caption with a
      // percentage unit.
      colLimits.Caption = (curHarmonicType == PQUHarmonicType.Absolute) ? Resources.Limit : Resources.LimitWithPercentageUnit;
      colCustomLimits.Caption = (curHarmonicType == PQUHarmonicType.Absolute) ? Resources.Limit : Resources.LimitWithPercentageUnit;
      

      // update column position
      int visibleIndex = 0;
      colSignal.VisibleIndex = colSignal.Visible ? visibleIndex++ : -1;
      colHarmonic.VisibleIndex = colHarmonic.Visible ? visibleIndex++ : -1;
      colPosition.VisibleIndex = colPosition.Visible ? visibleIndex++ : -1;
      colLabel.VisibleIndex = colLabel.Visible ? visibleIndex++ : -1;
      colLimits.VisibleIndex = colLimits.Visible ? visibleIndex++ : -1;
      colCustomLimits.VisibleIndex = colCustomLimits.Visible ? visibleIndex++ : -1;
      colEnable.VisibleIndex = colEnable.Visible ? visibleIndex++ : -1;
    }

    /// <summary>
    /// With neither radio checked the menu is left as it was.
    /// </summary>
    private void UpdateControlLabelsContextMenu()
    {
      if (radioCustomSignals.Checked)
      {
        gridControlLabels.ContextMenuStrip = this.customSignalContextMenu;
      }
      if (radioVector.Checked)
      {
        gridControlLabels.ContextMenuStrip = null; // vector elements are handled using TickList
      }
    }

    private void UpdateControlLabelsMultiSelect()
    {
      GridView view = gridControlLabels.MainView as GridView;
      if (view != null)
      {
        view.OptionsSelection.MultiSelect = true;
      }
    }

    /// <summary>
    /// When nothing is selected the helpers below fall back to Absolute, NotSet, FFTWindow and
    /// harmonic respectively.
    /// </summary>
    private PQUHarmonicType GetCurrentHarmonicType()
    {
      var item = comboHarmonicTypeAndFunction.SelectedItem as EnumWithName<PQUHarmonicTypeAndFunction>;
      return (item != null) ? cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicType(item.Value) : PQUHarmonicType.Absolute;
    }

    private PQUInput GetCurrentInput()
    {
      var item = comboInput.SelectedItem as EnumWithName<PQUInput>;
      return (item != null) ? item.Value : PQUInput.NotSet;
    }

    private PQUAggregationIntervalType GetCurrentAggregationIntervalType()
    {
      var item = comboInterval.SelectedItem as EnumWithName<PQUAggregationIntervalType>;
      return (item != null) ? item.Value : PQUAggregationIntervalType.FFTWindow;
    }

    private bool GetHarmonics()
    {
      var item = comboHarmonicTypeAndFunction.SelectedItem as EnumWithName<PQUHarmonicTypeAndFunction>;
      return (item != null) ? cytaRio.Shared.PQU.EnumPQUUtility.IsHarmonic(item.Value) : true;
    }

    /// <summary>
    /// Checked in order fixed pixels, then percentage; anything else counts as position range.
    /// </summary>
    internal BarAutomaticType GetCurrentBarAutomaticType()
    {
      if (radioPixelsFixed.Checked)
      {
        return BarAutomaticType.PixelsFixed;
      }
      else if (radioPixelsPerc.Checked)
      {
        return BarAutomaticType.PixelsPercentage;
      }
      else
      {
        return BarAutomaticType.PositionRange;
      }
    }

    /// <summary>
    /// The order of these items has no effect on selection, which goes through GetLimitTypeItem by
    /// value.
    /// </summary>
    private void LoadLimitTypeCombo()
    {
      comboLimitType.Items.Add(new EnumWithName<LimitType>(LimitType.NoLimits, Resources.NoLimits));
      comboLimitType.Items.Add(new EnumWithName<LimitType>(LimitType.ServerLimits, Resources.ConfiguredLimits));
      comboLimitType.Items.Add(new EnumWithName<LimitType>(LimitType.CustomLimits, Resources.CustomLimits));

      comboLimitType.Visible = settings.IsPQU;
    }

    private void LoadPQUCombo()
    {
      // Replaces the placeholder text box with a channel tree combo box for picking the PQU
      // module; it is locked for dropped curves.
      comboPQU = ChannelTreeCombobox.ReplaceControl(this.tbPQUModule, qualelia.Client.View.ChannelTreeFilter.FilterFreeList, "", host);
      comboPQU.Tree.AfterSelectionChanged += new EventHandler(this.Tree_AfterPQUSelectionChanged);
      comboPQU.Enabled = !curveDropped;
    }

    private void LoadVectorCombo()
    {
      // Same replacement for the vector picker, with a tree filtered to signals and modules.
      comboVector = ChannelTreeCombobox.ReplaceControl(this.tbVector, qualelia.Client.View.ChannelTreeFilter.FilterSignalsAndModule, "", host);
      comboVector.Tree.AfterSelectionChanged += new EventHandler(this.Tree_AfterVectorSelectionChanged);
      comboVector.Enabled = !curveDropped;
    }

    /// <summary>
    /// Accepts only a module id: the current UI values are saved first so they are not lost, then
    /// the id is stored, pquInfo and its combos rebuilt, and everything reloaded; any other
    /// selection snaps the picker back to the stored id.
    /// </summary>
    internal void Tree_AfterPQUSelectionChanged(object sender, EventArgs e)
    {
      string id = comboPQU.ChannelId;

      if (settings.PQUSettings.Id == id)
      {
        return; // no change
      }

      var cip = host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
      if ((cip != null) && (cip.GetChannelType(id) == qualelia.Client.Data.ChannelType.Module))
      {
        this.SaveProperties(); // be careful to call always SaveProperties()!

        settings.PQUSettings.Id = id;
        RefreshPQUInfo();

        this.LoadProperties();
      }
      else
      {
        comboPQU.ChannelId = settings.PQUSettings.Id;
      }
    }

    /// <summary>
    /// Accepts a new vector only if it is a vector list; before that, a vector longer than the
    /// entry list asks whether to extend the base axis, and any rejected choice snaps the picker
    /// back.
    /// </summary>
    internal void Tree_AfterVectorSelectionChanged(object sender, EventArgs e)
    {
      string id = comboVector.ChannelId;

      if (settings.VectorID == id)
      {
        return; // no change
      }

      var cip = host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
      if (cip != null)
      {
        // check if the new vector is longer than the number of curve entries
        int vectorLength = cip.GetChannelDimension(id);
        int curveEntriesCount = settings.CurveEntries.Length;
        if (vectorLength > curveEntriesCount)
        {
          string vectorName;
          var cipView = host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
          if (cipView != null)
          {
            // there could be a special display name
            vectorName = cipView.GetDisplayName(id);
          }
          else
          {
            vectorName = id;
          }

          int button = ShowVectorSelectionChangedTaskDialog(vectorName, vectorLength, curveEntriesCount);
          switch (button)
          {
            case 1: // add subset
              int quantity = vectorLength - curveEntriesCount;
              AddElementsToBaseAxesConfiguration(quantity);
              break;
            // Button 2 restores the old vector; any other result returns and leaves the picker
            // showing the new id.
            case 2: // cancel
              comboVector.ChannelId = settings.VectorID;
              return;
            default:
              return;
          }
        }

        // The old values are saved before VectorID changes, and SynchronizeVectorCurveEntries
        // rewrites the entry signals before reloading.
        if (cip.GetChannelType(id) == qualelia.Client.Data.ChannelType.VectorList)
        { 
          this.SaveProperties(); // be careful to call always SaveProperties()!

          settings.VectorID = id;
          // Note: The signals in the displayed list can change when changing the vector
          SynchronizeVectorCurveEntries();
          this.LoadProperties();
          return;
        }
      }

      comboVector.ChannelId = settings.VectorID;
    }

    /// <returns>Custom clicked button ID</returns>
    private int ShowVectorSelectionChangedTaskDialog(string vectorName, int vectorLength, int curveEntries)
    {
      int quantity = vectorLength - curveEntries;
      string strBaseAxisName = managerSettings.abSettings.AxisSettingsList[settings.XAxis].name;
      var sbMainInstruction = new StringBuilder();
      if (settings.CurveEntries.Count() == 1)
      {
        sbMainInstruction.Append(string.Format(Resources.VectorSelectionConflictAddSubset1));
      }
      else
      {
        sbMainInstruction.Append(string.Format(Resources.VectorSelectionConflictAddSubsetN, settings.CurveEntries.Count()));
      }
      sbMainInstruction.Append("|");
      if (quantity == 1)
      {
        sbMainInstruction.Append(string.Format(Resources.VectorSelectionConflictExtend1));
      }
      else
      {
        sbMainInstruction.Append(string.Format(Resources.VectorSelectionConflictExtendN, quantity));
      }
      sbMainInstruction.Append("|");
      sbMainInstruction.Append(string.Format(Resources.VectorSelectionConflictNoChanges));

      string mainInstruction = sbMainInstruction.ToString().Replace("\\n", "\n");

      var sbContentInstruction = new StringBuilder();
      sbContentInstruction.Append(string.Format(Resources.VectorSelectionConflictExpandedInfo, vectorName, vectorLength, strBaseAxisName, curveEntries));

      string contentInstruction = sbContentInstruction.ToString().Replace("\\n", "\n");

      return cTaskDialog.ShowCommandBox(
          this,
          Resources.VectorSelectionConflictTitle,
          Resources.VectorSelectionConflictMainInstruction,
          Resources.VectorSelectionConflictContent,
          contentInstruction.ToString(),
          string.Empty,
          string.Empty,
          mainInstruction,
          true,
          eSysIcons.Information,
          eSysIcons.Information);
    }

    /// <summary>
    /// Appends quantity ticks to the base axis, continuing with the step between the last two
    /// nonzero tick positions, then resets the axis manual range to the tick range.
    /// </summary>
    private void AddElementsToBaseAxesConfiguration(int quantity)
    {
      if (quantity <= 0)
      {
        return;
      }

      AxisBaseSettings axis = managerSettings.abSettings.AxisSettingsList[settings.XAxis];

      double baseStep = 1;
      double currentRelativePosition = 0;
      double previousRelativePosition = 0;

      // E.g. ticks at 0, 10 and 20: the first tick keeps the step at 1, then the steps become 10
      // and 10, so two new ticks land at 30 and 40 with labels "30" and "40"; with no ticks the
      // new ones go to 1, 2 and so on.
      foreach (DoubleTick tick in axis.TickList.ticks)
      {
        previousRelativePosition = tick.RelativePosition;
        if (previousRelativePosition != 0)
        {
          baseStep = previousRelativePosition - currentRelativePosition;
        }
        currentRelativePosition = previousRelativePosition;
      }

      for (int i = 0; i < quantity; i++)
      {
        currentRelativePosition += baseStep;
        // The position is truncated to an int, so a step of 2.5 gives positions 22, 25, 27 after a
        // 20 rather than exact multiples.
        var tick = new DoubleTick() { Label = UserString.FromString(currentRelativePosition.ToString()), RelativePosition = (int)currentRelativePosition };
        axis.TickList.ticks.Add(tick);
      }

      axis.ManualMin = axis.TickList.getMinRelativePosition();
      axis.ManualMax = axis.TickList.getMaxRelativePosition();
    }

    /// <summary>
    /// Copies the subchannel ids of the selected vector into the curve entries by index; the
    /// reference added to the data provider is always released in the finally block.
    /// </summary>
    private void SynchronizeVectorCurveEntries()
    {
      string vectorID = settings.VectorID;
      if (string.IsNullOrEmpty(vectorID))
      {
        return;
      }

      try
      {
        IChannelInfo[] cis = host.DataProvider.AddReferences(new string[] { vectorID });
        // Anything other than exactly one vector channel info leaves the entries untouched.
        if (cis.Length != 1 || !(cis[0] is IVectorChannelInfo2))
        {
          return;
        }

        var vector = cis[0] as IVectorChannelInfo2;
        if (vector != null)
        {
          // is the vector is shorter than the curve entries?
          if (vector.SubChannels.Length > settings.CurveEntries.Length)
          {
            // yes, so we remove the vector from the settings
            settings.VectorID = string.Empty;
          }

          // update settings signals with the vector signals
          for (int i = 0; i < settings.CurveEntries.Length; i++)
          {
            if (i < vector.SubChannels.Length)
            {
              IChannelInfo2 ci = vector.SubChannels[i];
              settings.CurveEntries[i].SignalId = ci != null ? ((IChannelInfo)ci).Id : null;
            }
            else
            {
              settings.CurveEntries[i].SignalId = string.Empty;
            }
          }
        }
      }
      finally
      {
        host.DataProvider.RemoveReferences(new string[] { vectorID });
      }
    }

    /// <summary>
    /// Reloads module info for the current PQU id and rebuilds the three PQU combo boxes; the
    /// visibility refresh is skipped during construction and loading, which do it themselves.
    /// </summary>
    internal void RefreshPQUInfo()
    {
      var clientInfo = new PQUClientInfo();
      AcManager.UpdatePQUClientInfo(settings.PQUSettings.Id, clientInfo, PQUInput.NotSet, host);
      this.pquInfo = clientInfo.IdInfo;
      UpdatePQUComboBoxes();

      if (!constructingOrLoading)
      {
        UpdateVisibility();
      }
    }

    /// <summary>
    /// False only when a dropped PQU curve found no matching RMS or peak harmonic info.
    /// </summary>
    public bool Valid
    {
      get { return valid; }
    }

    /// <summary>
    /// Syncs the radios and group title with whether a vector is set, then rebuilds the wrappers
    /// from settings.CurveEntries without limits and rebinds the grid.
    /// </summary>
    private void UpdateGrid()
    {
      if (!string.IsNullOrEmpty(settings.VectorID))
      {
        gbTicklist.Text = Resources.GroupSignals;
        // Outside loading, these assignments fire the radio handlers, which run UpdateVisibility.
        radioVector.Checked = true;
        radioCustomSignals.Checked = false;
      }
      else
      {
        gbTicklist.Text = Resources.Signals;
        radioVector.Checked = false;
        radioCustomSignals.Checked = true;
      }

      wrappedEntries.Clear();
      foreach (var entry in settings.CurveEntries)
      {
        wrappedEntries.Add(new CurveEntryWrapper(entry, null));
      }

      gridControlLabels.DataSource = wrappedEntries;
      gridControlLabels.RefreshDataSource();

      UpdateColumns();
    }

    /// <summary>
    /// Dots use the pen width as a dot size, other styles as a line width, so only the label text
    /// changes.
    /// </summary>
    private void UpdateTicknessLabel()
    {
      if (settings.CurveStyle == CurveStyle.Dots)
      {
        lbTickness.Text = Resources.DotSize + ": ";
      }
      else
      {
        lbTickness.Text = Resources.LineWidth + ": ";
      }
    }


    private void InitContextMenus()
    {
      InitCustomSignalContextMenu();
    }

    private void InitCustomSignalContextMenu()
    {
      customSignalContextMenu = new ContextMenuStrip(components);
      ToolStripMenuItem btn;

      btn = new ToolStripMenuItem(Resources.CopySignal, Resources.copy, new EventHandler(this.BtnCopyItem_Click));
      btn.Enabled = true;
      customSignalContextMenu.Items.Add(btn);

      btn = new ToolStripMenuItem(Resources.PasteSignal, Resources.paste, new EventHandler(this.BtnPaste_Click));
      btn.Enabled = true;
      customSignalContextMenu.Items.Add(btn);

      btn = new ToolStripMenuItem(Resources.RemoveSignal, Resources.remove_small, new EventHandler(this.BtnRemoveItem_Click));
      btn.Enabled = true;
      customSignalContextMenu.Items.Add(btn);
    }

    /// <summary>
    /// Returns the visible columns in their display order; GetVisibleColumn returns null past the
    /// last visible one, so those indexes are skipped.
    /// </summary>
    private List<GridColumn> GetVisibleColumns(GridView gridView)
    {
      List<GridColumn> visibleColumns = new List<GridColumn>();
      for (int i = 0; i < gridView.Columns.Count; i++)
      {
        GridColumn column = gridView.GetVisibleColumn(i);
        if (column != null)
        {
          visibleColumns.Add(column);
        }
      }
      return visibleColumns;
    }

    /// <summary>
    /// Copies every selected row as tab-separated visible cells, one CRLF-terminated line per row,
    /// in the format ParsePastedString reads back.
    /// </summary>
    private void BtnCopyItem_Click(object sender, EventArgs e)
    {
      var gridView = gridControlLabels.MainView as GridView;
      if (gridView == null)
        return;

      List<GridColumn> visibleColumns = GetVisibleColumns(gridView);

      StringBuilder sb = new StringBuilder();
      int[] selectedRows = gridView.GetSelectedRows();

      foreach (int row in selectedRows)
      {
        bool isFirst = true;
        foreach (var column in visibleColumns)
        {
          object value = gridView.GetRowCellValue(row, column);
          if (isFirst)
            isFirst = false;
          else
            sb.Append("\t");

          sb.Append(ToStringForCopy(value));
        }
        sb.Append("\r\n");
      }

      // Clipboard failures, such as another process holding it, are ignored; passing true keeps
      // the data after the application exits.
      try
      {
        Clipboard.SetDataObject(new DataObject(sb.ToString()), true);
      }
      catch { }
    }

    /// <summary>
    /// Enums are written as their int, colours as ARGB ints and dynamic values in their own copy
    /// format. ParsePastedString reverses these conversions. A null cell value gives an empty string.
    /// </summary>
    private string ToStringForCopy(object value)
    {
      if (value is Enum)
        return ((int)value).ToString();

      EnumWithName named = value as EnumWithName;
      if (named != null)
        return named.ToInt().ToString();

      DynValueSettings dvs = value as DynValueSettings;
      if (dvs != null)
        return dvs.ToStringForCopy();

      if (value is Color)
        return ((Color)value).ToArgb().ToString();

      return value?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Pastes the first tab-separated field of each clipboard line into the first visible column,
    /// one line per row, starting at the focused row and moving down.
    /// </summary>
    private void BtnPaste_Click(object sender, EventArgs e)
    {
      var gridView = gridControlLabels.MainView as GridView;
      if (gridView == null)
        return;

      IDataObject dataObject = Clipboard.GetDataObject();
      if (dataObject == null)
        return;

      string strPasteBuffer = dataObject.GetData(DataFormats.Text) as string;
      if (strPasteBuffer == null)
        return;

      if (gridView.FocusedRowHandle == GridControl.InvalidRowHandle) // Before MoveFirst, the list must be focused
        gridView.MoveFirst();

      List<GridColumn> visibleColumns = GetVisibleColumns(gridView);

      int pasteRowhandle = gridView.FocusedRowHandle;

      StringReader strReader = new StringReader(strPasteBuffer);
      bool isLastRow = false;
      try
      {
        gridView.BeginDataUpdate();
        string pasteRow = strReader.ReadLine();
        // Stops at the first empty line or at the end; e.g. with rows 0 to 2 and focus on 0, rows
        // 0, 1 and 2 are written, row 2 sets isLastRow, MoveNext cannot move further, and the next
        // pass breaks, so extra lines are ignored.
        while (pasteRow?.Length > 0)
        {
          string[] clipboardValues = pasteRow.Split('\t');

          object pasteValue = ParsePastedString(pasteRowhandle, visibleColumns[0], clipboardValues[0]);
          gridView.SetRowCellValue(pasteRowhandle, visibleColumns[0], pasteValue);

          gridView.MoveNext();
          pasteRowhandle = gridView.FocusedRowHandle;
          if (isLastRow)
          {
            break;
          }
          if (gridView.IsLastRow)
          {
            isLastRow = true;
          }

          pasteRow = strReader.ReadLine();
        }

        // Data updates are batched between BeginDataUpdate and EndDataUpdate, and EndDataUpdate
        // runs even if a parse or set throws.
        gridView.GridControl.RefreshDataSource();
      }
      finally
      {
        gridView.EndDataUpdate();
      }
    }

    /// <summary>
    /// Turns pasted text back into the type of the target cell's current value; a failed parse, or
    /// a type not listed, returns the raw string.
    /// </summary>
    private object ParsePastedString(int row, GridColumn column, string value)
    {
      var gridView = gridControlLabels.MainView as GridView;
      if (gridView == null)
        return value;

      try
      {
        object current = gridView.GetRowCellValue(row, column);
        if (current is string)
          return value;

        if (current is Enum)
        {
          int num;
          if (int.TryParse(value, out num))
            return Enum.ToObject(current.GetType(), num);
        }

        var named = current as EnumWithName;
        if (named != null)
        {
          int num;
          if (int.TryParse(value, out num))
            return named.CloneWithOtherEnum(num);
        }

        if (current is DynValueSettings)
          return DynValueSettings.TryParseForPaste(value);

        if (current is Color)
          return Color.FromArgb(int.Parse(value));

        if (current is UserString)
          return UserString.FromString(value);
      }
      catch (Exception)
      { }

      return value;
    }

    /// <summary>
    /// Clears the signal of every selected row instead of deleting the row, because each row is
    /// tied to a tick position; it does nothing without a focused data row.
    /// </summary>
    private void BtnRemoveItem_Click(object sender, EventArgs e)
    {
      var gridView = gridControlLabels.MainView as GridView;
      if (gridView == null)
        return;

      if (gridView.GetRow(gridView.FocusedRowHandle) == null)
        return;

      int focusedRow = gridView.FocusedRowHandle;

      // positions are fixed, however  positions entries should not be deleted only signals
      int[] selectedRows = gridView.GetSelectedRows();
      foreach (int row in selectedRows)
      {
        gridView.SetRowCellValue(row, colSignal, string.Empty);
        gridView.UnselectRow(row);
      }
    }

    /// <summary>
    /// Copies all settings into the controls; tick positions are recalculated first, since the axes
    /// and the grid depend on them.
    /// </summary>
    public void LoadProperties()
    {
      constructingOrLoading = true;

      // required because when reselecting a curve, the zoom factor changes, we must recalculate tick settings and relative positions
      AbManager.UpdateEntriesAndTicks(managerSettings.abSettings, managerSettings.acSettings, host, this.pquView);

      LoadXAxis();
      LoadYAxis();

      // Clamps stored axis indexes to the lists, e.g. XAxis 5 with 3 base axes becomes 2; an empty
      // list gives -1.
      if (settings.XAxis > cbxAxis.Items.Count - 1)
        settings.XAxis = cbxAxis.Items.Count - 1;
      cbxAxis.SelectedIndex = settings.XAxis;
      if (settings.YAxis > cbyAxis.Items.Count - 1)
        settings.YAxis = cbyAxis.Items.Count - 1;
      cbyAxis.SelectedIndex = settings.YAxis;

      // Style and fill combos are indexed directly by the enum values.
      cbStyle.SelectedIndex = (int)settings.CurveStyle;

      cbFill.SelectedIndex = (int)settings.FillStyle;
      trackbOpacity.Value = settings.Opacity;
      if ((settings.ColorIndex >= 0) && (settings.ColorIndex < resSettings.colorPool.Length))
      { cbColor.SelectedIndex = settings.ColorIndex; }

      if (settings.BarAutomaticType == BarAutomaticType.PixelsFixed)
      {
        radioPixelsFixed.Checked = true;
      }
      else if (settings.BarAutomaticType == BarAutomaticType.PixelsPercentage)
      {
        radioPixelsPerc.Checked = true;
      }
      else
      {
        radioPosRange.Checked = true;
      }

      numPixelsFixed.SetValue(settings.BarWidth);
      numPixelsPerc.SetValue(settings.BarWidthPercentage);
      numPositionRange.SetValue(settings.BarWidthPositionRange);

      numPenWidth.SetValue(settings.PenWidth);

      cbBarsStartFromZero.Checked = settings.BarsStartFromZero;

      UpdateTicknessLabel();

      trackbOpacity.Enabled = (settings.FillStyle == FillStyle.Trans);
      lbOpacity.Enabled = trackbOpacity.Enabled;
      tTOpacity.SetToolTip(trackbOpacity, trackbOpacity.Value + " " + Resources.PercentageAbbreviation);

      numDrawPosition.Value = settings.DrawPosition;

      gbOverview.Text = Resources.Curve + " '" + settings.Name + "'";
      tbChangeName.Text = settings.Name;


      // Any colouring other than none or overall limits selects the harmonic limits radio.
      if (settings.DynamicColors == DynamicColorType.None)
      {
        radioNoLimits.Checked = true;
      }
      else if (settings.DynamicColors == DynamicColorType.LimitsOverall)
      {
        radioOverallLimits.Checked = true;
      }
      else
      {
        radioHarmonicLimits.Checked = true;
      }


      comboPQU.ChannelId = settings.PQUSettings.Id;

      comboLimitType.SelectedItem = GetLimitTypeItem(settings.PQUSettings.LimitType);

      comboVector.ChannelId = settings.VectorID;

      // Builds the wrappers and, for PQU curves, the spectrum combos and row availability before
      // UpdateGrid rebinds the grid and UpdateVisibility lays it out.
      InitializeWrappedEntriesAndPQU();

      UpdateGrid();
      UpdateBaseAxisRangeLabels();

      UpdateVisibility();

      constructingOrLoading = false;
    }

    /// <summary>
    /// Falls back to NoLimits when nothing is selected.
    /// </summary>
    private LimitType GetCurrentLimitType()
    {
      EnumWithName<LimitType> item = this.comboLimitType.SelectedItem as EnumWithName<LimitType>;
      if (item != null)
      {
        return item.Value;
      }

      return LimitType.NoLimits;
    }

    /// <summary>
    /// Returns null when no item has that value, which clears the combo selection.
    /// </summary>
    private EnumWithName<LimitType> GetLimitTypeItem(LimitType limitType)
    {
      foreach (object o in comboLimitType.Items)
      {
        EnumWithName<LimitType> item = o as EnumWithName<LimitType>;
        if (item != null && item.Value == limitType)
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Copies the controls back into the settings and finally rebuilds the curve entries; the radio
    /// priority mirrors LoadProperties.
    /// </summary>
    public void SaveProperties()
    {
      settings.CurveStyle = (CurveStyle)cbStyle.SelectedIndex;

      settings.FillStyle = (FillStyle)cbFill.SelectedIndex;
      settings.Opacity = trackbOpacity.Value;
      settings.ColorIndex = cbColor.SelectedIndex;

      settings.BarAutomaticType = GetCurrentBarAutomaticType();

      settings.PenWidth = Convert.ToInt32(numPenWidth.Value);
      settings.BarWidth = Convert.ToInt32(numPixelsFixed.Value);
      settings.BarWidthPercentage = Convert.ToInt32(numPixelsPerc.Value);
      settings.BarWidthPositionRange = Convert.ToDouble(numPositionRange.Value);

      settings.BarsStartFromZero = cbBarsStartFromZero.Checked;

      settings.DrawPosition = (int)numDrawPosition.Value;
      
      settings.XAxis = cbxAxis.SelectedIndex;
      settings.YAxis = cbyAxis.SelectedIndex;

      if (radioNoLimits.Checked)
      {
        settings.DynamicColors = DynamicColorType.None;
      }
      else if (radioOverallLimits.Checked)
      {
        settings.DynamicColors = DynamicColorType.LimitsOverall;
      }
      else
      {
        settings.DynamicColors = DynamicColorType.PQULimits;
      }

      if (radioVector.Checked)
      {
        settings.VectorID = comboVector.ChannelId;
      }
      else
      {
        // With custom signals the vector id is cleared, since the per-row signals are set by hand.
        settings.VectorID = string.Empty; // signalIDs differ manually
      }

      // An empty name box keeps the previous name.
      if (!String.IsNullOrEmpty(tbChangeName.Text))
      {
        settings.Name = tbChangeName.Text;
      }
      // Module id and limit type are stored only for PQU curves, while the input, interval and
      // harmonic choices are stored whenever their combos have a selection.
      if (settings.PQUSettings.IsPQU)
      {
        settings.PQUSettings.Id = comboPQU.ChannelId;

        settings.PQUSettings.LimitType = GetCurrentLimitType();
      }

      EnumWithName<PQUInput> currentInput = comboInput.SelectedItem as EnumWithName<PQUInput>;
      if (currentInput != null)
      {
        settings.PQUSettings.Input = currentInput.Value;
      }
      EnumWithName<PQUAggregationIntervalType> currentInterval = comboInterval.SelectedItem as EnumWithName<PQUAggregationIntervalType>;
      if (currentInterval != null)
      {
        settings.PQUSettings.AggregationIntervalType = currentInterval.Value;
      }
      EnumWithName<PQUHarmonicTypeAndFunction> currentHarmonicType = comboHarmonicTypeAndFunction.SelectedItem as EnumWithName<PQUHarmonicTypeAndFunction>;
      if (currentHarmonicType != null)
      {
        settings.PQUSettings.HarmonicType = cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicType(currentHarmonicType.Value);
        settings.PQUSettings.Harmonics = cytaRio.Shared.PQU.EnumPQUUtility.IsHarmonic(currentHarmonicType.Value);
      }

      SaveEntries();
    }

    /// <summary>
    /// Rebuilds settings.CurveEntries from the wrappers, skipping wrappers without an entry.
    /// </summary>
    private void SaveEntries()
    {
      List<CurveEntry> entries = new List<CurveEntry>();
      foreach (CurveEntryWrapper sig in wrappedEntries)
      {
        if (sig.CurveEntry != null)
        {
          entries.Add(sig.CurveEntry);
        }
      }
      settings.CurveEntries = entries.ToArray();

      // add it only if it is really used (otherwise I risk adding it to "Curves", then change the Display1 to the GUI and then Curve would still show)!
      if (curveDropped && !managerSettings.acSettings.ItemSettingsList.Contains(settings))
      {
        managerSettings.acSettings.ItemSettingsList.Add(settings);
      }

      // For existing curves the tick list is recalculated, since the entries may have changed.
      if (!curveDropped)
      {
        // recalculate the tick list
        AbManager.UpdateEntriesAndTicks(managerSettings.abSettings, managerSettings.acSettings, host, this.pquView);
      }
    }

    /// <summary>
    /// Both are empty; changes are already written into the settings as they are made.
    /// </summary>
    public void CancelProperties()
    {
    }

    public void CloseProperties()
    {
    }

    /// <summary>
    /// The three combos are cleared and refilled, so any selection must be restored afterwards, as
    /// LoadSpectrumRelatedValuesFromSettings does.
    /// </summary>
    private void UpdatePQUComboBoxes()
    {
      UpdateInputComboBox();
      UpdateLevelComboBox();
      UpdateHarmonicTypeComboBox();
    }

    /// <summary>
    /// Lists each input that has harmonic info once, using the set to drop duplicates.
    /// </summary>
    private void UpdateInputComboBox()
    {
      if (pquInfo == null)
      {
        return;
      }

      comboInput.Items.Clear();
      var inputSet = new HashSet<PQUInput>();
      foreach (var info in pquInfo.GetHarmonicInfos(PQUInput.NotSet))
      {
        inputSet.Add(info.Input);
      }

      foreach (var input in inputSet)
      {
        var item = new EnumWithName<PQUInput>(input, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(input));
        comboInput.Items.Add(item);
      }
    }

    /// <summary>
    /// Lists each aggregation interval once; the FFT window entry gets a label built from the
    /// device grid frequency instead of the enum name.
    /// </summary>
    private void UpdateLevelComboBox()
    {
      if (pquInfo == null)
      {
        return;
      }

      comboInterval.Items.Clear();
      var intervalSet = new HashSet<PQUAggregationIntervalType>();
      foreach (var info in pquInfo.GetHarmonicInfos(PQUInput.NotSet))
      {
        intervalSet.Add(info.AggregationIntervalType);
      }
      PQUGridFrequency freq = pquInfo.DeviceInfo.GridFrequency;
      float customFreq = pquInfo.DeviceInfo.GridFrequencyCustomValue;

      foreach (var interval in intervalSet)
      {
        string display = (interval != PQUAggregationIntervalType.FFTWindow) ?
          cytaRio.Shared.EnumUtilityShared.GetStringByEnum(interval) :
          cytaRio.Shared.PQU.EnumPQUUtility.GetFFTWindowGUIString(freq, customFreq);
        var item = new EnumWithName<PQUAggregationIntervalType>(interval, display);
        comboInterval.Items.Add(item);
      }
    }

    /// <summary>
    /// For each harmonic type found (percent for relative infos, absolute otherwise) adds both an
    /// RMS and a peak item; e.g. only relative infos give Percent RMS and Percent peak.
    /// </summary>
    private void UpdateHarmonicTypeComboBox()
    {
      if (pquInfo == null)
      {
        return;
      }

      comboHarmonicTypeAndFunction.Items.Clear();
      var dict = new HashSet<PQUHarmonicType>();
      foreach (var info in pquInfo.GetHarmonicInfos(PQUInput.NotSet))
      {
        // for unexisting values we can use the opposite type anyway
        dict.Add(info.IsRelative ? PQUHarmonicType.Percent : PQUHarmonicType.Absolute);
      }

      foreach (var entry in dict)
      {
        // first create two types, one for rms and one from peak, but only if both are really existing in pquinfo
        PQUHarmonicTypeAndFunction typeRMS = cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicTypeAndFunction(entry, true);
        PQUHarmonicTypeAndFunction typePeak = cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicTypeAndFunction(entry, false);
        var itemRMS = new EnumWithName<PQUHarmonicTypeAndFunction>(typeRMS, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(typeRMS));
        var itemPeak = new EnumWithName<PQUHarmonicTypeAndFunction>(typePeak, cytaRio.Shared.EnumUtilityShared.GetStringByEnum(typePeak));
        comboHarmonicTypeAndFunction.Items.Add(itemRMS);
        comboHarmonicTypeAndFunction.Items.Add(itemPeak);
      }
    }

    /// <summary>
    /// Selects the item with the given value, falls back to the first item, and leaves an empty
    /// combo unchanged; the two overloads below do the same for their enums.
    /// </summary>
    private void SelectItem(ComboBox comboBox, PQUInput enumValue)
    {
      foreach (var item in comboBox.Items)
      {
        if (item is EnumWithName<PQUInput> && ((EnumWithName<PQUInput>)item).Value == enumValue)
        {
          comboBox.SelectedItem = item;
          return;
        }
      }
      if (comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[0];
      }
    }

    private void SelectItem(ComboBox comboBox, PQUAggregationIntervalType enumValue)
    {
      foreach (var item in comboBox.Items)
      {
        if (item is EnumWithName<PQUAggregationIntervalType> && ((EnumWithName<PQUAggregationIntervalType>)item).Value == enumValue)
        {
          comboBox.SelectedItem = item;
          return;
        }
      }
      if (comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[0];
      }
    }

    private void SelectItem(ComboBox comboBox, PQUHarmonicTypeAndFunction enumValue)
    {
      foreach (var item in comboBox.Items)
      {
        if (item is EnumWithName<PQUHarmonicTypeAndFunction> && ((EnumWithName<PQUHarmonicTypeAndFunction>)item).Value == enumValue)
        {
          comboBox.SelectedItem = item;
          return;
        }
      }
      if (comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[0];
      }
    }

    /// <summary>
    /// A left click on a column header, with the default cursor and a focused data row, starts
    /// fill-down from that row; other cursors, such as during resizing, are ignored.
    /// </summary>
    protected void View_MouseUp(object sender, MouseEventArgs e)
    {
      var view = sender as GridView;
      if (view == null || (e.Button != MouseButtons.Left) || Cursor.Current != Cursors.Default)
        return;

      GridHitInfo hi = view.CalcHitInfo(new Point(e.X, e.Y));
      if (hi.InColumn)
      {
        GridColumn column = hi.Column;
        int refRow = view.FocusedRowHandle;
        if (refRow == GridControl.InvalidRowHandle || view.IsNewItemRow(refRow) || view.IsGroupRow(refRow))
          return;
        HandleHeaderClicking(view, column, refRow);
      }
    }

    /// <summary>
    /// Fills the rows below the focused row from it: Enable copies its state, and Signal fills with
    /// the following analog channels of the same module or, failing that, repeats the same id.
    /// </summary>
    protected void HandleHeaderClicking(GridView view, GridColumn column, int refRow)
    {
      if (column.OptionsColumn.ReadOnly)
        return;

      var wrapper = view.GetRow(refRow) as CurveEntryWrapper;
      if (wrapper == null)
        return;

      // Fill Enable column so that everything below gets the same enable state!
      if (column == colEnable)
      {
        // Errors while setting values are swallowed, so the fill stops at the first failing row.
        object refValue = wrapper.Enabled;
        try
        {
          for (int i = refRow + 1; i < view.DataRowCount; i++)
            view.SetRowCellValue(i, column, refValue);
        }
        catch (System.Exception) { }
      }

      // Fill signal column below the column
      if (column == colSignal)
      {
        // if currently seleced cell has a valid channelID,
        // then we assume this is of the first in a list of channels,
        // which the user wants to fill down on
        int rest = view.DataRowCount - refRow - 1;
        if (rest <= 0)
          return;

        var channels = GetNextAnalogChannels(wrapper.SignalId);
        if (channels.Count > 0)
        {
          int c = Math.Min(channels.Count, rest);
          for (int i = 0; i < c; i++)
            view.SetRowCellValue(i + refRow + 1, column, channels[i]);

          for (int i = c; i < view.DataRowCount; i++)
            view.SetRowCellValue(i + refRow + 1, column, channels[channels.Count - 1]);
        }
        else
        {
          for (int i = refRow + 1; i < view.DataRowCount; i++)
            view.SetRowCellValue(i, column, wrapper.SignalId);
        }
      }
    }

    /// <summary>
    /// Returns the analog channels of the signal's module that follow it in the provider's order;
    /// missing services or a signal not in the list give an empty list.
    /// </summary>
    public List<string> GetNextAnalogChannels(string signalId)
    {
      var ret = new List<string>();
      var provider = host.GetService(typeof(qualelia.Client.Data.IModuleChannelsProvider)) as qualelia.Client.Data.IModuleChannelsProvider;
      var cip = host.GetService(typeof(qualelia.Client.Data.IModuleNumberProvider)) as qualelia.Client.Data.IModuleNumberProvider;
      if (provider == null || cip == null)
        return ret;

      int moduleNO = cip.GetModuleNumber(signalId);
      var analogChannels = provider.GetAnalogChannels(moduleNO, true);
      int n = analogChannels.IndexOf(signalId);
      if (n < 0)
        return ret;

      for (var i = n + 1; i < analogChannels.Count; i++)
        ret.Add(analogChannels[i]);
      
      return ret;
    }

    /// <summary>
    /// Shades ordinary curves: unavailable rows are painted plain and not drawn further, Label and
    /// Position cells are shaded, and cells past the tick count are shaded darker with placeholder
    /// text; dropped curves are drawn normally.
    /// </summary>
    protected void CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      var view = gridControlLabels.MainView as GridView;
      if (view == null)
        return;

      var wrapper = view.GetRow(e.RowHandle) as CurveEntryWrapper;
      if (wrapper == null)
        return;

      if (curveDropped)
      { // not editable
        return;
      }

      if (!settings.IsPQU)
      {
        bool mark = false;
        bool canEdit = false;
        if (!wrapper.Available)
        {
          mark = true;
          e.Handled = true;
        }
        else
        {
          int baseAxisIndex = cbxAxis.SelectedIndex;
          if (baseAxisIndex >= 0 && baseAxisIndex < managerSettings.abSettings.AxisSettingsList.Count)
          {
            int tickCount = managerSettings.abSettings.AxisSettingsList[baseAxisIndex].TickList.ticks.Count;

            if (e.Column != colSignal)
            { // Position / Label column
              mark = true;

              // E.g. with 4 ticks, rows 4 and up show the new-tick name and "?", as does the
              // new-item row once the data rows already cover all ticks.
              if (e.RowHandle >= tickCount || (view.IsNewItemRow(e.RowHandle) && view.DataRowCount >= tickCount))
              { // unused entry (grey area) / New item row
                canEdit = true;

                if (e.Column == colLabel)
                {
                  e.DisplayText = Resources.NewTickName;
                }
                else if (e.Column == colPosition)
                {
                  e.DisplayText = "?";
                }
                else
                {
                  e.Handled = true;
                }
              }
            }
          }
        }

        if (mark)
        {
          // highlight
          Rectangle r = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
          e.Graphics.FillRectangle(canEdit ? SystemBrushes.ControlDark : SystemBrushes.Control, r);
        }
      }

      // Negative limit values are displayed as 0.
      if (e.Column == colLimits && e.CellValue is double && (double)e.CellValue < 0)
      {
        e.DisplayText = "0";
      }
    }


    /// <summary>
    /// Blocks editing on unavailable rows and in the Harmonic and Limit columns, which hold derived
    /// values.
    /// </summary>
    protected void ShowingEditor(object sender, CancelEventArgs e)
    {
      var view = gridControlLabels.MainView as GridView;
      if (view == null)
        return;

      var wrapper = view.GetRow(view.FocusedRowHandle) as CurveEntryWrapper;
      if (wrapper != null)
      {
        if (!wrapper.Available)
        {
          e.Cancel = true; // not applicable, grey area
        }
        if (view.FocusedColumn == colHarmonic || view.FocusedColumn == colLimits)
        {
          e.Cancel = true; // not editable
        }
      }
    }

    /// <summary>
    /// Rebuilds the wrappers from the settings; ordinary curves first pull signals from the vector,
    /// PQU curves get limits and combo values and then row availability.
    /// </summary>
    private void InitializeWrappedEntriesAndPQU()
    {
      bool isPQU = settings.IsPQU;

      wrappedEntries.Clear();

      if (!isPQU)
      {
        SynchronizeVectorCurveEntries();

        foreach (var entry in settings.CurveEntries)
        {
          wrappedEntries.Add(new CurveEntryWrapper(entry, null));
        }
      }
      else
      {
        // This local holds the PQU settings and hides the field, so the curve settings are reached
        // through this.settings below.
        var settings = this.settings.PQUSettings;
        var pquSpectrumInfo = pquInfo as PQUSpectrumRelatedModuleInfo;

        double[] limits = ItemCurve.GetLimits(settings.Harmonics, settings.HarmonicType == PQUHarmonicType.Percent, settings.Input, settings.AggregationIntervalType, pquSpectrumInfo);

        // Only PQU entries are wrapped; other entry types are dropped from the grid.
        foreach (var entry in this.settings.CurveEntries)
        {
          var pquEntry = entry as CurveEntryPQU;
          if (pquEntry != null)
          {
            var wrapper = new CurveEntryWrapper(pquEntry, limits);

            wrappedEntries.Add(wrapper);
          }
        }



        // A dropped curve takes its combo values from the module info and dragged ids, an existing
        // one from its stored settings.
        if (curveDropped)
        {
          LoadSpectrumRelatedValuesFromInfo(pquInfo);
        }
        else
        {
          LoadSpectrumRelatedValuesFromSettings();
        }

        comboPQU.ChannelId = this.settings.PQUSettings.Id;
        
        UpdateGridRowAvailability(curveDropped);
      }
    }

    /// <summary>
    /// Finds the harmonic info matching the dragged ids, trying RMS first and then peak, and on
    /// success writes input, interval and type into the settings before filling the combos.
    /// </summary>
    private void LoadSpectrumRelatedValuesFromInfo(cytaRio.Shared.PQU.PQUInfo pquInfo)
    {
      if (pquInfo != null)
      {
        PQUHarmonicTypeAndFunction harmonicType = PQUHarmonicTypeAndFunction.AbsoluteRMS;
        PQUFunctionHarmonicInfo item = null;

        valid = AcManager.LoadHarmonicInfo(pquInfo, dragIds, true, ref harmonicType, ref item);
        // if rms is not valid, also try with peak
        if (!valid)
        {
          valid = AcManager.LoadHarmonicInfo(pquInfo, dragIds, false, ref harmonicType, ref item);
        }

        if (valid)
        {
          settings.PQUSettings.Input = item.Input;
          settings.PQUSettings.AggregationIntervalType = item.AggregationIntervalType;
          settings.PQUSettings.HarmonicType = cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicType(harmonicType);
          settings.PQUSettings.Harmonics = cytaRio.Shared.PQU.EnumPQUUtility.IsHarmonic(harmonicType);



          LoadSpectrumRelatedValuesFromSettings();
        }
      }
    }

    /// <summary>
    /// Rebuilds the PQU combos and selects the stored values; a value not in a combo selects its
    /// first item.
    /// </summary>
    private void LoadSpectrumRelatedValuesFromSettings()
    {
      UpdatePQUComboBoxes();
      SelectItem(comboInput, settings.PQUSettings.Input);
      SelectItem(comboInterval, settings.PQUSettings.AggregationIntervalType);
      SelectItem(comboHarmonicTypeAndFunction, settings.PQUSettings.HarmonicTypeAndFunction);
    }
    
    /// <summary>
    /// Works only when there is one row per PQU harmonic and all three combos have a selection.
    /// </summary>
    private void UpdateGridRowAvailability(bool curveDropped)
    {
      if (pquInfo == null || wrappedEntries.Count != ItemCurve.NrHarmonicsPQU)
      {
        return;
      }

      var modulesToActivate = new List<int>();
      // For dropped curves, collects the module numbers of dropped module ids so their rows can be
      // enabled.
      if (curveDropped)
      {
        foreach (string dropId in dragIds)
        {
          var cip = host.GetService(typeof(qualelia.Client.Data.IChannelIdParser)) as qualelia.Client.Data.IChannelIdParser;
          if (cip != null && cip.GetChannelType(dropId) == qualelia.Client.Data.ChannelType.Module)
          {
            int modulenr = AcManager.GetModuleNrOfId(dropId, host);
            if (modulenr >= 0)
            {
              modulesToActivate.Add(modulenr);
            }
          }
        }
      }

      var input = comboInput.SelectedItem as EnumWithName<PQUInput>;
      if (input == null)
        return;
      var interval = comboInterval.SelectedItem as EnumWithName<PQUAggregationIntervalType>;
      if (interval == null)
        return;
      var harmonicType = comboHarmonicTypeAndFunction.SelectedItem as EnumWithName<PQUHarmonicTypeAndFunction>;      
      if (harmonicType == null)
        return;

      var enumInput = input.Value;
      var enumInterval = interval.Value;
      var enumHarmonicType = cytaRio.Shared.PQU.EnumPQUUtility.GetHarmonicType(harmonicType.Value);
      var harmonics = cytaRio.Shared.PQU.EnumPQUUtility.IsHarmonic(harmonicType.Value);

      var harmonicInfos = pquInfo.GetHarmonicInfos(enumInput);

      // default - all rows are unavailable

      for (int i = 0; i < Math.Min(wrappedEntries.Count, ItemCurve.NrHarmonicsPQU); i++)
      {
        wrappedEntries[i].Available = false;
      }

      // find suitable rows and rows for modules that have to be activated

      foreach (var info in harmonicInfos)
      {
        // An info matches when its relative flag, input and interval equal the combo choices.
        if ((info.IsRelative == (enumHarmonicType == PQUHarmonicType.Percent)) &&
            (info.Input == enumInput) &&
            (info.AggregationIntervalType == enumInterval))
        {
          for (int i = 0; i < ItemCurve.NrHarmonicsPQU; i++)
          {
            CurveEntryWrapper entry = wrappedEntries[i];

            // is entry available?
            if (info.IsAvailable(!harmonics, false, i))
            {
              var ids = info.GetIds(!harmonics, false, i);
              // The first matching info sets the signal id, using the last id in its list; later
              // matches only update the phase id.
              if (!entry.Available)
              {
                entry.Available = true;
                entry.SignalId = ids[ids.Count - 1];
              }

              var idsPhase = info.GetIds(!harmonics, true, i);
              if (idsPhase.Count > 0)
              {
                entry.SignalIdPhase = idsPhase[idsPhase.Count - 1];
              }
              else
              {
                entry.SignalIdPhase = string.Empty;
              }

              // Rows are enabled for a dropped curve when their module was dropped or one of their
              // ids was dragged.
              if (curveDropped)
              {
                if (modulesToActivate.Contains(info.CalcInfo.ModuleNr)) // activate module
                { entry.Enabled = true; }
                if (Intersects(dragIds, ids)) // activate signal
                { entry.Enabled = true; }
              }
            }

            var gridInfo = pquInfo.GetGridInfo();
            if (gridInfo != null)
            {
              foreach (var wrapper in wrappedEntries)
              {
                wrapper.VoltageLevel = gridInfo.VoltageLevel;
              }
            }
          }
        }
      }

      // Limits come from the current combo selections, so they follow a user change before it is
      // saved.
      if (wrappedEntries != null)
      {
        var limits = ItemCurve.GetLimits(GetHarmonics(), GetCurrentHarmonicType() == PQUHarmonicType.Percent, GetCurrentInput(),
          GetCurrentAggregationIntervalType(), pquInfo as PQUSpectrumRelatedModuleInfo);
        for (int i = 0; i < wrappedEntries.Count; i++)
        {
          var wrapper = wrappedEntries[i];
          if (wrapper != null)
          {
            wrapper.Limits = limits;
          }
        }
      }

      gridControlLabels.RefreshDataSource();
    }

    /// <summary>
    /// True when any item of l1 is in l2; an empty l1 gives false.
    /// </summary>
    private bool Intersects(List<string> l1, List<string> l2)
    {
      for (int i = 0; i < l1.Count; i++)
        if (l2.Contains(l1[i]))
          return true;

      return false;
    }

    /// <summary>
    /// Appends a base axis so the dialog can edit it by its index; on OK the axis lists are
    /// reloaded and the new axis selected, on cancel the placeholder is removed again.
    /// </summary>
    private void btnAddXAxis_Click(object sender, EventArgs e)
    {
      managerSettings.abSettings.AxisSettingsList.Add(new AxisBaseSettings(managerSettings.abSettings.AxisSettingsList.Count + 1, false));

      FormNewAxis newAxis = new FormNewAxis(managerSettings, managerSettings.abSettings.AxisSettingsList.Count - 1, null, FormNewAxis.SettingsType.BaseAxis, pquView);
      newAxis.ShowDialog(this);

      if (newAxis.DialogResult == DialogResult.OK)
      {
        managerSettings = newAxis.MngrSettings;

        this.Invalidate();

        cbxAxis.DataSource = null;
        cbxAxis.Items.Clear();

        LoadXAxis();
        LoadYAxis();

        cbxAxis.SelectedIndex = managerSettings.abSettings.AxisSettingsList.Count - 1;
      }
      else
      {
        managerSettings.abSettings.AxisSettingsList.RemoveAt(managerSettings.abSettings.AxisSettingsList.Count - 1);
      }
    }

    /// <summary>
    /// Same flow as btnAddXAxis_Click for a value axis.
    /// </summary>
    private void btnAddYAxis_Click(object sender, EventArgs e)
    {
      managerSettings.acSettings.AxisSettingsList.Add(new AxisValueSettings(managerSettings.acSettings.AxisSettingsList.Count + 1));

      var newAxis = new FormNewAxis(managerSettings, managerSettings.acSettings.AxisSettingsList.Count - 1, host, FormNewAxis.SettingsType.ValueAxis, pquView);
      newAxis.ShowDialog(this);

      if (newAxis.DialogResult == DialogResult.OK)
      {
        managerSettings = newAxis.MngrSettings;
        
        this.Invalidate();

        cbyAxis.DataSource = null;
        cbyAxis.Items.Clear();

        LoadXAxis();
        LoadYAxis();

        cbyAxis.SelectedIndex = managerSettings.acSettings.AxisSettingsList.Count - 1;
      }
      else
      {
        managerSettings.acSettings.AxisSettingsList.RemoveAt(managerSettings.acSettings.AxisSettingsList.Count - 1);
      }
    }

    /// <summary>
    /// Resetting DataSource to null first forces the combo to rebind to the current list; the
    /// stored index is clamped to the item count.
    /// </summary>
    private void LoadXAxis()
    {
      cbxAxis.DataSource = null;
      cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;

      if (settings.XAxis > cbxAxis.Items.Count - 1)
        settings.XAxis = cbxAxis.Items.Count - 1;
      cbxAxis.SelectedIndex = settings.XAxis;
    }

    private void LoadYAxis()
    {
      cbyAxis.DataSource = null;
      cbyAxis.DataSource = managerSettings.acSettings.AxisSettingsList;

      if (settings.YAxis > cbyAxis.Items.Count - 1)
        settings.YAxis = cbyAxis.Items.Count - 1;
      cbyAxis.SelectedIndex = settings.YAxis;
    }




    /// <summary>
    /// Paints the pool colour of the item's index, inset 2 pixels on each side.
    /// </summary>
    internal void cbColor_DrawItem(object sender, DrawItemEventArgs e)
    {
      if (e.Index < 0 || e.Index >= resSettings.colorPool.Length)
        return;

      using (Brush pb = new SolidBrush(resSettings.colorPool[e.Index]))
        e.Graphics.FillRectangle(pb, Rectangle.Inflate(e.Bounds, -2, -2));
    }

    private void cbColor_SelectedIndexChanged(object sender, EventArgs e)
    {
      settings.ColorIndex = cbColor.SelectedIndex;
    }

    /// <summary>
    /// Leaving the control saves, so edits survive a switch that does not call UnSelected.
    /// </summary>
    private void ControlCurves_Leave(object sender, EventArgs e)
    {
      this.SaveProperties();
    }

    private void tbChangeName_TextChanged(object sender, EventArgs e)
    {
      settings.Name = tbChangeName.Text;
      // Ampersands are doubled so the group box shows them instead of treating them as mnemonic
      // markers.
      gbOverview.Text = Resources.Curve + " '" + settings.Name.Replace("&", "&&") + "'";
      FDPropertiesForm pForm = this.ParentForm as FDPropertiesForm;
      if (pForm != null)
      {
        pForm.UpdateItemNameOfSelectedNode();
      }
    }

    /// <summary>
    /// The range label follows the selection even during loading; only a user change stores the
    /// axis, recalculates the ticks and rebuilds the grid.
    /// </summary>
    private void cbxAxis_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateBaseAxisRangeLabels();

      if (constructingOrLoading)
      {
        return;
      }

      // should only update when actively changed, not automatically
      if (cbxAxis.SelectedIndex != settings.XAxis)
      {
        settings.XAxis = cbxAxis.SelectedIndex;
      }

      // required because when reselecting a curve, the zoom factor changes, we must recalculate tick settings and relative positions
      AbManager.UpdateEntriesAndTicks(managerSettings.abSettings, managerSettings.acSettings, host, this.pquView);

      // Update grid control to new base axis configuration
      UpdateGrid();
    }

    /// <summary>
    /// Shows the manual range of the selected base axis, but only for curves that were not dropped.
    /// </summary>
    private void UpdateBaseAxisRangeLabels()
    {
      lbRange.Visible = !curveDropped;

      if (!curveDropped)
      {
        int currentIndex = cbxAxis.SelectedIndex;
        if (currentIndex >= 0)
        {
          var baseAxisSettings = managerSettings.abSettings.AxisSettingsList[currentIndex];
          lbRange.Text = string.Format(Resources.Range, baseAxisSettings.ManualMin, baseAxisSettings.ManualMax);
        }
      }
    }

    private void channelChanged(object sender, EventArgs e)
    {
      var view = gridControlLabels.MainView as GridView;
    }

    private void cbStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      settings.CurveStyle = (CurveStyle)cbStyle.SelectedIndex;
      UpdateTicknessLabel();
    }

    private void numDrawPosition_ValueChanged(object sender, EventArgs e)
    {
      settings.DrawPosition = (int)numDrawPosition.Value;

      FDPropertiesForm pForm = this.ParentForm as FDPropertiesForm;
      if (pForm != null)
      {
        pForm.UpdateItemNameOfSelectedNode();
      }
    }

    /// <summary>
    /// Opacity only applies to the third fill style, transparent.
    /// </summary>
    private void cbFill_SelectedIndexChanged(object sender, EventArgs e)
    {
      bool enable = (cbFill.SelectedIndex == 2); // transparent
      trackbOpacity.Enabled = enable;
      lbOpacity.Enabled = enable;
    }

    /// <summary>
    /// Snaps the value to the tick spacing; e.g. 84 gives 8.4, rounded to 8, so 80, and 85 gives
    /// 8.5, rounded to even 8, so also 80.
    /// </summary>
    private void trackbOpacity_Scroll(object sender, EventArgs e)
    {
      int factor = Convert.ToInt32(Math.Round((double)trackbOpacity.Value / trackbOpacity.TickFrequency));
      trackbOpacity.Value = factor * trackbOpacity.TickFrequency;

      string s = trackbOpacity.Value.ToString() + " " + Resources.PercentageAbbreviation;
      tTOpacity.SetToolTip(trackbOpacity, s);
    }

    public IItemSettings ItemSettings
    {
      get { return settings; }
    }

    /// <summary>
    /// Each radio handler sets the other radio to the opposite state; that assignment fires the
    /// other handler, so UpdateVisibility runs twice per switch.
    /// </summary>
    private void radioVector_CheckedChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
      {
        return;
      }

      radioCustomSignals.Checked = !radioVector.Checked;
      UpdateVisibility();
    }

    private void radioCustomSignals_CheckedChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
      {
        return;
      }

      radioVector.Checked = !radioCustomSignals.Checked;
      UpdateVisibility();
    }

    private void UpdateNewItemRowPosition()
    {
      var view = gridControlLabels.MainView as GridView;
      if (view != null)
      {
        if (curveDropped)
        {
          view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
        }
        else
        {
          view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
        }
      }
    }

    private void comboInput_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
        return;
      UpdateGridAfterComboChange();
    }

    private void comboInterval_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
        return;
      UpdateGridAfterComboChange();
    }

    private void comboHarmonicType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (constructingOrLoading)
        return;
      UpdateGridAfterComboChange();
    }

    /// <summary>
    /// Recomputes availability and limits, rebuilds the wrappers from the settings, then refreshes
    /// columns and panels.
    /// </summary>
    private void UpdateGridAfterComboChange()
    {
      UpdateGridRowAvailability(false);
      UpdateGrid();
      UpdateVisibility();
    }

    /// <summary>
    /// An accepted limits dialog selects overall limits, whose CheckedChanged then enables this
    /// button.
    /// </summary>
    private void btnConfigureOverallLimits_Click(object sender, EventArgs e)
    {
      var frm = new FormLimits(host, settings, managerSettings);
      frm.ShowDialog(this);
      bool dialogOk = (frm.DialogResult == DialogResult.OK);
      frm.Dispose();

      if (dialogOk)
      {
        radioOverallLimits.Checked = true; // applying settings make limits dynamic :)
      }
    }

    private void btnConfigureHarmonicLimits_Click(object sender, EventArgs e)
    {
      var frm = new FormHarmonicLimits(host, settings, managerSettings);
      frm.ShowDialog(this);
      bool dialogOk = (frm.DialogResult == DialogResult.OK);
      frm.Dispose();

      if (dialogOk)
      {
        radioHarmonicLimits.Checked = true; // applying settings make limits dynamic :)
      }
    }

    /// <summary>
    /// Editing a bar width value selects its matching width mode, except while loading, so loaded
    /// values do not override the stored mode.
    /// </summary>
    private void numPixelsFixed_ValueChanged(object sender, EventArgs e)
    {
      if (!constructingOrLoading)
      {
        radioPixelsFixed.Checked = true;
      }
    }

    private void numPixelsPerc_ValueChanged(object sender, EventArgs e)
    {
      if (!constructingOrLoading)
      {
        radioPixelsPerc.Checked = true;
      }
    }

    private void numPositionRange_ValueChanged(object sender, EventArgs e)
    {
      if (!constructingOrLoading)
      {
        radioPosRange.Checked = true;
      }
    }

    private void radioOverallLimits_CheckedChanged(object sender, EventArgs e)
    {
      UpdateRadioButtonVisibility();
    }

    /// <summary>
    /// The harmonic radio refreshes on Click, while the overall radio refreshes on CheckedChanged.
    /// </summary>
    private void radioHarmonicLimits_Click(object sender, EventArgs e)
    {
      UpdateRadioButtonVisibility();
    }

    /// <summary>
    /// Each configure button is enabled only while its radio is checked; harmonic limits are hidden
    /// for non-PQU curves.
    /// </summary>
    private void UpdateRadioButtonVisibility()
    {
      btnConfigureOverallLimits.Enabled = radioOverallLimits.Checked;
      btnConfigureHarmonicLimits.Enabled = radioHarmonicLimits.Checked;

      if (!settings.IsPQU)
      {
        btnConfigureHarmonicLimits.Visible = false;
        radioHarmonicLimits.Visible = false;
      }
    }
  }
}
