/*
 * Edits an EventTableSettings object in a settings page: LoadProperties copies the settings into
 * the controls, and SaveProperties copies them back, also writing them to the registry when
 * showDefaults is set. When a reader is given and defaults are not shown, the constructor builds
 * two signal trees from it. One is a checkbox tree that picks the live events. The other sits in a
 * popup editor that takes tbGroup's place and picks the group field. Without a reader, treeLive,
 * treeGroup and editGroup stay null, and each member that uses them outside the tree callbacks
 * checks for null first.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.View.Utility;

namespace qualelia.View.EventTable
{
    internal partial class ControlGeneral : UserControl, IViewPropertyControl
    {
        public ControlGeneral(EventTableSettings settings, IHdReader reader, bool showDefaults)
        {
            InitializeComponent();
            this.reader = reader;
            this.settings = settings;
            this.showDefaults = showDefaults;

            // Only an editable page with a reader gets the trees; in defaults mode the group field
            // stays the plain tbGroup text box and cbGroup keeps its designer state.
            if (!showDefaults && reader != null)
            {
                cbGroup.Enabled = true;
                // The stored tree mode and write filter are read from the profile, with the tree's
                // current values as the fallback when nothing is stored.
                Profiler p = new Profiler(@"Software\qualelia\cytaRio");

                // Tree for event selection
                treeLive = reader.CreateSignalTree(false);
                // All tree options are set between BeginStateChange and EndStateChange.
                treeLive.BeginStateChange();
                treeLive.ShowCheckboxes = true;
                treeLive.SetComparer(new PdaSignalComparer());
                treeLive.StoreTypeFilter = HdTreeTypeFilter.Events;
                treeLive.LogicalFilter = HdTreeLogicalFilter.Events | HdTreeLogicalFilter.OnlyData;
                treeLive.ContextOptions = HdTreeContextOptions.All;
                treeLive.Mode = (HdTreeMode)p.ReadProfileInt("Client", "HdTreeMode", (int)treeLive.Mode);
                treeLive.WriteStatusFilter = (HdTreeWriteFilter)p.ReadProfileInt("Client", "HdTreeWriteFilter", (int)treeLive.WriteStatusFilter);
                treeLive.EndStateChange();
                treeLive.ExpandAll(-1);
                pnlTree.Controls.Add(treeLive.Control);
                treeLive.Control.Dock = DockStyle.Fill;
                // Any manual change to the checked events clears cbAutoSelect, because the
                // selection is then no longer "all events".
                treeLive.CheckedChanged += treeLive_CheckedChanged;

                // Tree as dropdown for group field selection
                treeGroup = reader.CreateSignalTree(false);
                treeGroup.BeginStateChange();
                treeGroup.SetComparer(new PdaSignalComparer());
                treeGroup.StoreTypeFilter = HdTreeTypeFilter.Events;
                treeGroup.LogicalFilter = HdTreeLogicalFilter.Events | HdTreeLogicalFilter.Signals | HdTreeLogicalFilter.OnlyData | HdTreeLogicalFilter.Count;
                treeGroup.ContextOptions = HdTreeContextOptions.None;
                treeGroup.AggregateOptions = HdTreeAggregateOptions.None;
                treeGroup.MultiSelect = false;
                treeGroup.EndStateChange();
                treeGroup.ExpandAll(2);
                treeGroup.Control.Dock = DockStyle.Fill;
                // A double click and a signal selection both go to the same handler, which takes
                // the signal id.
                treeGroup.DoubleClick += treeGroup_SignalSelected;
                treeGroup.SignalSelected += treeGroup_SignalSelected;

                // The popup editor takes over tbGroup's tab index, bounds and enabled state, then
                // replaces it in the group box, so the designer layout still holds.
                editGroup = new PopupContainerEdit();
                editGroup.Properties.ShowPopupCloseButton = false;
                editGroup.TabIndex = tbGroup.TabIndex;
                editGroup.Bounds = tbGroup.Bounds;
                editGroup.Enabled = tbGroup.Enabled;
                gbGrouping.Controls.Add(editGroup);
                gbGrouping.Controls.Remove(tbGroup);
                var popup = new DevExpress.XtraEditors.PopupContainerControl();
                // The popup is one and a half times as wide as the editor, so an editor 200 wide
                // gets a popup 300 wide; the height is fixed at 300.
                popup.Width = editGroup.Width + editGroup.Width / 2;
                popup.Controls.Add(treeGroup.Control);
                popup.Height = 300;
                editGroup.Properties.PopupControl = popup;
            }
        }

        /// <summary>
        /// Turns the chosen id into an event field name. If that throws or gives an empty name, the
        /// editor text stays unchanged and the popup stays open.
        /// </summary>
        void treeGroup_SignalSelected(string id)
        {
            string name = null;
            try 
            {
                name = HdId.GetEventFieldName(id);
            } 
            catch {}
            if (string.IsNullOrEmpty(name)) return;
            editGroup.Text = name;
            editGroup.ClosePopup();
        }

        void treeLive_CheckedChanged()
        {
            cbAutoSelect.Checked = false;
        }

        private void checkAutoSelect_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the box leaves the tree as it is. Checking it checks every entry. The
            // tree handler is detached around CheckAll so that these checks do not at once clear
            // the box again.
            if (treeLive == null || !cbAutoSelect.Checked) return;
            treeLive.CheckedChanged -= treeLive_CheckedChanged;
            treeLive.CheckAll();
            treeLive.CheckedChanged += treeLive_CheckedChanged;
        }

        private void checkGroup_CheckedChanged(object sender, EventArgs e)
        {
            // The group field editor and the auto-expand option are only editable while grouping
            // is on.
            if (editGroup != null) editGroup.Enabled = cbGroup.Checked;
            cbGroupExpand.Enabled = cbGroup.Checked;
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            // Stored values are clamped into the spinner range before they are assigned, because
            // NumericUpDown throws on out-of-range values; for example, a MaxRows of 5000 shows as
            // 1000 and a MaxRows of 0 shows as 10.
            udMaxRows.Value = Math.Min(udMaxRows.Maximum, Math.Max(udMaxRows.Minimum, settings.MaxRows));
            udMaxQueryRows.Value = Math.Min(udMaxQueryRows.Maximum, Math.Max(udMaxQueryRows.Minimum, settings.MaxQueryRows));
            cbDisplayDate.Checked = settings.ShowDate;
            cbTwoDigitYears.Checked = settings.ShowShortYear;
            cbMilliSec.Checked = settings.ShowMilliseconds;
            cbClearFilter.Checked = settings.AutoClearFilter;
            cbGroup.Checked = settings.UseGrouping;
            cbGroupExpand.Checked = settings.AutoExpandGroups;
            if (editGroup != null) editGroup.Text = settings.GroupField;
            if (treeGroup != null) treeGroup.SelectedSignalId = settings.GroupSignalId;
            // Checking cbAutoSelect raises checkAutoSelect_CheckedChanged, which checks the whole
            // live tree, so the stored id list is only applied when the full subset is off.
            if (settings.FullLiveSubset)
            {
                cbAutoSelect.Checked = true;
            }
            else if (treeLive != null)
            {
                treeLive.CheckSignalIds(settings.LiveIds.ToArray());
            }
        }

        public void SaveProperties()
        {
            settings.MaxRows = decimal.ToInt32(udMaxRows.Value);
            settings.MaxQueryRows = decimal.ToInt32(udMaxQueryRows.Value);
            settings.FullLiveSubset = cbAutoSelect.Checked;
            settings.AutoClearFilter = cbClearFilter.Checked;
            settings.ShowDate = cbDisplayDate.Checked;
            settings.ShowShortYear = cbTwoDigitYears.Checked;
            settings.ShowMilliseconds = cbMilliSec.Checked;
            settings.UseGrouping = cbGroup.Checked;
            settings.AutoExpandGroups = cbGroupExpand.Checked;
            if (editGroup != null) settings.GroupField = editGroup.Text;
            if (treeGroup != null) settings.GroupSignalId = treeGroup.SelectedSignalId;
            // The live id list is replaced only while the reader is connected; otherwise the
            // previous list is kept.
            if (treeLive != null && reader != null && reader.IsConnected())
            {
                settings.LiveIds = new List<string>(treeLive.GetCheckedSignalIds());
            }
            // Only the defaults page writes to the registry; otherwise the changes stay in the
            // in-memory settings object.
            if (showDefaults) settings.SaveToRegistry();
        }

        /// <summary>
        /// Nothing to undo here, because the settings are only changed in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        #region IViewControlBase Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// True when the page edits default settings: no trees are built, and saving also writes to
        /// the registry.
        /// </summary>
        private bool showDefaults;
        private EventTableSettings settings;
        private IHdReader reader;
        private IHdSignalTree treeLive;
        private IHdSignalTree treeGroup;
        private PopupContainerEdit editGroup;
    }
}
