/*
 * Lets the user edit and monitor the IEC 61850 server section of an IoManagerConfig. SetSettings
 * copies the server object into the controls and hands this control's attribute and dataset
 * editors to static editor slots; GetSettings writes the controls back, empties those slots and
 * saves the selected tree node's key. Selecting a tree node shows that item in the property grid,
 * sets whether copy and paste are enabled and restarts diagnostics, and switching tabs also
 * restarts diagnostics. Diagnostic data comes in two ways: an immediate DoCommandEx call, and
 * periodic replies through OnResponse that are matched against the last request ID. That data
 * feeds the status fields, the connection grid or the selected variable's current value. Copy and
 * paste keep a binary-serialized snapshot of the copied item, and export writes the server as an
 * indented CID XML file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Utility;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using qualelia.View.Utility;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

public partial class Iec61850ServerConfigControl : UserControl, IConfigControl, IDiagnoseClient
{
    // Config class for the IEC61850 Server
    private Iec61850Server_Configuration m_server;

    // editor for SPassword property
    private PasswordEditWithConfirmation m_passwordeditor;

    // currently selected tree node name
    private string m_currentSelectedTagName = null;

    /// <summary>
    /// Key of the tree node that was selected when GetSettings last ran. SetSettings reselects that
    /// node after reloading. Null means there is no selection to restore.
    /// </summary>
    private string m_selectedNodeKey;

    // copy pasting an IEC61850e object
    private byte[] m_clipboard;

    // current diagnose request id
    private int m_diagRequestID;

    // connections for diagnostics
    private List<Iec61850Server_ClientConnection> m_connections;

    /// <summary>
    /// Both editors are created once in the constructor and reused on every SetSettings call. The
    /// attribute editor is also disposed in Dispose.
    /// </summary>
    private Iec61850Server_AttributeEditor m_attributeEditor;
    private Iec61850Server_DataSetEditor m_dataSetEditor;

    public Iec61850ServerConfigControl()
    {
        InitializeComponent();
        tabControl1.SelectedTab = tabConfiguration;

        // From here on the password is read and written only through m_passwordeditor. tbPassDummy
        // is not accessed again in this file.
        m_passwordeditor = PasswordEditWithConfirmation.ReplaceControl(tbPassDummy);
        
        tsbNewConfig.ToolTipText = IoManagerLanguage.ResString("IEC61850Server_NewConfig");
        tsbCopy.ToolTipText = IoManagerLanguage.ResString("IEC61850Server_Copy");
        tsbPaste.ToolTipText = IoManagerLanguage.ResString("IEC61850Server_Paste");
        tsbExport.ToolTipText = IoManagerLanguage.ResString("IEC61850Server_Export");
        // Both buttons stay disabled until tree_AfterSelect checks the m_canCopy flags of a
        // selected item.
        tsbCopy.Enabled = false;
        tsbPaste.Enabled = false;

        m_clipboard = null;
        m_connections = new List<Iec61850Server_ClientConnection>();
        // The grid is bound to this exact list instance. HandleDiagResult changes the list in
        // place and then calls LayoutChanged or Invalidate, so assigning a new list to
        // m_connections would leave the grid showing the old one.
        gridCtrlConnections.DataSource = m_connections;
        m_attributeEditor = new Iec61850Server_AttributeEditor();
        m_dataSetEditor = new Iec61850Server_DataSetEditor();
        tree.AfterSelect += new NodeEventHandler(tree_AfterSelect);
    }

    /// <summary>
    /// Handles only edits to a single-property row whose field is "Name". m_currentSelectedTagName
    /// still holds the name from before the edit. It is used to build the dataset's old reference
    /// string and to restore the name when the new one is rejected.
    /// </summary>
    private void propGridCtrl_CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
    {
        BaseRow row = e.Row;
        if (row == null)
            return;

        // Rows that combine more than one property are ignored.
        if (row.RowPropertiesCount != 1)
            return;

        Iec61850Server_ConfigItem propItem = propGridCtrl.SelectedObject as Iec61850Server_ConfigItem;

        if (row.Properties.FieldName == "Name")
        {
            string name = e.Value as string;

            // special case for the dataset name: change the name in signal assignments
            Iec61850Server_DataSet ds = propItem as Iec61850Server_DataSet;
            if (ds != null)
            {
                // The old reference is "{ds:" + parent object reference + m_objRefSepDS + old name
                // + "}". For example, parent "LD0/LLN0" and old name "DS1" give "{ds:LD0/LLN0",
                // then the separator, then "DS1}".
                string id = "{ds:" + ds.Parent.ObjectReference + Iec61850Server_ConfigItem.m_objRefSepDS + m_currentSelectedTagName + "}";
                Iec61850Server_TagRef[] refs = m_server.FindTagReference(id);
                // References are rewritten only when the new name is a valid ACSI name. An invalid
                // name therefore leaves them pointing at the old name, which is the name that is
                // restored below.
                if (refs != null && Iec61850Server_Configuration.IsValidAcsiName(name))
                {
                    // change all occurrences
                    foreach (Iec61850Server_TagRef tr in refs)
                    {
                        tr.DataSet = ds.FullName;
                    }
                }
            }

            // check whether the name is correct
            Iec61850Server_DataSet dataSet = propItem as Iec61850Server_DataSet;
            if (dataSet != null)
            {
                // On an invalid name the user sees a message, the previous name is put back, and
                // the method returns. m_currentSelectedTagName and the tree label are left
                // unchanged.
                if (!Iec61850Server_Configuration.IsValidAcsiName(name))
                {
                    MessageBox.Show(this, IoLanguageResource.ResString("Iec61850Server_InvalidAcsiName", name), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dataSet.Name = m_currentSelectedTagName;
                    propGridCtrl.Refresh();
                    return;
                }
            }
            else
            {
                Iec61850Server_TagRef tagRef = propItem as Iec61850Server_TagRef;
                if (tagRef != null)
                {
                    if (!Iec61850Server_Configuration.IsValidAcsiName(name))
                    {
                        MessageBox.Show(this, IoLanguageResource.ResString("Iec61850Server_InvalidAcsiName", name), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        tagRef.Name = m_currentSelectedTagName;
                        propGridCtrl.Refresh();
                        return;
                    }
                }
            }

            // After a valid edit, the new name becomes the baseline for the next edit, and the
            // tree is asked to update the node for this item.
            m_currentSelectedTagName = propItem.Name;
            tree.OnBeforeLabelEditEnd(propItem);
        }

    }

    /// <summary>
    /// The node's Tag becomes the grid's SelectedObject. Paste is enabled only when the item's
    /// flags allow Paste and the tree reports a compatible selection for the item's type.
    /// </summary>
    private void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
    {
        Iec61850Server_ConfigItem selObject = (e.Node.Tag) as Iec61850Server_ConfigItem;

        propGridCtrl.SelectedObject = selObject;
        propGridCtrl.RetrieveFields();
        m_currentSelectedTagName = selObject?.Name;

        if (selObject != null)
        {
            tsbCopy.Enabled = selObject.m_canCopy.HasFlag(Iec61850_CopyElement.Copy);
            tsbPaste.Enabled = selObject.m_canCopy.HasFlag(Iec61850_CopyElement.Paste) && tree.IsCompatibleSelected(selObject.GetType());
        }

        // Blanks the shown value so a reading from the previous variable is not displayed until
        // the diagnostics for this one arrive.
        if (selObject is Iec61850ServerVar serverTag)
            serverTag.CurrentValue = "";

        // The tag diagnostic request depends on the selected node, so it is rebuilt on every
        // selection.
        StartDiagRequest();
    }

    private void tabControl1_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
    {
        // Which request is sent depends on the visible tab, so a tab change rebuilds it.
        StartDiagRequest();
    }

    private void TagInspectGrid_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        var row = gridViewConnections.GetRow(e.RowHandle) as Iec61850Server_ClientConnection;
        if (row != null)
        {
            if (e.Column == colConnName)
            {
                e.DisplayText = row.Hostname;
            }
            else if (e.Column == colConnStart)
            {
                // DateTime.MinValue means there is no start time and is shown as empty text. Any
                // other value is converted to local time and formatted with "G", the general date
                // with long time.
                e.DisplayText = row.ConnectionStart == DateTime.MinValue ? "" : row.ConnectionStart.ToLocalTime().ToString("G");
            }
        }
    }

    // Set the controls from the config object
    public void SetSettings(object config, object configInfo)
    {
        // config must be an IoManagerConfig. Its Iec61850Server object is the one later edited by
        // GetSettings, the tree and the dataset editor.
        IoManagerConfig cfg = config as IoManagerConfig;
        m_server = cfg.Iec61850Server;

        ckEnable.Checked = m_server.Enabled;
        // Clamps the stored port into 1..65535 before assigning, because NumericUpDown rejects
        // values outside its range. A stored port of 0 is shown as 1.
        numTCPPort.Value = Math.Min(Math.Max(numTCPPort.Minimum, m_server.TcpPort), numTCPPort.Maximum);
        m_passwordeditor.Password = m_server.Password;
        tbIedName.Text = m_server.Name;

        // These static slots stay set until GetSettings clears them, so every SetSettings call
        // should be followed by a GetSettings call.
        Iec61850ServerCfg_AttributeEditor.ClientEditor = m_attributeEditor;
        Iec61850ServerCfg_DataSetEditor.ClientEditor = m_dataSetEditor;

        CIoConfig ioConfig = IoManager.Instance.ConfigFactory.CreateConfiguration();
        m_attributeEditor.IoConfig = ioConfig;
        m_dataSetEditor.Server = m_server;
        tree.Server = m_server;
        tree.Mode = Iec61850ServerTreeMode.Configuration;

        // Restores the selection saved by the last GetSettings call.
        if (m_selectedNodeKey != null)
            tree.SelectedNode = tree.GetNodeFromKey(m_selectedNodeKey);
    }

    // Fill the config object with the settings from the controls
    public void GetSettings()
    {
        m_server.Enabled = ckEnable.Checked;
        m_server.TcpPort = (ushort)numTCPPort.Value;
        m_server.Password = m_passwordeditor.Password;
        ((Iec61850Server_ConfigItem) m_server).Name = tbIedName.Text;

        Iec61850ServerCfg_AttributeEditor.ClientEditor = null;
        Iec61850ServerCfg_DataSetEditor.ClientEditor = null;
        // Detaches the property grid from the config item it was editing.
        propGridCtrl.SelectedObject = null;

        // The key is kept only if it is a string; a key of any other type is saved as null.
        m_selectedNodeKey = tree.SelectedNode == null ? null : tree.SelectedNode.Key as string;
    }

    #region Implementation of IDiagnoseClient

    private void StartDiagRequest()
    {
        IDiagnoseProvider dtask = IoManager.Instance.GetDiagnoseProvider(false);
        // When no provider is available, nothing is requested.
        if (dtask != null)
            SetDiagRequest(dtask);
    }

    /// <summary>
    /// Set one or more diagnostic requests to the diagnoser
    /// </summary>
    /// <param name="diagProvider">the diagnose provider</param>
    public void SetDiagRequest(IDiagnoseProvider diagProvider)
    {
        // Before SetSettings has run, m_server is null and no request is made.
        if (m_server == null || diagProvider == null) return;

        DiagnoseRequest[] diagRequest = null;
        // The visible tab decides the request. The diagnostics tab asks for server status. The
        // tags tab asks for the selected variable's value, keyed by its ObjectReference. In every
        // other case the requests are cleared. The immediate DoCommandEx call fills the display
        // without waiting for the first periodic reply. Its exceptions are swallowed so the
        // periodic request below is still registered.
        if (tabDiag.Selected)
        {
            diagRequest = new DiagnoseRequest[1];
            diagRequest[0] = new DiagnoseRequest(DiagnoseRequestType.DRT_IEC61850_SERVER_STATUS, 0, 0, 0);
            IDiagnoseProvider3 diag = diagProvider as IDiagnoseProvider3;
            if (diag != null)
            {
                try
                {
                    Iec61850ServerDiag resp = diag.DoCommandEx(DiagCommandType.DCT_GET, diagRequest[0]) as Iec61850ServerDiag;
                    HandleDiagResult(resp);
                }
                catch (Exception)
                {
                }
            }
        }
        else if (tabTags.Selected)
        {
            Iec61850ServerVar selectedNodeTag = tree.SelectedNode?.Tag as Iec61850ServerVar;
            if (selectedNodeTag != null)
            {
                diagRequest = new DiagnoseRequest[1];
                diagRequest[0] = new DiagnoseRequest(DiagnoseRequestType.DRT_IEC61850_TAG, 0, 0, 0);
                diagRequest[0].Extra = selectedNodeTag.ObjectReference;

                IDiagnoseProvider3 diag = diagProvider as IDiagnoseProvider3;
                if (diag != null)
                {
                    try
                    {
                        Iec61850TagInfo resp = diag.DoCommandEx(DiagCommandType.DCT_GET, diagRequest[0]) as Iec61850TagInfo;
                        HandleDiagTagResult(resp);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        if (diagRequest != null)
        {
            // Registers the request to repeat every 500 ms. The returned ID is kept so OnResponse
            // can drop replies to requests that have since been replaced.
            m_diagRequestID = diagProvider.SetRequests(diagRequest, 500 /* msec */ );
        }
        else
            diagProvider.ClearRequests();
    }

    /// <summary>
    /// Response of the diagnostic request.
    /// </summary>
    /// <param name="requestID">request ID</param>
    /// <param name="responses">diagnose result list</param>
    public void OnResponse(string deviceID, int requestID, object[] responses)
    {
        // Replies to an older request ID are discarded.
        if (requestID != m_diagRequestID)
            return;

        if (tabDiag.Selected)
        {
            // A missing, empty or wrongly typed response becomes null, which the handlers display
            // as "no data".
            HandleDiagResult((responses != null && responses.Length > 0) ? responses[0] as Iec61850ServerDiag : null);
        }
        else if (tabTags.Selected)
        {
            HandleDiagTagResult((responses != null && responses.Length > 0) ? responses[0] as Iec61850TagInfo : null);
        }
    }

    /// <summary>
    /// A null result greys out the status, blanks the update time and empties the connection grid.
    /// Otherwise the status is shown in lime when the server is running, in grey as "disabled" when
    /// it is stopped without an error message, and in red with the error text when there is one.
    /// </summary>
    private void HandleDiagResult(Iec61850ServerDiag diag)
    {
        if (diag == null)
        {
            TBHelper.Update(tbStatus, "");
            TBHelper.UpdateBackColor(tbStatus, System.Drawing.Color.LightGray);
            TBHelper.Update(tbUpdateTime, "");

            if (m_connections.Count > 0)
            {
                m_connections.Clear();
                gridViewConnections.LayoutChanged();
            }
            return;
        }
        if (diag.IsRunning)
        {
            TBHelper.Update(tbStatus, IoManagerLanguage.ResString("IEC61850ServerOk"));
            TBHelper.UpdateBackColor(tbStatus, System.Drawing.Color.Lime);
        }
        else if (string.IsNullOrEmpty(diag.ErrorMsg))
        {
            TBHelper.Update(tbStatus, IoManagerLanguage.ResString("IEC61850ServerDisabled"));
            TBHelper.UpdateBackColor(tbStatus, System.Drawing.Color.LightGray);
        }
        else
        {
            TBHelper.Update(tbStatus, diag.ErrorMsg);
            TBHelper.UpdateBackColor(tbStatus, System.Drawing.Color.Red);
        }

        // An update time of 0 is shown as "- "; for example, 12 is shown as "12 ms".
        if (diag.UpdateTime == 0)
        {
            TBHelper.Update(tbUpdateTime, "- ");
        }
        else
        {
            TBHelper.Update(tbUpdateTime, diag.UpdateTime.ToString() + " ms");
        }

        bool layoutChanged = false;
        // set info about the connections
        if (diag.Connections == null)
        {
            if (m_connections.Count > 0)
            {
                m_connections.Clear();
                layoutChanged = true;
            }
        }
        else
        {
            // When the number of connections changes, for example from 2 to 3, the list is
            // refilled and the grid gets a full LayoutChanged. With the same count, entries are
            // merged by index: an empty slot takes the new entry, and an existing entry is updated
            // through Assign, whose true result marks a change. If nothing changed, the grid is
            // only repainted with Invalidate.
            if (m_connections.Count != diag.Connections.Length)
            {
                m_connections.Clear();
                m_connections.AddRange(diag.Connections);
                layoutChanged = true;
            }
            else
            {
                for (int i = 0; i < m_connections.Count; ++i)
                {
                    if (m_connections[i] == null)
                    {
                        if (diag.Connections[i] != null)
                        {
                            m_connections[i] = diag.Connections[i];
                            layoutChanged = true;
                        }
                    }
                    else
                    {
                        if (m_connections[i].Assign(diag.Connections[i]))
                            layoutChanged = true;
                    }
                }
            }
        }

        if (layoutChanged)
            gridViewConnections.LayoutChanged();
        else
            gridViewConnections.Invalidate();
    }

    /// <summary>
    /// Handle the new Tags info that has arrived from the plugin side.
    /// </summary>
    /// <param name="tagInfo"></param>
    private void HandleDiagTagResult(Iec61850TagInfo tagInfo)
    {
        Iec61850ServerVar var = tree.SelectedNode?.Tag as Iec61850ServerVar;
        if (var != null)
        {
            // A missing tagInfo or value clears the shown value to "".
            var.CurrentValue = tagInfo?.Value?.ToString() ?? "";

            // update via property, because the grid may not be in edit mode
            BaseRow row = propGridCtrl.GetRowByFieldName(nameof(Iec61850ServerVar.CurrentValue));
            // The grid cell is also set directly, but not while the editor is holding an
            // Iec61850ReadOnlyStringProperty.
            if(row != null && !(propGridCtrl.EditingValue is Iec61850ReadOnlyStringProperty))
                propGridCtrl.SetCellValue(row, 0, var.CurrentValue);
        }
    }

    /// <summary>
    /// Open the log file in the default viewer.
    /// </summary>
    private void btOpenLogFile_Click(object sender, EventArgs e)
    {
        IoManager.Instance.OpenServerFile("%serverpath%log", "IEC61850ServerLog.txt");
    }

    #endregion

    private void tsbNewConfig_Click(object sender, EventArgs e)
    {

    }

    //---------------------------------------
    // Copy/paste of tags
    //---------------------------------------
    #region CopyPaste

    private void tsbCopy_Click(object sender, EventArgs e)
    {
        // The item is serialized at copy time, so edits made afterwards do not change what is
        // pasted. If serialization fails, an error message is shown and the previous clipboard
        // content is kept.
        if (tree.SelectedNode == null)
            return;

        Iec61850Server_ConfigItem item = tree.SelectedNode.Tag as Iec61850Server_ConfigItem;
        if (item == null)
            return;

        try
        {
            var binForm = new BinaryFormatter();
            using (var mStream = new MemoryStream())
            {
                binForm.Serialize(mStream, item);
                m_clipboard = mStream.ToArray();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, IoManagerLanguage.ResString("Iec61850Server_CopyClipboard_Error", ex.Message), IoManagerLanguage.ResString("IEC61850Server_Copy"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Every paste deserializes a fresh object from the same bytes, so repeated pastes produce
    /// separate copies. A dataset is pasted only onto a logical device, and a tag reference only
    /// onto a logical node. Any other combination does nothing and shows no message.
    /// </summary>
    private void tsbPaste_Click(object sender, EventArgs e)
    {
        if (m_clipboard == null)
            return;
        if (tree.SelectedNode == null)
            return;

        Iec61850Server_ConfigItem selectedTag = tree.SelectedNode.Tag as Iec61850Server_ConfigItem;
        if (selectedTag == null)
            return;

        string dataset = null;
        try
        {
            Iec61850Server_ConfigItem tagItem = null;
            var binForm = new BinaryFormatter();
            using (var mStream = new MemoryStream(m_clipboard))
            {

                tagItem = binForm.Deserialize(mStream) as Iec61850Server_ConfigItem;
            }

            Iec61850Server_DataSet dset = tagItem as Iec61850Server_DataSet;
            if (dset != null)
            {
                Iec61850Server_LogicalDevice ld = selectedTag as Iec61850Server_LogicalDevice;
                if (ld != null)
                {
                    ld.DeepCopy(dset);
                    dataset = dset.FullName;
                }
            }

            Iec61850Server_TagRef tagRef = tagItem as Iec61850Server_TagRef;
            if (tagRef != null)
            {
                Iec61850Server_LogicalNode ln = selectedTag as Iec61850Server_LogicalNode;
                if (ln != null)
                {
                    ln.DeepCopy(tagRef);
                    dataset = tagRef.FullName;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, IoManagerLanguage.ResString("Iec61850Server_PasteClipboard_Error", ex.Message), IoManagerLanguage.ResString("IEC61850Server_Paste"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // After a successful paste, the tree selects the new item by its FullName; the variable is
        // called dataset even when the item is a tag reference.
        if (!string.IsNullOrEmpty(dataset))
            tree.SelectDataSet(dataset);
    }
    #endregion CopyPaste

    /// <summary>
    /// The IED name is taken from the text box first, so the exported file uses the name currently
    /// shown even if GetSettings has not run. If there is no diagnose provider or no network
    /// configuration, the method returns without a message. The export dialog supplies the hostname
    /// and IPv4 address that GetCid uses. Any exception during these steps is reported in a message
    /// box.
    /// </summary>
    private void tsbExport_Click(object sender, EventArgs e)
    {
        m_server.Name = tbIedName.Text;
        try
        {
            NetworkConfiguration networkInfo = null;
            var diag = IoManager.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
            if (diag == null)
                return;

            using (new WaitCursor())
            {
                try
                {
                    networkInfo = diag.DoCommandEx(DiagCommandType.DCT_GET_NETWORK_CONFIG, null) as NetworkConfiguration;
                }
                catch (Exception) { }
            }
            if (networkInfo == null)
                return;

            // show the dialog
            string hostname = "";
            string ipv4 = "";
            using (IEC61850Server_Export dialog = new IEC61850Server_Export(networkInfo))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                hostname = dialog.Hostname;
                ipv4 = dialog.IPv4;
            }

            var cidDoc = m_server.GetCid(hostname, ipv4);
            string filename = "";
            using (SaveFileDialog dialog = new SaveFileDialog()
            {
                Title = IoManagerLanguage.ResString("IEC61850Server_Export"),
                DefaultExt = "cid",
                Filter = IoManagerLanguage.ResString("IEC61850Server_ExportFilter")
            })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                filename = dialog.FileName;
            }

            if (string.IsNullOrEmpty(filename))
                return;

            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // Output is written with indentation to the file chosen in the save dialog.
            var writer = XmlWriter.Create(filename, settings);
            cidDoc.WriteTo(writer);
            writer.Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message,
                IoManagerLanguage.ResString("IEC61850Server_Export"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void ckEnable_CheckedChanged(object sender, EventArgs e)
    {
        // IoManager is told about the change as soon as the box is toggled, before GetSettings
        // writes Enabled back to the config.
        IoManager.Instance.OnIec61850ServerEnabledChanged(ckEnable.Checked);
    }
}
