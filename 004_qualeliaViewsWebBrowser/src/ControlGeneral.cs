/*
 * Copies a BrowserSettings object into the page's controls and back, and keeps related controls in
 * step while the user edits. The constructor swaps two designer placeholders for runtime controls
 * (a password editor for tbPass, a channel combobox for tbTriggerDummy) and binds the grid to a
 * BindingList that wraps the placeholders list. LoadProperties fills the controls and
 * SaveProperties writes them back into the same settings object. When bPreferences is set, the
 * monitoring and trigger fields are disabled, they are neither loaded nor written, and saving
 * persists to the registry instead. Typing an address or directory selects the matching address
 * mode, and every refresh mode except no refresh locks the address bar to read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.Views.WebBrowser
{
	internal partial class ControlGeneral : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// Created in CreateComboTrigger and placed where tbTriggerDummy was, so it is null until
        /// the constructor has run that step.
        /// </summary>
        protected ChannelTreeCombobox comboTrigger;
        /// <summary>
        /// Editor for the SignalId column; built in InitRepositoryItems from the host's channel
        /// tree.
        /// </summary>
        protected RepositoryItemChannelTreeEdit edChannel;
        protected DevExpress.XtraGrid.Menu.GridViewMenu contextMenu;
        protected DevExpress.Utils.Menu.DXMenuItem menuItemRemove;

        private BrowserSettings settings;
        private IViewHost3 host;
        protected bool bPreferences;
        /// <summary>
        /// The grid's BindingList wraps this list, so rows added or deleted in the grid appear
        /// here, and SaveProperties copies from it.
        /// </summary>
        private List<AddressPlaceholder> placeholders;

        qualelia.View.Utility.PasswordEdit tbPassEdit;
        /// <summary>
        /// Raised while LoadProperties fills the text boxes, so the text handlers do not change the
        /// address mode radios.
        /// </summary>
        private bool bDisableTextChanged;

		/// <summary>
		/// InitializeComponent must run first because the later steps replace and read designer
		/// controls. The trigger combobox is created before IfPreferences, which disables it.
		/// </summary>
		public ControlGeneral(BrowserSettings settings, IViewHost3 host, bool bPreferences)
		{
			InitializeComponent();
            // From here on the password is read and written through tbPassEdit, not tbPass.
            tbPassEdit = PasswordEdit.ReplaceControl(tbPass);
			this.settings = settings;
            this.host = host;
            this.bPreferences = bPreferences;

            placeholders = new List<AddressPlaceholder>();
            gridControl.DataSource = new BindingList<AddressPlaceholder>(placeholders);
            gridView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(GridView_InitNewRow);
            gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(GridView_CustomDrawCell);

            // Shown only for data rows; see GridView_PopupMenuShowing.
            this.contextMenu = new DevExpress.XtraGrid.Menu.GridViewMenu(gridView);
            this.menuItemRemove = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Remove, OnRemoveClickValue, Properties.Resources.remove_small);
            contextMenu.Items.Add(this.menuItemRemove);

            gridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(GridView_PopupMenuShowing);

            this.RefreshComboTrigger(tbTriggerDummy);
            InitRepositoryItems();
            IfPreferences();
        }

        /// <summary>
        /// host.CreateChannelTree may return null; the editor is still assigned to colSignal, just
        /// without the filter or the Unassigned entry.
        /// </summary>
        private void InitRepositoryItems()
        {
            this.edChannel = new RepositoryItemChannelTreeEdit();
            gridControl.RepositoryItems.Add(edChannel);
            this.edChannel.ChannelIdParser = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
            this.edChannel.ChannelTree = host.CreateChannelTree();
            if (this.edChannel.ChannelTree != null)
            {
                this.edChannel.MultiSource = true;
                this.edChannel.ChannelTree.Filter = ChannelTreeFilter.AnalogTriggerMeasChannelsAndServerCalc;
                // An empty id appears as the Unassigned choice.
                this.edChannel.AddSpecialNode(String.Empty, Properties.Resources.Unassigned, Properties.Resources.remove_small);
            }
            colSignal.ColumnEdit = edChannel;
        }

        private void RefreshComboTrigger(Control original)
        {
            this.CreateComboTrigger(original);
            this.comboTrigger.AddSpecialNode(String.Empty, Properties.Resources.Unassigned, Properties.Resources.remove_small);
        }

        /// <summary>
        /// Copies the placeholder's bounds, anchor and tab index so the combobox takes its place in
        /// groupBox2 and in tab order. The method disposes tbTriggerDummy whatever control is
        /// passed in.
        /// </summary>
        private void CreateComboTrigger(Control original)
        {
            this.comboTrigger = new ChannelTreeCombobox(host);
            this.comboTrigger.Tree.Filter = ChannelTreeFilter.AnalogMeasChannelsAndServerCalc;
            this.comboTrigger.Bounds = original.Bounds;
            this.comboTrigger.Anchor = original.Anchor;
            this.comboTrigger.TabIndex = original.TabIndex;
            this.comboTrigger.MultiSource = true;               
                        
            this.groupBox2.Controls.Remove(original);
            this.groupBox2.Controls.Add(this.comboTrigger);
            
            this.tbTriggerDummy.Dispose();
        }
		
		/// <summary>
		/// Locks the fields that only make sense for a single view; the display and refresh options
		/// stay editable.
		/// </summary>
		private void IfPreferences()
        {
            if (!bPreferences) return;

            this.tbDirectory.Enabled = false;
            this.tbAddress.Enabled = false;
            this.cbMonitorSubdirectories.Enabled = false;
            this.gridControl.Enabled = false;
            this.comboTrigger.Enabled = false;
            lbUser.Enabled = false;
            tbUser.Enabled = false;
            lbPass.Enabled = false;
            tbPassEdit.Enabled = false;
        }

        #region Grid

        /// <summary>
        /// Nr is set to placeholders.Count - 1, the index of the last list entry; for example, with
        /// three entries counted, the new row gets Nr 2.
        /// </summary>
        private void GridView_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            int id = placeholders.Count - 1;
            AddressPlaceholder dlb = gridView.GetRow(e.RowHandle) as AddressPlaceholder;
            if (dlb != null)
                dlb.Nr = id;
        }
        
        /// <summary>
        /// Changes only the shown text: a stored Nr of 2 is drawn as {2}.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if ((e.Column == colId) && (e.CellValue != null))
                e.DisplayText = "{" + e.CellValue.ToString() + "}";
        }
        #endregion

        #region Interface IViewPropertyControl
        /// <summary>
        /// Refresh and display options load in both modes; monitoring fields load only when not in
        /// preferences mode.
        /// </summary>
        public void LoadProperties()
		{
            this.cbAddbarShow.Checked = settings.ShowAddressBar;
            this.cbAddBarReadOnly.Checked = settings.ReadOnlyAddressBar;
            this.cbToolbarShow.Checked = settings.ShowToolbar;

            if (settings.MonitorSettings.MonitoringType == MonitoringType.Dynamic)
                this.radioDynamicAddress.Checked = true;
            else
                this.radioMonitoredAddress.Checked = true;

            // Checking a refresh radio fires its handler, and the three modes other than NoRefresh
            // force cbAddBarReadOnly on. Because that checkbox is loaded above, a saved
            // ReadOnlyAddressBar of false is shown as true for those modes.
            switch (settings.RefreshSettings.RefreshType)
            {
                case BrowserRefreshType.NoRefresh:
                    this.radioNoRefresh.Checked = true;
                    break;
                case BrowserRefreshType.Periodically:
                    this.radioPeriodically.Checked = true;
                    break;
                case BrowserRefreshType.Trigger:
                    this.radioTrigger.Checked = true;
                    break;
                case BrowserRefreshType.New:
                    this.radioNew.Checked = true;
                    break;
                // An unknown refresh type leaves the radios as they are.
                default:
                    break;
            }

            // Clamped because NumericUpDown throws for a value outside Minimum..Maximum; for
            // example, a stored period of 5000 shows as 3600.
            this.nudSeconds.Value = Math.Max(this.nudSeconds.Minimum, Math.Min(this.nudSeconds.Maximum, settings.RefreshSettings.PeriodInSeconds));
            this.nudMinimumTimeBetweenLoads.Value = Math.Max(this.nudMinimumTimeBetweenLoads.Minimum, Math.Min(this.nudMinimumTimeBetweenLoads.Maximum, settings.RefreshSettings.MinimumSecondsBetweenLoads));

            // Called directly so the label is right even when the address radio did not change and
            // no event fired.
            RefreshRadioNewText();

            this.comboTrigger.ChannelId = settings.RefreshSettings.TriggerSignalId;

            if (bPreferences) return;

            this.cbMonitorSubdirectories.Checked = settings.MonitorSettings.MonitoredSubDirectories;

            // The flag must be cleared afterwards, or typing would no longer switch the address
            // mode.
            bDisableTextChanged = true;
            tbAddress.Text = settings.MonitorSettings.AddressBase;
            tbDirectory.Text = settings.MonitorSettings.MonitoredDirectory;
            tbUser.Text = settings.MonitorSettings.UserName;
            tbPassEdit.Password= settings.MonitorSettings.Password;
            bDisableTextChanged = false;
       
            // Entries are appended to what the list already holds.
            foreach (AddressPlaceholder ph in settings.MonitorSettings.Placeholders)
                ((BindingList<AddressPlaceholder>)gridControl.DataSource).Add(ph);
        }

		public void SaveProperties()
		{
            settings.ShowAddressBar = cbAddbarShow.Checked;
            settings.ReadOnlyAddressBar = cbAddBarReadOnly.Checked;
            settings.ShowToolbar = cbToolbarShow.Checked;
            settings.MonitorSettings.MonitoringType = this.radioDynamicAddress.Checked ? MonitoringType.Dynamic : MonitoringType.Monitored;

            // If none of the first three radios is checked, the mode is saved as New.
            if (radioNoRefresh.Checked)
                settings.RefreshSettings.RefreshType = BrowserRefreshType.NoRefresh;
            else if (radioPeriodically.Checked)
                settings.RefreshSettings.RefreshType = BrowserRefreshType.Periodically;
            else if (radioTrigger.Checked)
                settings.RefreshSettings.RefreshType = BrowserRefreshType.Trigger;
            else
                settings.RefreshSettings.RefreshType = BrowserRefreshType.New;

            // The decimal control values are cast to int.
            settings.RefreshSettings.PeriodInSeconds = (int)this.nudSeconds.Value;
            settings.RefreshSettings.MinimumSecondsBetweenLoads = (int)this.nudMinimumTimeBetweenLoads.Value;

            // TriggerSignalId is loaded in both modes but written only here, outside preferences
            // mode.
            if (!bPreferences)
            {
                settings.MonitorSettings.MonitoredSubDirectories = this.cbMonitorSubdirectories.Checked;
                settings.RefreshSettings.TriggerSignalId = this.comboTrigger.ChannelId;                
                
                settings.MonitorSettings.AddressBase = tbAddress.Text;
                settings.MonitorSettings.MonitoredDirectory = tbDirectory.Text;
                settings.MonitorSettings.UserName = tbUser.Text;
                settings.MonitorSettings.Password = tbPassEdit.Password;
           
                // The same placeholder objects are put back, so edits made in the grid reach the
                // settings.
                settings.MonitorSettings.Placeholders.Clear();
                foreach (AddressPlaceholder ph in placeholders)
                    settings.MonitorSettings.Placeholders.Add(ph);
            }
            else
            {
                // In preferences mode the settings are persisted immediately instead of being
                // copied into monitoring fields.
                settings.SaveToRegistry();
            }
		}

        public void CancelProperties()
		{
		}

        public void CloseProperties()
		{
		}
		#endregion

        #region Events
        /// <summary>
        /// Re-enables the read-only checkbox but keeps its checked state from the other modes.
        /// </summary>
        private void radioNoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            this.cbAddBarReadOnly.Enabled = true;
        }

        /// <summary>
        /// Refreshing modes force a read-only address bar; the user cannot turn it off while this
        /// mode is chosen.
        /// </summary>
        private void radioPeriodically_CheckedChanged(object sender, EventArgs e)
        {
            this.cbAddBarReadOnly.Checked = true;
            this.cbAddBarReadOnly.Enabled = false;
        }

        private void radioTrigger_CheckedChanged(object sender, EventArgs e)
        {
            this.cbAddBarReadOnly.Checked = true;
            this.cbAddBarReadOnly.Enabled = false;
        }

        private void radioNew_CheckedChanged(object sender, EventArgs e)
        {
            this.cbAddBarReadOnly.Checked = true;
            this.cbAddBarReadOnly.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Deletes the row whose handle GridView_PopupMenuShowing stored in Tag just before the
        /// menu opened.
        /// </summary>
        private void OnRemoveClickValue(object sender, EventArgs e)
        {
            gridView.DeleteRow((int)menuItemRemove.Tag);
            gridView.RefreshData();
        }

        private void GridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // The new-item row at the bottom is excluded, so Remove never targets it.
            if (e.HitInfo.InRow && (e.HitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle))
            {
                e.Menu = this.contextMenu;
                menuItemRemove.Tag = e.HitInfo.RowHandle;
            }
        }

        /// <summary>
        /// Fires on both checking and unchecking, so it also updates the label when the dynamic
        /// radio is chosen. The combobox is reset to the saved trigger id, dropping an unsaved
        /// choice.
        /// </summary>
        private void radioMonitoredAddress_CheckedChanged(object sender, EventArgs e)
        {
            RefreshRadioNewText();
            this.comboTrigger.ChannelId = settings.RefreshSettings.TriggerSignalId;
        }

        /// <summary>
        /// Monitored mode is selected even when the dialog is cancelled.
        /// </summary>
        private void btBrowseDir_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialogEx dlg = new FolderBrowserDialogEx())
            {
                dlg.SelectedPath = this.tbDirectory.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    this.tbDirectory.Text = dlg.SelectedPath;
                this.radioMonitoredAddress.Checked = true;
            }
        }

        /// <summary>
        /// Sets the New radio's label to match the address mode: new file for monitored, new
        /// placeholder value for dynamic.
        /// </summary>
        private void RefreshRadioNewText()
        {
            if (this.radioMonitoredAddress.Checked)
                this.radioNew.Text = Properties.Resources.ImmediatelyWhenANewFileIsDetected;
            else
                this.radioNew.Text = Properties.Resources.ImmediatelyWhenNewPlaceholderValue;
        }

        /// <summary>
        /// Editing the address switches to dynamic mode unless LoadProperties is filling it.
        /// </summary>
        private void tbAddress_TextChanged(object sender, EventArgs e)
        {
            if (bDisableTextChanged) return;
            this.radioDynamicAddress.Checked = true;
        }

        /// <summary>
        /// Editing the directory switches to monitored mode unless LoadProperties is filling it.
        /// </summary>
        private void tbDirectory_TextChanged(object sender, EventArgs e)
        {
            if (bDisableTextChanged) return;
            this.radioMonitoredAddress.Checked = true;
        }
	}
}
