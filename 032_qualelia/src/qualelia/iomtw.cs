/*
 * Edits the DAQ server settings of a CXPactConfiguration. iomax binds a configuration and fills
 * the controls through ShowSettings, and iomay copies the controls back into
 * configuration.DaqServer. The Read button first saves the controls, then asks a diagnose provider
 * for the server's current configuration as text. ImportConfiguration parses that text line by
 * line: it rebuilds the links and tags of the XPact IO editor from SignalInfo entries, resolves
 * each address in the addressbook from iomtv, updates the priority and debug settings, then shows
 * them again and reports any errors. The Write button opens the iomtu backup dialog for this
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using qualelia;
using qualelia.Utility;
using qualelia.IoConfiguration;

using qualelia.View.Utility;
using Profiler = qualelia.Utility.Profiler;


namespace qualelia
{
	/// <summary>
	/// Summary description for XPactConfigurationControl.
	/// </summary>
	public class iomtw : System.Windows.Forms.UserControl, iomid
	{
		/// <summary>
		/// The password is read and written through this object, which replaces tbPassDummy in the
		/// constructor.
		/// </summary>
		private PasswordEdit passwordEdit;
		/// <summary>
		/// Set only by iomax; iomay and both button handlers use it without a null check.
		/// </summary>
		private CXPactConfiguration configuration;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown spTrace;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbMonitor;
		private System.Windows.Forms.NumericUpDown spDriver;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckDebug;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbPortNr;
		private System.Windows.Forms.ComboBox cbTcp;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbRemote;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbUser;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbFtp;
		private System.Windows.Forms.Button btRead;
		private System.Windows.Forms.Button btWrite;
		

		public iomtw()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			passwordEdit = PasswordEdit.ReplaceControl(tbPassDummy);
		}

		public void iomay()
		{
			CXPactDaqServerSettings settings = configuration.DaqServer;
			settings.PriorClass = Convert.ToInt32(spDriver.Value);
			settings.TracePrior = Convert.ToInt32(spTrace.Value);
			// The combo index is 0-based and MonPrior is 1-based: index 2 stores MonPrior 3.
			settings.MonPrior = cbMonitor.SelectedIndex + 1;
			settings.Debug = ckDebug.Checked;
			settings.DaqIpAddr = cbTcp.Text;
			int val;
			// A port text that is not an integer leaves the stored port unchanged.
			if (Int32.TryParse(tbPortNr.Text, out val))
				settings.DaqPortNr = val;
			settings.FtpIpAddr = cbFtp.Text;
			settings.FtpUser = tbUser.Text;
			settings.FtpPass = passwordEdit.Password;
			settings.FtpRemote = tbRemote.Text;
		}

		#region iomid Members

		public void iomax(object objectValue, object context)
		{
			CXPactConfiguration parent = objectValue as CXPactConfiguration;
			// Rebinding the same instance returns at once, so values the user has typed are not
			// overwritten by stored ones.
			if (parent == configuration)
				return;
			configuration = parent;
			ShowSettings(configuration.DaqServer);
		}

		#endregion

		private void ShowSettings(CXPactDaqServerSettings settings)
		{
			// NumericUpDown throws when Value is outside its range, so PriorClass must be 1..16
			// and TracePrior 0..5.
			spDriver.Value = settings.PriorClass;
			spTrace.Value = settings.TracePrior;
			// MonPrior must be 1..5 to select one of the five items; MonPrior 1 selects index 0.
			cbMonitor.SelectedIndex = settings.MonPrior - 1;
			ckDebug.Checked = settings.Debug;

			cbTcp.Items.Clear();
			cbFtp.Items.Clear();
			foreach (string ip in configuration.NetworkAddresses)
			{
				cbTcp.Items.Add(ip);
				cbFtp.Items.Add(ip);
			}
			// An empty stored address selects the first network address; otherwise the stored text
			// is shown even if it is not in the list.
			if (settings.DaqIpAddr.Length == 0 && cbTcp.Items.Count > 0)
				cbTcp.SelectedIndex = 0;
			else cbTcp.Text = settings.DaqIpAddr;

			tbPortNr.Text = settings.DaqPortNr.ToString();

			if (settings.FtpIpAddr.Length == 0 && cbFtp.Items.Count > 0)
				cbFtp.SelectedIndex = 0;
			else
				cbFtp.Text = settings.FtpIpAddr;
			tbUser.Text = settings.FtpUser;
			passwordEdit.Password = settings.FtpPass;
			tbRemote.Text = settings.FtpRemote;
		}

		private void btRead_Click(object sender, EventArgs e)
		{
			// Read configuration
			try
			{
				// Saving the controls first means the request uses the values currently on screen.
				iomay();
				using (new WaitCursor())
				{
					IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
					// A provider that does not implement IDiagnoseProvider3 ends the read
					// silently.
					if (diagnose == null)
						return;

					// get current config on server
					string data = diagnose.DoCommandEx(DiagCommandType.XPactReadConfig, configuration.DaqServer) as string;
					ImportConfiguration(data);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void ImportConfiguration(string data)
		{
			if (data == null || data.Length == 0) return;

			// This profile flag is passed to each tag's iopu call.
			bool comment = Profiler.ReadProfileBool("XPactConfig", "UseComment", false);

			iocbko editor = iomjp.ape.IoConfig.iocf(iocbbk.ioca(PcInterfaceType.XPact, 0)) as iocbko;
			if (editor == null)
				return;

			// links is the editor's own list and is searched again for each SignalInfo line; the
			// loop below works on an array copy, passing each existing link to iocaa.
			List<iocals> links = ((iocarg)editor).ioca(0).iocac;
			iocals[] links2 = links.ToArray();
			for (int i = 0; i < links2.Length; i++)
				((iocarg)editor).ioca.iocaa(links2[i].ioca);

			iomtv.ioma.iopv(false);
			// The cache is refreshed only if it has not been checked yet; without an addressbook
			// for this configuration name, the import stops here.
			iocbld addressbook = iomtv.ioma.ioca(configuration.Name);
			if (addressbook == null)
				return;

			addressbook.ioca((iocblb)null);

			StringBuilder errors = new StringBuilder();
			StringReader reader = new StringReader(data);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				// Blank lines and lines starting with ';' or '[' are skipped.
				if (line.Length == 0 || line[0] == ';' || line[0] == '[')
					continue;
				if (line.StartsWith("SignalInfo="))
				{
					line = line.Remove(0, "SignalInfo=".Length);
					// Nine comma fields are expected, and fields 0 and 1 are not used. Example:
					// "SignalInfo=a,b,2,1,10,0,3,100,Tag" gives board 2, link 1, offset 10, an
					// input (0 means input), bit 3, update time 100 and address "Tag[3]". A
					// non-numeric field makes int.Parse throw, which ends the import and is shown
					// by btRead_Click.
					string[] vals = line.Split(',');
					if (vals.Length != 9)
						continue;

					int boardNr			= int.Parse(vals[2]);
					int linkNr			= int.Parse(vals[3]);
					int addrOffset		= int.Parse(vals[4]);
					bool input			= int.Parse(vals[5]) == 0;
					int addrBitPos		= int.Parse(vals[6]);
					int updateTime		= int.Parse(vals[7]);
					string opcAddr		= vals[8];
					
					// Bit position 0 adds no suffix, so only bits above 0 are addressed as "[n]".
					if (addrBitPos > 0)
						opcAddr += "["+addrBitPos+"]";
					
					string opcAddrTag = "";
					// ioca fills opcAddrTag through the ref parameter; that value is passed on to
					// iopu.
					iocblg symbol = addressbook.ioca(opcAddr, ref opcAddrTag);
					if (symbol == null)
					{
						// symbol not found
						errors.Append(iomf.ioma("UnknownSymbol", opcAddr) + "\r\n");
						continue;
					}

					iocals link = null;
					List<iocals> links3 = links;
					// An existing link matches when both its link number and its board slot number
					// equal the line's values.
					for (int j = 0; j < links3.Count; j++)
					{
						iocals link2 = links3[j];
						CXPactLink info = (link2.ioca as iocbkq).ioca();
						if (info.LinkNr == linkNr && info.Board.SlotNr == boardNr)
						{
							link = link2;
							break;
						}
					}
					if (link == null)
					{
						// create new link
						CXPactLink xpactLink = null;
						// The first board with the slot number and a link with the link number is
						// used.
						foreach (CXPactBoard board in configuration.Boards)
						{
							if (board.SlotNr == boardNr)
							{
								foreach (CXPactLink boardLink in board.Links)
								{
									if (boardLink.LinkNr == linkNr)
									{
										xpactLink = boardLink;
										break;
									}
								}
								if (xpactLink != null)
									break;
							}
						}

						if (xpactLink == null)
						{
							// unknown
							errors.Append(iomf.ioma("XPactUnknownLink", boardNr, linkNr) + "\r\n");
							continue;
						}

						// A new XPactLink module is created, its first link is inserted at the
						// configured interface position, and the module is passed to iocz.
						iocbkq moduleInfo = iomjp.ape.IoConfig.iocab(ModuleType.XPactLink) as iocbkq;
						link = ((iocalv)moduleInfo).Links[0];
						((iocarg)editor).ioca(0).iocac(link, xpactLink.InterfacePos);

						iomjp.ape.IoConfig.iocz((iocalv)moduleInfo);
					}
					iocbks tag = null;
					// Inputs are taken from iocah and outputs from iocag; an offset beyond the
					// array leaves tag null, so the line has no effect.
					if (input)
					{
						if (addrOffset < link.iocah.Length)
							tag = link.iocah[addrOffset] as iocbks;
					}
					else
					{
						if (addrOffset < link.iocag.Length)
							tag = link.iocag[addrOffset] as iocbks;
					}
					if (tag != null)
					{
						tag.iopu(symbol, opcAddrTag, true, comment);
						tag.UpdateTime = updateTime;
					}
				}
				else if (line.StartsWith("MonPriority="))
				{
					int p;
					// The remaining keys change a setting only when their value parses as an
					// integer; for Debug, any non-zero value means true.
					if (Int32.TryParse(line.Remove(0, "MonPriority=".Length), out p))
						configuration.DaqServer.MonPrior = p;
				}
				else if (line.StartsWith("DrvPriorityClass="))
				{
					int drv;
					if (Int32.TryParse(line.Remove(0, "DrvPriorityClass=".Length), out drv))
						configuration.DaqServer.PriorClass = drv;
				}
				else if (line.StartsWith("TraceMaxPriority="))
				{
					int drv;
					if (Int32.TryParse(line.Remove(0, "TraceMaxPriority=".Length), out drv))
						configuration.DaqServer.TracePrior = drv;
				}
				else if (line.StartsWith("Debug="))
				{
					int deb;
					if (Int32.TryParse(line.Remove(0, "Debug=".Length), out deb))
						configuration.DaqServer.Debug = deb != 0;
				}
			}

			// process dialog settings
			ShowSettings(configuration.DaqServer);

			// The editor is passed to iomcj after all lines are processed and before the result is
			// shown.
			iomjp.ape.iomcj(editor, false);
			// All collected error lines are shown together in one message; otherwise a success
			// message is shown.
			if (errors.Length > 0)
			{
				MessageBox.Show(
					iomjp.ape,
					iomf.ioma("XPactImportError", errors.ToString()),
					btRead.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
			else
			{
				MessageBox.Show(
					iomjp.ape,
					iomf.ioma("XPactImportOk"),
					btRead.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

		}

		private void btWrite_Click(object sender, EventArgs e)
		{
			// Opens the backup dialog modally, owned by iomjp.ape; its result is not used.
			iomtu dlg = new iomtu(configuration);
			dlg.ShowDialog(iomjp.ape);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomtw));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ckDebug = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.spTrace = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.cbMonitor = new System.Windows.Forms.ComboBox();
			this.spDriver = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tbPortNr = new System.Windows.Forms.TextBox();
			this.cbTcp = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbRemote = new System.Windows.Forms.TextBox();
			this.tbPassDummy = new System.Windows.Forms.TextBox();
			this.tbUser = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cbFtp = new System.Windows.Forms.ComboBox();
			this.btRead = new System.Windows.Forms.Button();
			this.btWrite = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spTrace)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spDriver)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.ckDebug);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.spTrace);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cbMonitor);
			this.groupBox1.Controls.Add(this.spDriver);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ckDebug
			// 
			resources.ApplyResources(this.ckDebug, "ckDebug");
			this.ckDebug.Name = "ckDebug";
			this.ckDebug.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// spTrace
			// 
			resources.ApplyResources(this.spTrace, "spTrace");
			this.spTrace.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.spTrace.Name = "spTrace";
			this.spTrace.Value = new decimal(new int[] {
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
			// cbMonitor
			// 
			this.cbMonitor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMonitor.FormattingEnabled = true;
			this.cbMonitor.Items.AddRange(new object[] {
            resources.GetString("cbMonitor.Items"),
            resources.GetString("cbMonitor.Items1"),
            resources.GetString("cbMonitor.Items2"),
            resources.GetString("cbMonitor.Items3"),
            resources.GetString("cbMonitor.Items4")});
			resources.ApplyResources(this.cbMonitor, "cbMonitor");
			this.cbMonitor.Name = "cbMonitor";
			// 
			// spDriver
			// 
			resources.ApplyResources(this.spDriver, "spDriver");
			this.spDriver.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
			this.spDriver.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spDriver.Name = "spDriver";
			this.spDriver.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.tbPortNr);
			this.groupBox2.Controls.Add(this.cbTcp);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbPortNr
			// 
			resources.ApplyResources(this.tbPortNr, "tbPortNr");
			this.tbPortNr.Name = "tbPortNr";
			// 
			// cbTcp
			// 
			this.cbTcp.FormattingEnabled = true;
			resources.ApplyResources(this.cbTcp, "cbTcp");
			this.cbTcp.Name = "cbTcp";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.tbRemote);
			this.groupBox3.Controls.Add(this.tbPassDummy);
			this.groupBox3.Controls.Add(this.tbUser);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.cbFtp);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbRemote
			// 
			resources.ApplyResources(this.tbRemote, "tbRemote");
			this.tbRemote.Name = "tbRemote";
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
			this.tbPassDummy.Name = "tbPassDummy";
			this.tbPassDummy.UseSystemPasswordChar = true;
			// 
			// tbUser
			// 
			resources.ApplyResources(this.tbUser, "tbUser");
			this.tbUser.Name = "tbUser";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cbFtp
			// 
			this.cbFtp.FormattingEnabled = true;
			resources.ApplyResources(this.cbFtp, "cbFtp");
			this.cbFtp.Name = "cbFtp";
			// 
			// btRead
			// 
			resources.ApplyResources(this.btRead, "btRead");
			this.btRead.Name = "btRead";
			this.btRead.UseVisualStyleBackColor = true;
			this.btRead.Click += new System.EventHandler(this.btRead_Click);
			// 
			// btWrite
			// 
			resources.ApplyResources(this.btWrite, "btWrite");
			this.btWrite.Name = "btWrite";
			this.btWrite.UseVisualStyleBackColor = true;
			this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
			// 
			// XPactConfigurationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btWrite);
			this.Controls.Add(this.btRead);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "XPactConfigurationControl";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spTrace)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spDriver)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
