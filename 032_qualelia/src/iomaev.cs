/*
 * Edits the connection settings of a MelsecModule and runs a connection test against them.
 * LoadData copies the stored settings into the widgets, clamping each number into its widget's
 * range, and SaveData writes them back. The first click on the test button saves the settings and
 * passes them to the diagnose provider together with a TestCallback. That callback relays messages
 * to the status box on the UI thread and calls OnTestFinished to reset the button. A second click
 * while a test is running sets abortRequested, which the next Report call turns into an exception.
 * HexNumericUpDown displays its value as zero-padded hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using qualelia;
using qualelia.IoConfiguration;

using System.Drawing;

internal partial class MelsecConnControl : UserControl
{
    /// <summary>
    /// Set by LoadData; it stays null when the data is not a MelsecModule, and then SaveData and
    /// RunTest do nothing.
    /// </summary>
    private MelsecModule module;
    private StatusTextBox statusBox;
    private bool testRunning;
    /// <summary>
    /// Read by TestCallback.Report on the next message, which clears the flag and throws to stop
    /// the test.
    /// </summary>
    public bool abortRequested;

    public MelsecConnControl()
    {
        InitializeComponent();

        Dock = DockStyle.Fill;

        statusBox = new StatusTextBox();
        statusBox.Dock = DockStyle.Fill;
        statusBox.ReadOnly = true;
        statusBox.BackColor = Color.White;
        statusBox.LinkClicked += StatusBox_LinkClicked;

        pnlStatus.Controls.Add(statusBox);

        cbProtocol.Items.Clear();
        cbProtocol.Items.AddRange(new object[] { "TCP/IP", "UDP" });

        cbMsgMode.Items.Clear();
        cbMsgMode.Items.AddRange(new object[] { "Bytes", "ASCII" });

        cbPlcType.Items.Clear();
        cbPlcType.Items.AddRange(MelsecPlcTypes.All);

        // Puts the button into its idle state, showing the "StrTest" text and default cursors,
        // before any test has run.
        OnTestFinished();
    }

    public System.Windows.Forms.Control ConfigControl
    {
        get
        {
            return this;
        }
    }

    public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count) { }

    public void HandleDiagnoseResults(object[] results) { }

    public void LoadData(IoModule data)
    {

        module = data as MelsecModule;
        if (module == null)
            return;

        // The index mapping follows the Items order above: Bytes is 0 and ASCII is 1, TCP/IP is 0
        // and UDP is 1. SaveData reverses the same mapping.
        cbMsgMode.SelectedIndex = module.Connection.AsciiMode ? 1 : 0;
        // PlcType is stored as an index into MelsecPlcTypes.All. Setting it raises
        // cbPlcType_SelectedIndexChanged, which updates which fields are visible.
        cbPlcType.SelectedIndex = module.Connection.PlcType;
        cbProtocol.SelectedIndex = module.Connection.UseTcp ? 0 : 1;
        // Timeout is stored in milliseconds and shown in seconds. Integer division drops the
        // remainder, so 2500 ms shows 2 and is saved back as 2000.
        numTimeout.Value = Math.Max(Math.Min(numTimeout.Maximum, module.Connection.Timeout / 1000), numTimeout.Minimum);
        tbIPAddress.Text = module.Connection.IPAddress;
        // Clamping keeps a stored value outside the range from throwing on Value. For example, a
        // stored port of 0 becomes 1, the minimum.
        numPort.Value = Math.Max(Math.Min(numPort.Maximum, module.Connection.PortNr), numPort.Minimum);
        numNetworkNo.Value = Math.Max(Math.Min(numNetworkNo.Maximum, module.Connection.NetworkNo), numNetworkNo.Minimum);
        numPCNo.Value = Math.Max(Math.Min(numPCNo.Maximum, module.Connection.PcNo), numPCNo.Minimum);
        numModIONo.Value = Math.Max(Math.Min(numModIONo.Maximum, module.Connection.ModIONo), numModIONo.Minimum);
        numModStatNo.Value = Math.Max(Math.Min(numModStatNo.Maximum, module.Connection.ModStationNo), numModStatNo.Minimum);

        statusBox.Clear();
    }

    public void SaveData()
    {
        // A read-only module is never written.
        if (module == null || module.IsReadOnly)
            return;

        module.Connection.AsciiMode = cbMsgMode.SelectedIndex == 1;
        module.Connection.PlcType = cbPlcType.SelectedIndex;
        module.Connection.UseTcp = cbProtocol.SelectedIndex == 0;
        module.Connection.Timeout = ((int)numTimeout.Value) * 1000;
        module.Connection.IPAddress = tbIPAddress.Text;
        // The port maximum of 65535 keeps this cast within ushort.
        module.Connection.PortNr = (ushort)numPort.Value;
        module.Connection.NetworkNo = (int)numNetworkNo.Value;
        module.Connection.PcNo = (int)numPCNo.Value;
        module.Connection.ModIONo = (int)numModIONo.Value;
        module.Connection.ModStationNo = (int)numModStatNo.Value;
    }

    private void StatusBox_LinkClicked(object sender, LinkClickedEventArgs e)
    {
        try
        {
            // Only the text after the first '#' is started as a process. Link texts without '#'
            // are ignored, and any failure is swallowed.
            string[] parts = e.LinkText.Split('#');
            if (parts.Length > 1)
            {
                System.Diagnostics.Process.Start(parts[1]);
            }
        }
        catch (System.Exception) { }
    }

    private void OnTestFinished()
    {
        try
        {

            // This can run on a worker thread through TestCallback.Finished, so it re-invokes
            // itself on the UI thread before touching controls.
            if (InvokeRequired)
            {
                Invoke(new Action(OnTestFinished));
                return;
            }

            MainForm.Instance.Cursor = Cursors.Default;
            statusBox.Cursor = Cursors.Default;
        }
        catch (Exception) { }

        if (InvokeRequired)
        {
            Invoke((MethodInvoker)OnTestFinished);
            return;
        }

        testRunning = false;
        abortRequested = false;

        btTest.Enabled = true;
        btTest.Text = StringResources.GetString("StrTest");

        MainForm.Instance.Cursor = Cursors.Default;
        statusBox.Cursor = Cursors.Default;
    }

    private void btTest_Click(object sender, EventArgs e)
    {
        if (testRunning)
        {
            // The button stays enabled during a test so that it can act as abort. The abort only
            // takes effect at the next Report.
            abortRequested = true; // abort
            return;
        }

        // Saving first makes the test use the values currently in the widgets.
        SaveData();

        if (MainForm.Instance.GetDiagnoseProvider(true) == null)
            return;

        abortRequested = false;
        testRunning = true;

        btTest.Enabled = true;
        btTest.Text = StringResources.GetString("StrAbort");

        RunTest();
    }

    private void RunTest()
    {
        if (module == null)
            return;

        IQualeliaCallback callback = new MelsecConnControl.TestCallback(this);

        IDiagnoseProvider3 provider = MainForm.Instance.GetDiagnoseProvider(true) as IDiagnoseProvider3;

        if (provider == null)
        {
            callback.Finished();
            return;
        }

        MainForm.Instance.Cursor = Cursors.WaitCursor;
        statusBox.Cursor = Cursors.WaitCursor;
        statusBox.Clear();

        try
        {
            MelsecConnArgs args = new MelsecConnArgs(module.Connection, callback);

            // A true result returns without calling Finished here, so the button stays in abort
            // mode until the callback's Finished is called. A false result or an exception falls
            // through to Finished below.
            if ((bool)provider.DoCommandEx(DiagCommandType.MELSEC, args))
                return;
        }
        catch (Exception ex)
        {
            callback.Report(qualeliaMessageType.Error, ex.Message, false);
        }

        callback.Finished();
    }

    private void cbPlcType_SelectedIndexChanged(object sender, EventArgs e)
    {
        MelsecPlcTypes.PlcTypeInfo plcType = cbPlcType.SelectedItem as MelsecPlcTypes.PlcTypeInfo;
        if (plcType == null)
            return;

        // Only Frame4 types show the network, module I/O and module station fields. Hidden fields
        // keep their values and are still saved.
        bool isFrame4 = plcType.FrameType == MelsecFrameType.Frame4;

        numNetworkNo.Visible = isFrame4;
        lbNetworkNo.Visible = isFrame4;
        numModIONo.Visible = isFrame4;
        lbModIONo.Visible = isFrame4;
        numModStatNo.Visible = isFrame4;
        lbModStartNo.Visible = isFrame4;
    }

    public void SetReadOnly(bool readOnly)
    {
        cbMsgMode.Enabled = !readOnly;
        cbPlcType.Enabled = !readOnly;
        cbProtocol.Enabled = !readOnly;
        ControlHelper.SetReadOnly(numTimeout, readOnly, 1);
        tbIPAddress.ReadOnly = readOnly;
        ControlHelper.SetReadOnly(numPort, readOnly, 1);
        ControlHelper.SetReadOnly(numNetworkNo, readOnly, 1);
        ControlHelper.SetReadOnly(numPCNo, readOnly, 1);
        ControlHelper.SetReadOnly(numModIONo, readOnly, 1);
        ControlHelper.SetReadOnly(numModStatNo, readOnly, 1);
        btTest.Enabled = !readOnly;
    }
    #region TestCallback
    /// <summary>
    /// Deriving from MarshalByRefObject lets a caller in another application domain use this
    /// callback by reference.
    /// </summary>
    private class TestCallback : MarshalByRefObject, IQualeliaCallback
    {
        private MelsecConnControl owner;
        public TestCallback(MelsecConnControl control)
        {
            owner = control;
        }

        public void Finished()
        {
            if (owner != null)
                owner.OnTestFinished();
        }

        public void Report(qualeliaMessageType type, String message, bool link)
        {
            // The abort check runs on the caller's thread before marshalling, so the exception
            // surfaces inside the provider's test run.
            if (owner != null && owner.abortRequested)
            {
                owner.abortRequested = false;
                throw new Exception("Aborted by user");
            }

            // Report re-invokes itself on the UI thread, and the status box is only touched there.
            if (owner.InvokeRequired)
            {
                owner.Invoke(new Action<qualeliaMessageType, String, bool>(Report), new object[] { type, message, link });
                return;
            }

            owner.statusBox.AddMessage(type, message, link);
        }
    }
    #endregion
}

#region HexNumericUpDown
public class HexNumericUpDown : NumericUpDown
{
    private int hexLength = 4;

    public HexNumericUpDown()
    {
        this.Hexadecimal = true;
    }

    protected override void ValidateEditText()
    {
        // Text is validated only after a user edit, so programmatic Value changes are not
        // overwritten by parsing the old text.
        if (this.UserEdit)
            base.ValidateEditText();
    }

    protected override void UpdateEditText()
    {
        // Formats the value as hex padded to HexLength digits. For example, 255 with HexLength 2
        // gives "FF", and 26 with the default of 4 gives "001A".
        this.Text = System.Convert.ToInt64(this.Value).ToString("X" + HexLength);
    }
    #region HexLength

    /// <summary>
    /// The attribute matches the field's initial value of 4, which numModIONo uses because the
    /// designer sets no HexLength for it.
    /// </summary>
    [System.ComponentModel.DefaultValue(4)]
    public int HexLength
    {
        get
        {
            return hexLength;
        }
        set
        {
            hexLength = value;
        }
    }
    #endregion
}
#endregion
