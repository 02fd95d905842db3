using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia.ViewUtilities.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The base of a device page (DpmsDeviceControl): a tab control with the general tab (the device's icon and its
    /// properties in a property grid), the inputs tab and the outputs tab (the device's signals in signal grids).
    /// LoadConfig shows a device configuration; RequestData asks the page's host (DataRequested) for the data the shown
    /// tab needs, which the host hands back to OnDataReceived; diagnostic answers come with the data type diagDataType.
    /// </summary>
    internal class DeviceConfigControl : UserControl
    {
        /// <summary>The data type number of the diagnostic answers handed to OnDataReceived.</summary>
        protected const int diagDataType = 1;

        protected TabControl tabControl;
        protected TabPage tabPageGeneral;
        protected TabPage tabPageInputs;
        protected TabPage tabPageOutputs;
        protected PropertyGrid propGrid;
        protected PictureBox iconBox;
        protected SignalGrid inputGrid;
        protected SignalGrid outputGrid;

        private DeviceConfig config;

        public DeviceConfigControl()
        {
            // The page is laid out at the size its derived pages are designed for, so their anchored controls keep their margins.
            Size = new System.Drawing.Size(600, 400);
            tabControl = new TabControl { Dock = DockStyle.Fill, Name = "tabControl", ImageList = qualelia.IoConfiguration.SignalTreeImageList.List };
            iconBox = new PictureBox { Name = "iconBox", Location = new System.Drawing.Point(4, 4), Size = new System.Drawing.Size(48, 48), SizeMode = PictureBoxSizeMode.CenterImage };
            propGrid = new PropertyGrid
            {
                Name = "propGrid",
                Location = new System.Drawing.Point(56, 4),
                Size = new System.Drawing.Size(400, 300),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                ToolbarVisible = false,
            };
            propGrid.PropertyValueChanged += (sender, e) => OnPropertyValueChanged(sender, e);
            tabPageGeneral = new TabPage(global::iomf.ioma("General")) { Name = "tabPageGeneral" };
            tabPageGeneral.Controls.Add(propGrid);
            tabPageGeneral.Controls.Add(iconBox);
            inputGrid = new SignalGrid { Name = "inputGrid" };
            outputGrid = new SignalGrid { Name = "outputGrid" };
            tabPageInputs = new TabPage(global::iomf.ioma("Inputs"), inputGrid) { Name = "tabPageInputs" };
            tabPageOutputs = new TabPage(global::iomf.ioma("Outputs"), outputGrid) { Name = "tabPageOutputs" };
            tabControl.TabPages.Add(tabPageGeneral);
            tabControl.TabPages.Add(tabPageInputs);
            tabControl.TabPages.Add(tabPageOutputs);
            Controls.Add(tabControl);
        }

        /// <summary>The page wants the data of its shown tab: the host sends the page's requests and hands the answers to OnDataReceived.</summary>
        public event EventHandler DataRequested;

        /// <summary>The device configuration shown, null before LoadConfig.</summary>
        public DeviceConfig Config => config;

        protected void SetPropertyGridHeight(int height)
        {
            propGrid.Height = height;
        }

        /// <summary>Shows the configuration: its properties, its tabs and its signals, read-only when it is.</summary>
        public void LoadConfig(DeviceConfig cfg)
        {
            config = cfg;
            propGrid.SelectedObject = cfg;
            UpdateTabs(true);
            UpdateReadOnlyState();
        }

        /// <summary>Shows the configuration again (changed elsewhere).</summary>
        public void RefreshConfig()
        {
            if (config != null)
                LoadConfig(config);
        }

        protected void UpdateTabs()
        {
            UpdateTabs(false);
        }

        /// <summary>Puts the general, inputs and outputs tabs first; force fills the signal tabs anew.</summary>
        protected virtual void UpdateTabs(bool force)
        {
            TabPage[] own = { tabPageGeneral, tabPageInputs, tabPageOutputs };
            for (int i = 0; i < own.Length; i++)
            {
                if (tabControl.TabPages.IndexOf(own[i]) == i)
                    continue;
                if (tabControl.TabPages.Contains(own[i]))
                    tabControl.TabPages.Remove(own[i]);
                tabControl.TabPages.Insert(i, own[i]);
            }
            if (force && config != null)
                RebuildSignalTabs(config);
        }

        /// <summary>Sets the signal grids up for the configuration's inputs and outputs and fills them.</summary>
        protected void RebuildSignalTabs(DeviceConfig cfg)
        {
            foreach (bool outputs in new[] { false, true })
            {
                SignalGroup group = new SignalGroup(outputs ? tabPageOutputs.Title : tabPageInputs.Title, cfg.GetSignals(outputs));
                SignalGridSettings settings = new SignalGridSettings();
                InitSignalGrid(settings, group, outputs);
                (outputs ? outputGrid : inputGrid).Init(settings, group);
            }
        }

        /// <summary>The settings of a signal grid before it is filled: read-only with the configuration.</summary>
        protected virtual void InitSignalGrid(SignalGridSettings settings, SignalGroup group, bool outputs)
        {
            settings.ReadOnly = config != null && config.IsReadOnly;
        }

        /// <summary>Shows the configuration's signals again.</summary>
        protected void RefreshGrids()
        {
            if (config == null)
                return;
            inputGrid.SetSignals(config.GetSignals(false));
            outputGrid.SetSignals(config.GetSignals(true));
        }

        /// <summary>A protected configuration is shown but not edited.</summary>
        protected virtual void UpdateReadOnlyState()
        {
            bool readOnly = config != null && config.IsReadOnly;
            propGrid.Enabled = !readOnly;
            inputGrid.GridView.OptionsBehavior.Editable = !readOnly;
            outputGrid.GridView.OptionsBehavior.Editable = !readOnly;
        }

        /// <summary>A changed property changes the device as the window's tree shows it.</summary>
        protected virtual void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            MainForm.Instance?.OnDeviceConfigChanged(config);
        }

        /// <summary>Asks the host for the data of the shown tab.</summary>
        protected void RequestData()
        {
            DataRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>An answer to the page's requests; the general and signal tabs show none.</summary>
        public virtual void OnDataReceived(string command, int nDataType, object[] arguments)
        {
        }

        /// <summary>Ends the edits in the signal grids.</summary>
        public virtual void CloseEditors()
        {
            inputGrid.GridView.CloseEditor();
            outputGrid.GridView.CloseEditor();
        }

        private SignalGrid ShownGrid => tabControl.SelectedTab == tabPageInputs ? inputGrid : tabControl.SelectedTab == tabPageOutputs ? outputGrid : null;

        /// <summary>Signals can be copied while a signal tab showing some is selected.</summary>
        public virtual bool CanCopy()
        {
            return ShownGrid != null && ShownGrid.GridView.RowCount > 0;
        }

        /// <summary>Copies the selected signals of the shown signal tab (all when none is selected) as lines of tab-separated text.</summary>
        public virtual void Copy()
        {
            SignalGrid grid = ShownGrid;
            if (grid == null)
                return;
            List<DpSignalConfig> rows = grid.GridView.GetSelectedRows().Select(h => grid.GridView.GetRow(h)).OfType<DpSignalConfig>().ToList();
            if (rows.Count == 0)
                rows = (grid.GridControl.DataSource as List<DpSignalConfig>) ?? rows;
            StringBuilder text = new StringBuilder();
            foreach (DpSignalConfig signal in rows)
                text.Append(signal.Name).Append('\t').Append(signal.Address.ToString("X")).Append('\t').Append(signal.DPDirection).AppendLine();
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }
    }
}
