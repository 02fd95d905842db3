/*
 * A WinForms control that edits one IO module's connection settings: address, timeout in seconds
 * (1–300, default 5) and max objects per read (1–65535). It also starts two diagnostic commands, a
 * connection test and address-book creation. ioma(iocalv) loads the selected module's config into
 * the fields, and iomb writes the fields back. Each button handler saves the fields first, then
 * hands a MyCallBack to the diagnose provider. That callback's Report sends text to the status box
 * and its Finished restores the cursors and the test button, and both marshal onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

class iomanx : UserControl
{
	private System.ComponentModel.Container dkn = null;
    
    /// <summary>
    /// Status output box, built in the constructor to take the place of the designer's placeholder
    /// panel pnlStatus.
    /// </summary>
    iomaq tbStatus;
    private Panel pnlStatus;
    private GroupBox gbConn;
    private Button btTest;
    private Label label6;
    private TextBox tbAddress;
    private Label label1;
    private NumericUpDown spTimeout;
    /// <summary>
    /// Set by ioma(iocalv) through an "as" cast, so it holds null when the module is not an ioclo.
    /// </summary>
    ioclo selectedIoModule = null;
    private Button btCreateAddressBook;
    private NumericUpDown spMaxObjectsToRead;
    private Label label2;
    /// <summary>
    /// Checked by the message-reporting ioma, which clears it and throws the next time a message
    /// arrives.
    /// </summary>
    bool abort = false;

    public iomanx()
	{
        InitializeComponent();
        Dock = DockStyle.Fill;

        // The status box copies the panel's dock, location and size before the panel is removed
        // and disposed, so pnlStatus must not be used after construction.
        tbStatus = new iomaq();
        tbStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        tbStatus.Dock = pnlStatus.Dock;
        tbStatus.ReadOnly = true;
        tbStatus.BackColor = System.Drawing.Color.White;
        tbStatus.Location = pnlStatus.Location;
        tbStatus.Size = pnlStatus.Size;
        Controls.Remove(pnlStatus);
        Controls.Add(tbStatus);
        tbStatus.BringToFront();
        pnlStatus.Dispose();
    }

	protected override void Dispose( bool a )
	{
		if( a )
		{
			if (dkn != null) dkn.Dispose();
		}
		base.Dispose( a );
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
    void InitializeComponent()
	{
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomanx));
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.gbConn = new System.Windows.Forms.GroupBox();
        this.spMaxObjectsToRead = new System.Windows.Forms.NumericUpDown();
        this.label2 = new System.Windows.Forms.Label();
        this.btCreateAddressBook = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.btTest = new System.Windows.Forms.Button();
        this.label6 = new System.Windows.Forms.Label();
        this.tbAddress = new System.Windows.Forms.TextBox();
        this.gbConn.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxObjectsToRead)).BeginInit();
        this.SuspendLayout();
        // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";
        // 
        // gbConn
        // 
        this.gbConn.Controls.Add(this.spMaxObjectsToRead);
        this.gbConn.Controls.Add(this.label2);
        this.gbConn.Controls.Add(this.btCreateAddressBook);
        this.gbConn.Controls.Add(this.label1);
        this.gbConn.Controls.Add(this.spTimeout);
        this.gbConn.Controls.Add(this.btTest);
        this.gbConn.Controls.Add(this.label6);
        this.gbConn.Controls.Add(this.tbAddress);
        resources.ApplyResources(this.gbConn, "gbConn");
        this.gbConn.Name = "gbConn";
        this.gbConn.TabStop = false;
        // 
        // spMaxObjectsToRead
        // 
        resources.ApplyResources(this.spMaxObjectsToRead, "spMaxObjectsToRead");
        this.spMaxObjectsToRead.Maximum = new decimal(new int[] {
        65535,
        0,
        0,
        0});
        this.spMaxObjectsToRead.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.spMaxObjectsToRead.Name = "spMaxObjectsToRead";
        this.spMaxObjectsToRead.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // btCreateAddressBook
        // 
        resources.ApplyResources(this.btCreateAddressBook, "btCreateAddressBook");
        this.btCreateAddressBook.Name = "btCreateAddressBook";
        this.btCreateAddressBook.UseVisualStyleBackColor = true;
        this.btCreateAddressBook.Click += new System.EventHandler(this.btCreateAddressBook_Click);
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // spTimeout
        // 
        resources.ApplyResources(this.spTimeout, "spTimeout");
        this.spTimeout.Maximum = new decimal(new int[] {
        300,
        0,
        0,
        0});
        this.spTimeout.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.spTimeout.Name = "spTimeout";
        this.spTimeout.Value = new decimal(new int[] {
        5,
        0,
        0,
        0});
        // 
        // btTest
        // 
        resources.ApplyResources(this.btTest, "btTest");
        this.btTest.Name = "btTest";
        this.btTest.UseVisualStyleBackColor = true;
        this.btTest.Click += new System.EventHandler(this.TestConnection);
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // tbAddress
        // 
        resources.ApplyResources(this.tbAddress, "tbAddress");
        this.tbAddress.Name = "tbAddress";
        // 
        // iomanx
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlStatus);
        this.Controls.Add(this.gbConn);
        this.Name = "AbbXplorerMmsConnControl";
        this.gbConn.ResumeLayout(false);
        this.gbConn.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spMaxObjectsToRead)).EndInit();
        this.ResumeLayout(false);

	}
	#endregion

	public void ioma(IDiagnoseProvider source, List<DiagnoseRequest> requests, ref int errors)
	{
	}

    public void ioma(object[] ns)
	{
    }

	public void ioma(iocalv module)
	{
        // The log is kept when the same module is selected again and is cleared only when the
        // selection changes.
        if (!ReferenceEquals(selectedIoModule, module))
        {
            tbStatus.Clear();
        }
        selectedIoModule = module as ioclo;
        CAbbMmsConnectionConfig config = selectedIoModule.iocb;

        tbAddress.Text = config.IpAddress;
        NumericUpDownHelper.SetIntValue(spTimeout, config.Timeout);
        NumericUpDownHelper.SetIntValue(spMaxObjectsToRead, config.MaxObjectsPerRead);
    }

    public void iomb()
    {
        // With no module selected, or a read-only one, the stored config is left unchanged.
        if (selectedIoModule == null || selectedIoModule.IsReadOnly) return;

        CAbbMmsConnectionConfig config = selectedIoModule.iocb;

        config.IpAddress = tbAddress.Text;
        config.Timeout = NumericUpDownHelper.GetIntValue(spTimeout);
        config.MaxObjectsPerRead = NumericUpDownHelper.GetIntValue(spMaxObjectsToRead);
    }

    public void ioma(bool a)
    {
        tbAddress.ReadOnly = a;

        iomjm.ioma(spTimeout, a, 1);
        iomjm.ioma(spMaxObjectsToRead, a, 1);
        
        btTest.Enabled = !a;
    }

    public void ioma(DiagCommandType command)
    {
        try
        {
            // Finished can arrive from the provider's thread, so the call re-enters itself on the
            // UI thread; any exception here is swallowed.
            if (InvokeRequired)
            {
                Invoke((Action<DiagCommandType>)ioma, new object[] { command });
                return;
            }

            iomjp.ape.Cursor = Cursors.Default;
            tbStatus.Cursor = Cursors.Default;
            btTest.Enabled = true;

            // Only the address-book command triggers this extra iogk(true) call once it completes.
            if (command == DiagCommandType.AbbMmsCreateAddressBook)
            {
                iomanw.ioma.iogk(true);
            }
        }
        catch( Exception ) {}
    }

    delegate void ReportMessageCallBack(qualeliaMessageType type, string message, bool overwrite);

    public void ioma(qualeliaMessageType type, string message, bool overwrite)
    {
        // Throwing here unwinds out of the caller's Report call, so a running command sees the
        // exception in its own code.
        if (abort)
        {
            abort = false;
            throw new Exception("Aborted by user");
        }

        if (InvokeRequired)
        {
            Invoke(new ReportMessageCallBack(ioma), type, message, overwrite);
            return;
        }

        tbStatus.ioma( type, message, overwrite );
    }

    private void TestConnection( object sender, EventArgs args )
    {
        // The fields are saved first so that the command args carry what the user currently sees.
        iomb();
        btTest.Enabled = false;
        DiagCommandType command = DiagCommandType.AbbMmsTestConnection;
        var cb = new MyCallBack(this, command);
        var dia = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
        // With no IDiagnoseProvider2 available, Finished runs right away and re-enables the test
        // button.
        if (dia == null)
        {
            cb.Finished();

            return;
        }
        iomjp.ape.Cursor = Cursors.WaitCursor;
        tbStatus.Cursor = Cursors.WaitCursor;
        tbStatus.Clear();
        try
        {
            CAbbMmsConnectionArgs args1 = new CAbbMmsConnectionArgs( selectedIoModule.iocb, selectedIoModule.Name, cb );

            // A false result means the command did not start, so this method finishes it itself. A
            // true result leaves Finished to the provider.
            if( !dia.DoCommand( command, args1 ) )
                cb.Finished();
        }
        catch( Exception ex )
        {
            cb.Report( qualeliaMessageType.Error, ex.Message, false );
            cb.Finished();
        }
    }

	/// <summary>
	/// Same flow as TestConnection, but it sends the address-book command.
	/// </summary>
	private void btCreateAddressBook_Click(object sender, System.EventArgs e)
	{
        iomb();
        btTest.Enabled = false;
        DiagCommandType command = DiagCommandType.AbbMmsCreateAddressBook;
        var cb = new MyCallBack(this, command);
        var dia = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
        if (dia == null)
        {
            cb.Finished();

            return;
        }
        iomjp.ape.Cursor = Cursors.WaitCursor;
        tbStatus.Cursor = Cursors.WaitCursor;
        tbStatus.Clear();
        try
        {
            CAbbMmsConnectionArgs args1 = new CAbbMmsConnectionArgs( selectedIoModule.iocb, selectedIoModule.Name, cb );

            if( !dia.DoCommand( command, args1 ) )
                cb.Finished();
        }
        catch( Exception ex )
        {
            cb.Report( qualeliaMessageType.Error, ex.Message, false );
            cb.Finished();
        }
    }

    /// <summary>
    /// Deriving from MarshalByRefObject lets the callback be passed by reference across an
    /// application-domain boundary. Finished clears owner, so any Report or Finished calls that
    /// arrive after the first Finished are ignored.
    /// </summary>
    private class MyCallBack : MarshalByRefObject, IQualeliaCallback
    {
        iomanx owner;
        DiagCommandType command;

        public MyCallBack( iomanx control, DiagCommandType cmd )
        {
            owner = control;
            command = cmd;
        }

        public void Finished()
        {
            if (owner != null) owner.ioma(command);
            owner = null;
        }

        public void Report( qualeliaMessageType type, string message, bool overwrite )
        {
            if (owner != null) owner.ioma( type, message, overwrite );
        }
    }
}
