/*
 * Extends the base sub-module control for PQU modules with a link panel under the property grid
 * and one tab per supported PQU standard. InitControlCollection binds the editor handlers,
 * re-subscribes NewStandardAdded, runs the base initialization and then builds the tabs. The tabs
 * live in a dictionary sorted by standard: AddMissingStandards brings it in line with the module's
 * standard settings, and InitTabs makes the tab control match it after the first page. Grid edits
 * to standards, currents or mains signalling, and newly added standards, rebuild the tabs, and two
 * helpers find a named grid row through reflection and expand it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Validation;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu;

internal class PaduSitSubModuleControl : IoManager.PaduSitSubModuleControl
{
    /// <summary>
    /// Layout sizes in pixels for the link panel, its margins and the two link labels.
    /// </summary>
    private static int LINKPANEL_HEIGHT = 50;

    private static int PANEL_SEP = 10;

    private static int LINKLABEL_HEIGHT = 12;

    private static int LINKLABEL_SEP = 5;

    private LinkLabel createProfilesLinkLabel;

    private LinkLabel visualizeEffectiveFrequenciesLinkLabel;

    private PaduLinkPanel linkAddedConfigurationPanel;

    /// <summary>
    /// Holds one page per supported standard, sorted by enum key so that InitTabs lays the pages
    /// out in that order. Pages of standards that stop being supported are removed and disposed.
    /// </summary>
    private SortedDictionary<PQUStandard, TabPageEx> tabpages;

    public PquModuleInfo? CpquSignal => Instance as PquModuleInfo;

    public PaduSitSubModuleControl()
    {
        tabpages = new SortedDictionary<PQUStandard, TabPageEx>();
        assignControls();
    }

    /// <summary>
    /// Detaches from the module's NewStandardAdded event after base disposal, so the module keeps
    /// no handler pointing at this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (this.Instance != null)
        {
            RemoveEvent(Instance as PquModuleInfo);
        }
    }

    private void assignControls()
    {
        // Shrinks the grid by the panel height plus a separator above and below, 50 + 2 × 10 = 70
        // pixels, so a 400-pixel grid becomes 330; the result never drops below zero.
        pg.Height = Math.Max(0, pg.Height - (LINKPANEL_HEIGHT + 2 * PANEL_SEP));
        linkAddedConfigurationPanel = new PaduLinkPanel();
        linkAddedConfigurationPanel.Height = LINKPANEL_HEIGHT;
        linkAddedConfigurationPanel.Width = pg.Width;
        linkAddedConfigurationPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        linkAddedConfigurationPanel.BackColor = SystemColors.Control;
        linkAddedConfigurationPanel.BorderColor = SystemColors.ControlDark;
        ((Control)generalPage).Controls.Add(linkAddedConfigurationPanel);
        // Placed one separator below the shrunken grid and anchored bottom-left.
        linkAddedConfigurationPanel.Location = new Point(pg.Left, pg.Bottom + PANEL_SEP);
        createProfilesLinkLabel = new LinkLabel();
        createProfilesLinkLabel.AutoSize = true;
        createProfilesLinkLabel.ImeMode = ImeMode.NoControl;
        createProfilesLinkLabel.Text = IOManagerResources.AddMeasurementProfiles;
        // The link area spans the whole text, so every character is clickable.
        createProfilesLinkLabel.LinkArea = new LinkArea(0, createProfilesLinkLabel.Text.Length);
        createProfilesLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
        createProfilesLinkLabel.Width = Math.Max(0, pg.Width - 10);
        createProfilesLinkLabel.Height = LINKLABEL_HEIGHT;
        createProfilesLinkLabel.TabIndex = 0;
        createProfilesLinkLabel.TabStop = true;
        createProfilesLinkLabel.UseCompatibleTextRendering = true;
        createProfilesLinkLabel.LinkClicked += onLinkAddMeasurementProfiles;
        visualizeEffectiveFrequenciesLinkLabel = new LinkLabel();
        visualizeEffectiveFrequenciesLinkLabel.AutoSize = true;
        visualizeEffectiveFrequenciesLinkLabel.ImeMode = ImeMode.NoControl;
        visualizeEffectiveFrequenciesLinkLabel.Text = IOManagerResources.VisualizeEffectiveCellMonitorFrequencies;
        visualizeEffectiveFrequenciesLinkLabel.LinkArea = new LinkArea(0, visualizeEffectiveFrequenciesLinkLabel.Text.Length);
        visualizeEffectiveFrequenciesLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
        visualizeEffectiveFrequenciesLinkLabel.Width = Math.Max(0, pg.Width - 10);
        visualizeEffectiveFrequenciesLinkLabel.Height = LINKLABEL_HEIGHT;
        visualizeEffectiveFrequenciesLinkLabel.TabIndex = 0;
        visualizeEffectiveFrequenciesLinkLabel.TabStop = true;
        visualizeEffectiveFrequenciesLinkLabel.UseCompatibleTextRendering = true;
        visualizeEffectiveFrequenciesLinkLabel.LinkClicked += onLinkVisualize;
        linkAddedConfigurationPanel.Controls.Add(createProfilesLinkLabel);
        linkAddedConfigurationPanel.Controls.Add(visualizeEffectiveFrequenciesLinkLabel);
        // Centres both labels vertically: (50 − 2 × 12 − 5) / 2 = 10 with integer division, so the
        // first label sits at y = 10 and the second at 10 + 12 + 5 = 27.
        int num = Math.Max(0, LINKPANEL_HEIGHT - 2 * LINKLABEL_HEIGHT - LINKLABEL_SEP) / 2;
        createProfilesLinkLabel.Location = new Point(5, num);
        visualizeEffectiveFrequenciesLinkLabel.Location = new Point(5, num + LINKLABEL_HEIGHT + LINKLABEL_SEP);
    }

    private void onLinkAddMeasurementProfiles(object? sender, LinkLabelLinkClickedEventArgs e)
    {
        if (Instance is PquModuleInfo moduleInfo)
        {
            // Opens the profile dialog on the module's updated profile set with no current
            // profile; its selected profile is not read here.
            CustomSignalsDlg customSignalsDlg = new CustomSignalsDlg(moduleInfo.PduControl.UpdatedMeasurementProfiles, false, null);
            customSignalsDlg.StartPosition = FormStartPosition.CenterParent;
            customSignalsDlg.ShowDialog(this);
            customSignalsDlg.Dispose();
        }
    }

    private void onLinkVisualize(object? sender, LinkLabelLinkClickedEventArgs e)
    {
        PquModuleInfo moduleInfo = Instance as PquModuleInfo;
        if (moduleInfo == null)
        {
            return;
        }

        // The dialog is built from the module's CellularMonitorBasedOnMeasurementBridge value.
        VisualizeBridgesAndFrequenciesDlg visualizeBridgesAndFrequenciesDlg = new VisualizeBridgesAndFrequenciesDlg(moduleInfo.CellularMonitorBasedOnMeasurementBridge);
        visualizeBridgesAndFrequenciesDlg.StartPosition = FormStartPosition.CenterParent;
        visualizeBridgesAndFrequenciesDlg.ShowDialog(this);
        visualizeBridgesAndFrequenciesDlg.Dispose();
    }

    public override void InitControlCollection(object obj, object module)
    {
        // Binds all three editor handlers to this control, and the settings and signals handlers
        // also to the grid, before the base loads the object.
        PquSettingsEditor.Handler = new PquSettingsEditorHandler(pg, this);
        PquSignalsEditor.Handler = new PquSignalsEditorHandler(pg, this);
        PquModuleEditor.Handler = new PquModuleEditorHandler(this);
        PquModuleInfo moduleInfo = Instance as PquModuleInfo;
        // Detaching before the base call and attaching in OnNewPQUInfo afterwards means repeated
        // initialization of the same module still leaves a single NewStandardAdded subscription.
        RemoveEvent(moduleInfo);
        base.InitControlCollection(obj, module);
        OnNewPQUInfo();
        InitTabs();
    }

    private void OnNewPQUInfo()
    {
        PquModuleInfo info = Instance as PquModuleInfo;
        if (info == null)
        {
            return;
        }

        info.NewStandardAdded += OnNewStandardAdded;
    }

    private void RemoveEvent(PquModuleInfo? info)
    {
        if (info == null)
        {
            return;
        }

        info.NewStandardAdded -= OnNewStandardAdded;
    }

    /// <summary>
    /// Makes the tab control hold the dictionary's pages in key order starting at index 1, leaving
    /// index 0 alone. Example: tabs [first, A, C] with pages {A, B, C}: A is already at 1, B is
    /// missing and is inserted at 2, C ends at 3, and nothing trails.
    /// </summary>
    public void InitTabs()
    {
        AddMissingStandards();
        int num = 1;
        foreach (KeyValuePair<PQUStandard, TabPageEx> tabpage in tabpages)
        {
            PQUStandard key = tabpage.Key;
            TabPageEx value = tabpage.Value;
            int num2 = tabControl.TabPages.IndexOf(value);
            if (num2 != num)
            {
                // A page found at the wrong index is moved rather than added twice.
                if (num2 >= 0)
                {
                    tabControl.TabPages.RemoveAt(num2);
                }

                tabControl.TabPages.Insert(num, value);
            }

            num++;
        }

        // Removes every tab past the last dictionary page; e.g. tabs [first, A, B] with pages {A}
        // lose B at index 2.
        for (int num3 = tabControl.TabPages.Count - 1; num3 >= num; num3--)
        {
            tabControl.TabPages.RemoveAt(num3);
        }
    }

    /// <summary>
    /// Besides adding pages for newly supported standards, drops and disposes the pages of
    /// unsupported ones and reinitializes the panel of every supported standard, new or existing.
    /// </summary>
    private void AddMissingStandards()
    {
        PquModuleInfo moduleInfo = CpquSignal;
        if (moduleInfo == null)
        {
            return;
        }

        foreach (KeyValuePair<PQUStandard, PQUStandardSettingsBasedOnInformation> item in moduleInfo.HelperPQUStandardSettings.Settings)
        {
            PQUStandard key = item.Key;
            PQUStandardSettingsBasedOnInformation value = item.Value;
            // Leaves value2 null when the standard has no page yet.
            tabpages.TryGetValue(key, out var value2);
            if (!value.IsSupported())
            {
                if (value2 != null)
                {
                    tabpages.Remove(key);
                    value2.Dispose();
                }

                continue;
            }

            PaduSitPQUSettingsControl paduSitPQUSettingsControl;
            if (value2 == null)
            {
                string standardString = EnumHelper.GetLocalizedDescription(key);
                paduSitPQUSettingsControl = new PaduSitPQUSettingsControl();
                int imageIndex = -1;
                value2 = new TabPageEx(standardString, paduSitPQUSettingsControl, imageIndex);
                tabpages[key] = value2;
            }
            else
            {
                paduSitPQUSettingsControl = GetPanel(value2);
            }

            // GetPanel gives null when the page's control is not a PaduSitPQUSettingsControl, so
            // such a page is kept but not initialized.
            if (paduSitPQUSettingsControl != null)
            {
                paduSitPQUSettingsControl.Init(this, key);
            }
        }
    }

    /// <summary>
    /// Reinitializes the settings panel of every tracked standard without changing which tabs
    /// exist.
    /// </summary>
    public void RefreshAllPanels()
    {
        foreach (KeyValuePair<PQUStandard, TabPageEx> tabpage in tabpages)
        {
            TabPageEx value = tabpage.Value;
            PQUStandard key = tabpage.Key;
            GetPanel(value).Init(this, key);
        }
    }

    /// <summary>
    /// Returns null when no page exists for the standard or when its control is of another type.
    /// </summary>
    private PaduSitPQUSettingsControl GetPanel(PQUStandard std)
    {
        if (!tabpages.TryGetValue(std, out var value))
        {
            return null;
        }

        return ((Crownwood.DotNetMagic.Controls.TabPage)value).Control as PaduSitPQUSettingsControl;
    }

    private PaduSitPQUSettingsControl GetPanel(TabPageEx tabPage)
    {
        return ((Crownwood.DotNetMagic.Controls.TabPage)tabPage).Control as PaduSitPQUSettingsControl;
    }

    /// <summary>
    /// Raised by the module when a standard is added: refreshes and expands the grid so the new
    /// entries show, then rebuilds the tabs before the grid line selection.
    /// </summary>
    protected void OnNewStandardAdded(object sender, EventArgs e)
    {
        pg.Refresh();
        pg.ExpandAllGridItems();
        InitTabs();
        SelectCMBGridLineIfNecessary();
    }

    protected override void pg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        // The base handles the change first; the cases below only add PQU-specific follow-up, and
        // other property names get none.
        base.pg_PropertyValueChanged(s, e);
        PquModuleInfo moduleInfo = pg.SelectedObject as PquModuleInfo;
        switch (e.ChangedItem.PropertyDescriptor.Name)
        {
            case "StandardSettings":
            case "MeasuredValues":
                if (GuiContainer.theTopLevelPanel != null && moduleInfo != null)
                {
                    GuiContainer.theTopLevelPanel.UpdateState(moduleInfo);
                }

                InitTabs();
                pg.Refresh();
                break;
            case "StandardCurrentsEnabled":
                if (GuiContainer.theTopLevelPanel != null && moduleInfo != null)
                {
                    GuiContainer.theTopLevelPanel.UpdateState(moduleInfo);
                }

                // Unlike the standards case, this also resets the signal group limits before the
                // tabs are rebuilt.
                moduleInfo.ResetSignalGroupLimits();
                InitTabs();
                pg.Refresh();
                break;
            case "MainsSignalling":
                moduleInfo.ResetSignalGroupLimits();
                pg.Refresh();
                // Expands the mains signalling row only when signalling is now enabled;
                // non-relevant settings are reset to defaults either way.
                if (moduleInfo.MainsSignalling.Enabled)
                {
                    SelectMainsDetectionGridLineIfNecessary();
                }

                moduleInfo.SetNonRelevantToDefault();
                break;
        }
    }

    /// <summary>
    /// Expands the LineVoltages row when line voltages are relevant and the MeasuredValues row
    /// otherwise. It reaches the grid's root item through PropertyGrid's non-public
    /// GetDefaultGridEntry method, and does nothing if that method or its result is unavailable.
    /// </summary>
    public void SelectMeasuredValueGridLineIfNecessary()
    {
        if (!(Instance is PquModuleInfo moduleInfo))
        {
            return;
        }

        string text = (moduleInfo.FilledInputs.LineVoltagesRelevant ? "LineVoltages" : "MeasuredValues");
        _ = pg.SelectedGridItem;
        MethodInfo method = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
        if (method == null)
        {
            return;
        }

        if (!(method.Invoke(pg, new object[0]) is GridItem gridItem))
        {
            return;
        }

        GridItem gridItem2 = gridItem;
        while (gridItem2.Parent != null)
        {
            gridItem2 = gridItem2.Parent;
        }

        // With fewer than three top-level entries, nothing is expanded.
        if (gridItem2.GridItems.Count < 3)
        {
            return;
        }

        GridItem gridItem3 = null;
        foreach (object gridItem4 in gridItem2.GridItems)
        {
            // Only the children of each top-level entry are searched. A later match in the same
            // entry overrides an earlier one, and the search stops after the first entry that
            // holds a match.
            foreach (GridItem gridItem5 in ((GridItem)gridItem4).GridItems)
            {
                if (gridItem5.PropertyDescriptor != null && gridItem5.PropertyDescriptor.Name == text)
                {
                    gridItem3 = gridItem5;
                }
            }

            if (gridItem3 != null)
            {
                break;
            }
        }

        if (gridItem3 != null)
        {
            // Expands the row without changing the grid's selected item.
            gridItem3.Expanded = true;
        }
    }

    /// <summary>
    /// Runs the same reflection-based search as the measured-values helper, fixed to the
    /// MainsSignalling row, and requires the instance to be a PquModuleInfo.
    /// </summary>
    public void SelectMainsDetectionGridLineIfNecessary()
    {
        if (!(Instance is PquModuleInfo { FilledInputs: var filledInputs }))
        {
            return;
        }

        _ = filledInputs.LineVoltagesRelevant;
        string text = "MainsSignalling";
        _ = pg.SelectedGridItem;
        MethodInfo method = typeof(PropertyGrid).GetMethod("GetDefaultGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
        if (method == null)
        {
            return;
        }

        if (!(method.Invoke(pg, new object[0]) is GridItem gridItem))
        {
            return;
        }

        GridItem gridItem2 = gridItem;
        while (gridItem2.Parent != null)
        {
            gridItem2 = gridItem2.Parent;
        }

        if (gridItem2.GridItems.Count < 3)
        {
            return;
        }

        GridItem gridItem3 = null;
        foreach (object gridItem4 in gridItem2.GridItems)
        {
            foreach (GridItem gridItem5 in ((GridItem)gridItem4).GridItems)
            {
                if (gridItem5.PropertyDescriptor != null && gridItem5.PropertyDescriptor.Name == text)
                {
                    gridItem3 = gridItem5;
                }
            }

            if (gridItem3 != null)
            {
                break;
            }
        }

        if (gridItem3 != null)
        {
            gridItem3.Expanded = true;
        }
    }
}
