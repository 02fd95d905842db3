/*
 * Windows Forms diagnostic panels for ENIP: one control shows a single UDP I/O stream and another
 * shows a connection's manager parameters, while the tree-node classes at the end hand out one
 * cached instance of each control. Each control implements IDiagControl, and the calls follow a
 * fixed order. SetControlObject binds the control to a tree node. AddRequests appends one
 * DiagnoseRequest and remembers that request's index in the list. UpdateResults reads the result
 * at the same index and fills the read-only text boxes, or blanks them when the result is missing.
 * The connection panel can also add an ENIPSniffer module to the device for the shown connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Processing;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Data;
using qualelia.IO.Diagnostics;
using qualelia.Diagnostics;
using qualelia.diagPlugin.HelperDialog;

namespace qualelia.Diagnostics
{
	partial class ENIPDiagUdpControl : UserControl, IDiagControl
	{
	//members
		ENIPDeviceInfo m_device;
		/// <summary>
		/// Built by SetControlObject; while it is null, AddRequests adds nothing, so UpdateResults
		/// only ever gets blanks.
		/// </summary>
		ENIPStreamDetailsRequest m_requestObj;
		int m_requestId;
		/// <summary>
		/// Position of this control's request in the shared request list; the results array must be
		/// parallel to that list, because UpdateResults reads results[m_details].
		/// </summary>
		int m_details;
		HexViewControl m_hex;

		/// <summary>
		/// Empty buffer shown when there is no frame; UpdateResults compares against this exact
		/// reference.
		/// </summary>
		byte[] m_hexbuffer;
	//Visual Components
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox tbSource;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbErrorCtr;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDest;
		private System.Windows.Forms.TextBox tbSeqCtr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbConnID;
		private System.Windows.Forms.TextBox tbDataLength;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbCreationTime;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbDataTime;
		private System.Windows.Forms.Panel pnlHex;

	//constructor
		public ENIPDiagUdpControl()
		{
			InitializeComponent();
			InitHex();
		}

		/// <summary>
		/// The node must be an ENIPDiagStreamNode; its connection key and direction flag are copied
		/// into the request object that AddRequests later sends.
		/// </summary>
		public void SetControlObject(DiagTreeObject ctrlObj)
		{
			ENIPDiagStreamNode obj = ctrlObj as ENIPDiagStreamNode;
			m_requestObj = new ENIPStreamDetailsRequest() { ConnKey = obj.ConnKey, T2O = obj.OrigT2O };
			m_device = obj.Device;
		}

		/// <summary>
		/// The list's count before the add is the new request's index: with 3 entries already
		/// present, the request lands at index 3 and m_details becomes 3, while Id gets the
		/// caller's count.
		/// </summary>
		public void AddRequests(List<DiagnoseRequest> requestlist, int count)
		{
			if (m_requestObj == null)
				return;
			m_requestId = count;
			m_details = requestlist.Count;
			DiagnoseRequest request = new DiagnoseRequest();
			request.RequestType = DiagnoseRequestType.ENIPStreamDetails;
			request.Id = count;
			request.Extra = m_requestObj;
			requestlist.Add(request);
		}

		public void UpdateResults(Object[] results)
		{
			ENIPStreamDetails stream = null;
			// A null or too-short results array falls through to the blank branch instead of
			// throwing.
			if (results != null && m_details < results.Length)
				stream = results[m_details] as ENIPStreamDetails;

			if (stream != null)
			{
				// update the stuff
				TBHelper.Update(tbSource, String.Format("{0}:{1}", TextHelper.PrintIPAddress(stream.SrcIP), stream.SrcPort));
				TBHelper.Update(tbDest, String.Format("{0}:{1}", TextHelper.PrintIPAddress(stream.DestIP), stream.DestPort));
				TBHelper.Update(tbConnID, stream.ConnID);
				TBHelper.Update(tbDataLength, stream.Datalen);
				TBHelper.Update(tbSeqCtr, stream.SequenceCount);
			}
			else
			{
				// This branch also blanks tbErrorCtr and tbCreationTime, which the branch above
				// leaves unchanged.
				TBHelper.Update(tbSource, "");
				TBHelper.Update(tbDest, "");
				TBHelper.Update(tbConnID, "");
				TBHelper.Update(tbDataLength, "");
				TBHelper.Update(tbSeqCtr, "");
				TBHelper.Update(tbErrorCtr, "");
				TBHelper.Update(tbCreationTime, "");
			}

			ENIPStreamData data = stream != null ? stream.Data : null;
			// The offset must lie inside the frame: for a 60-byte frame with IoDataOffset 42, the
			// hex view gets the 18 bytes from 42 to the end.
			if (data != null && data.IoDataOffset >= 0 && data.IoDataOffset < data.Frame.Length)
			{
				// TimestampFrame is taken as DateTime ticks and shown in the general "G" format.
				TBHelper.Update(tbDataTime, new DateTime(data.TimestampFrame).ToString("G"));
				m_hex.SetBuffer(data.Frame, (int)data.IoDataOffset, data.Frame.Length - (int)data.IoDataOffset, 0, data.Frame.Length - (int)data.IoDataOffset);
			}
			else
			{
				TBHelper.Update(tbDataTime, "");
				// The reference check avoids resetting the hex view to the same empty buffer on
				// every refresh.
				if (m_hex.GetData() != m_hexbuffer)
					m_hex.SetData(m_hexbuffer); // set empty buffer
			}
		}

	//initilaize control
		private void InitHex()
		{
			// Must run after InitializeComponent, because pnlHex is created there and its height
			// sets the hex view's height.
			m_hexbuffer = new byte[] { };
			m_hex = new HexViewControl();
			m_hex.Location = new Point(0, 0);
			m_hex.Height = pnlHex.Height; // keep this height constant
			m_hex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
			m_hex.SetData(m_hexbuffer);
			pnlHex.Controls.Add(m_hex);
			pnlHex.Resize += PnlHex_Resize;
		}
		private void PnlHex_Resize(object sender, EventArgs e)
		{
			// Centres the hex view while it fits: a 500-wide panel and a 400-wide view give left
			// 50; a wider view stays at 0.
			if (m_hex.Width <= pnlHex.Width)
				m_hex.Location = new Point((pnlHex.Width - m_hex.Width) / 2, 0); // center
			else
				m_hex.Location = new Point(0, 0);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ENIPDiagUdpControl));
			this.tbSource = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.tbErrorCtr = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDest = new System.Windows.Forms.TextBox();
			this.tbSeqCtr = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbConnID = new System.Windows.Forms.TextBox();
			this.tbDataLength = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tbCreationTime = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbDataTime = new System.Windows.Forms.TextBox();
			this.pnlHex = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// tbSource
			// 
			resources.ApplyResources(this.tbSource, "tbSource");
			this.tbSource.Name = "tbSource";
			this.tbSource.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbErrorCtr
			// 
			resources.ApplyResources(this.tbErrorCtr, "tbErrorCtr");
			this.tbErrorCtr.Name = "tbErrorCtr";
			this.tbErrorCtr.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbDest
			// 
			resources.ApplyResources(this.tbDest, "tbDest");
			this.tbDest.Name = "tbDest";
			this.tbDest.ReadOnly = true;
			// 
			// tbSeqCtr
			// 
			resources.ApplyResources(this.tbSeqCtr, "tbSeqCtr");
			this.tbSeqCtr.Name = "tbSeqCtr";
			this.tbSeqCtr.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbConnID
			// 
			resources.ApplyResources(this.tbConnID, "tbConnID");
			this.tbConnID.Name = "tbConnID";
			this.tbConnID.ReadOnly = true;
			// 
			// tbDataLength
			// 
			resources.ApplyResources(this.tbDataLength, "tbDataLength");
			this.tbDataLength.Name = "tbDataLength";
			this.tbDataLength.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbCreationTime
			// 
			resources.ApplyResources(this.tbCreationTime, "tbCreationTime");
			this.tbCreationTime.Name = "tbCreationTime";
			this.tbCreationTime.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbDataTime
			// 
			resources.ApplyResources(this.tbDataTime, "tbDataTime");
			this.tbDataTime.Name = "tbDataTime";
			this.tbDataTime.ReadOnly = true;
			// 
			// pnlHex
			// 
			resources.ApplyResources(this.pnlHex, "pnlHex");
			this.pnlHex.Name = "pnlHex";
			// 
			// ENIPDiagUdpControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlHex);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.tbDataTime);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbCreationTime);
			this.Controls.Add(this.tbSource);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbErrorCtr);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbDest);
			this.Controls.Add(this.tbSeqCtr);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.tbConnID);
			this.Controls.Add(this.tbDataLength);
			this.Controls.Add(this.label1);
			this.Name = "ENIPDiagUdpControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	partial class ENIPDiagTcpControl : UserControl, IDiagControl
	{
		/// <summary>
		/// Values1 to Values3 are lookup tables indexed by the PDUFlagsInterpreter fields type,
		/// owner and priority; an index past 1 or 3 would throw.
		/// </summary>
		private string[] Values1 = new string[]
		{
            "Exclusive (0)",
            "Redundant (1)",
		};
		private string[] Values2 = new string[]
		{
			"Null (0)",
			"Multicast (1)",
			"Point to point (2)",
			"Reserved (3)",
		};
		private string[] Values3 = new string[]
		{
			"Low priority (0)",
			"High priority (1)",
			"Scheduled (2)",
			"Urgent (3)",
		};

		/// <summary>
		/// Set by SetControlObject; its Key goes into the request, and its IPs and path are used
		/// for sniffer matching and creation.
		/// </summary>
		ENIPConnectionInfo m_connInfo;
		ENIPDeviceInfo m_device;
		/// <summary>
		/// Per-direction boxes in one fixed order; UpdateResults writes fields[0..4] by position,
		/// so both arrays must keep the same order and length.
		/// </summary>
		TextBox[] m_dirFields0, m_dirFields1;

		int m_details;
		/// <summary>
		/// Pixel gap between the O2T and T2O columns.
		/// </summary>
		const int column_gap = 6;
		/// <summary>
		/// The last details result, or null; btCreateMod_Click also reads it to size the sniffer
		/// headers.
		/// </summary>
		ENIPConnectionDetails m_connection;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox tbConnSerial;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbCreationTime;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbOVendor;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbOAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbTransport;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbTAddress;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbOSerial;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbConnPath;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbOSize;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox tbOPriority;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox tbOConnType;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox tbOOwner;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox tbORpi;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox tbTSize;
		private System.Windows.Forms.TextBox tbTPriority;
		private System.Windows.Forms.TextBox tbTConnType;
		private System.Windows.Forms.TextBox tbTOwner;
		private System.Windows.Forms.TextBox tbTRpi;
		private System.Windows.Forms.Label lbO2T;
		private System.Windows.Forms.Label lbT2O;
		private System.Windows.Forms.Button btCreateMod;

		public ENIPDiagTcpControl()
		{
			InitializeComponent();
			// Filled after InitializeComponent because the boxes exist only from then on.
			m_dirFields0 = new TextBox[] { tbORpi, tbOOwner, tbOConnType, tbOPriority, tbOSize };
			m_dirFields1 = new TextBox[] { tbTRpi, tbTOwner, tbTConnType, tbTPriority, tbTSize };
		}

		public void SetControlObject(DiagTreeObject ctrlObj)
		{
			ENIPDiagConnectionNode obj = ctrlObj as ENIPDiagConnectionNode;
			m_connInfo = obj.ConnInfo;
			m_device = obj.Device;

			// enable/disable
			btCreateMod.Enabled = !HasConnection();
		}

		public void AddRequests(List<DiagnoseRequest> requestlist, int count)
		{
			if (m_connInfo == null)
				return;
			m_details = requestlist.Count;
			DiagnoseRequest request = new DiagnoseRequest();
			request.RequestType = DiagnoseRequestType.ENIPConnDetails;
			request.Id = count;
			request.Extra = m_connInfo.Key;
			requestlist.Add(request);
		}

		public void UpdateResults(Object[] results)
		{
			m_connection = null;
			if (results != null && m_details < results.Length)
				m_connection = results[m_details] as ENIPConnectionDetails;
			if (m_connection != null && m_connection.ConnectionManager != null)
			{
				ENIPConnectionManagerInfo cminfo = m_connection.ConnectionManager;

				TBHelper.Update(tbConnSerial, cminfo.ConnSerialNum.ToString());
				TBHelper.Update(tbOVendor, cminfo.OriginatorVendor.ToString());
				TBHelper.Update(tbOSerial, cminfo.OriginatorSerial.ToString());

				// TransportTrigger bits are decoded here. For 0xA1, bit 0x80 is set, giving
				// "Server"; (0xA1>>4)&7 = 2 gives "Application Object"; the low nibble gives class
				// 1. Trigger values other than 1 or 2 all show as "Cyclic".
				bool bClientServerInit = (cminfo.TransportTrigger & 0x80) != 0;
				string sClientServerInit = bClientServerInit ? "Server" : "Client";
				int trigger = (cminfo.TransportTrigger >> 4) & 0x7;
				string sTrigger = trigger == 2 ? "Application Object" : trigger == 1 ? "Change-Of-State" : "Cyclic";
				string sTransport = string.Format("Direction: {0}, Trigger: {1}, Class: {2}", sClientServerInit, sTrigger, cminfo.TransportTrigger & 0xF);
				TBHelper.Update(tbTransport, sTransport);
				TBHelper.Update(tbConnPath, ConnPathHelper.PrintConnPath(m_connection.ConnectionPath, false));

				// i = 0 fills the O2T column and i = 1 fills the T2O column.
				for (int i = 0; i < 2; i++)
				{
					// i==0 -> connPara -- typically the originator params
					uint pdu_size = i == 0 ? cminfo.NetConnPara_O2T : cminfo.NetConnPara_T2O;
					uint req_pk_rate = i == 0 ? cminfo.PacketInterval_O2T : cminfo.PacketInterval_T2O;
					TextBox[] fields = i == 0 ? m_dirFields0 : m_dirFields1;

					// Shown as the value divided by 1000 with "ms": 10000 becomes "10 ms".
					TBHelper.Update(fields[0], ((double)(req_pk_rate) / 1000).ToString() + " ms");

					// Bit 0 of Flags is handed to the interpreter along with the parameter word,
					// from which it decodes type, owner, priority, fixed_length and size.
					PDUFlagsInterpreter interpreter = new PDUFlagsInterpreter(pdu_size, (cminfo.Flags & 1) != 0);

					TBHelper.Update(fields[1], Values1[interpreter.type]);
					TBHelper.Update(fields[2], Values2[interpreter.owner]);
					TBHelper.Update(fields[3], Values3[interpreter.priority]);
					if (interpreter.fixed_length)
					{
						TBHelper.Update(fields[4], $"{interpreter.size} bytes");
					
					}
					else
					{
						TBHelper.Update(fields[4], "Variable");
					}
				}
			}
			else
			{
				TBHelper.Update(tbConnSerial, "");
				TBHelper.Update(tbOVendor, "");
				TBHelper.Update(tbOSerial, "");
				TBHelper.Update(tbTransport, "");
				TBHelper.Update(tbConnPath, "");

				// Uses the length of m_dirFields0 for both arrays, which holds because both have
				// five entries.
				for (int i = 0; i < m_dirFields0.Length; i++)
				{
					TBHelper.Update(m_dirFields0[i], "");
					TBHelper.Update(m_dirFields1[i], "");
				}
			}

			// Creation time and addresses need only the details, so they still show when
			// ConnectionManager is null.
			if (m_connection != null)
			{
				TBHelper.Update(tbCreationTime, new DateTime(m_connection.CreationTime).ToString("G"));
				TBHelper.Update(tbOAddress, TextHelper.PrintIPAddress(m_connection.ShortInfo.OriginIP));
				TBHelper.Update(tbTAddress, TextHelper.PrintIPAddress(m_connection.ShortInfo.TargetIP));
			}
			else
			{
				TBHelper.Update(tbCreationTime, "");
				TBHelper.Update(tbOAddress, "");
				TBHelper.Update(tbTAddress, "");
			}
		}

		private void ENIPDiagTcpControl_SizeChanged(object sender, EventArgs e)
		{
			//resize our fields on resize
			if (m_dirFields0 == null) // not yet initialized if called from constructor
				return;

			// Splits the width of tbCreationTime into two columns. With 301 px: (301-6)/2 = 147,
			// and 6+294 = 300 < 301 moves the second column to start 7 px after the first, so
			// 147+7+147 = 301. With 300 px the gap stays 6.
			int clientWidth = tbCreationTime.Width;
			int field0width = (clientWidth - column_gap) / 2;
			int field1start = column_gap; // is also column gap

			// make sure the text fields don't end up overlapping
			if (field1start + field0width * 2 < clientWidth)
				field1start++; // additional pixel for odd client width

			foreach (TextBox tb in m_dirFields0)
				tb.Width = field0width;
			// T2O boxes start one gap right of the O2T column, and lbT2O keeps the same offset
			// from them that lbO2T has from tbORpi.
			int label_left = tbORpi.Right + field1start;
			lbT2O.Left = label_left + lbO2T.Left - tbORpi.Left;
			foreach (TextBox tb in m_dirFields1)
			{
				tb.Left = label_left;
				tb.Width = field0width;
			}
		}

		private void btCreateMod_Click(object sender, EventArgs e)
		{
			// Checks again so that a stale enabled button cannot add a duplicate sniffer.
			if (HasConnection())
				return;

			// create a Mod_Sniffer
			ENIPSnifferInfo modinfo = m_device.Modules.Create(ModuleType.ENIPSniffer) as ENIPSnifferInfo;
			// The module is added to Modules.List only if InsertModule returns true; its
			// parameters are set afterwards on the same object either way.
			if (m_device.InsertModule(modinfo))
				m_device.Modules.List.Add(modinfo);

			// set params
			modinfo.OriginatorIPAddress = TextHelper.PrintIPAddress(m_connInfo.OriginIP);
			modinfo.TargetIPAddress = TextHelper.PrintIPAddress(m_connInfo.TargetIP);
			modinfo.ConnectionPath = m_connInfo.ConnectionPath;
			modinfo.Name = "Sniffer " + modinfo.OriginatorIPAddress + " <-> " + modinfo.TargetIPAddress + " " + ConnPathHelper.PrintConnPath(modinfo.ConnectionPath, true);

			// if live, set sniffer header size based on trigger
			ENIPConnectionManagerInfo cminfo = m_connection != null ? m_connection.ConnectionManager : null;
			// Header sizes are set only when live connection-manager data exists; otherwise the
			// module keeps whatever Create gave it.
			if (cminfo != null)
			{
				int hdrsize = 0;
				// A nonzero class nibble adds 2. For trigger 0x01 with a fixed O2T size of 10, the
				// flag gives true and 10-2 = 8 >= 4, so O2T gets 6; a T2O type of 0 leaves T2O at
				// 2. The single | evaluates both sides, with the same result as ||.
				if ((cminfo.TransportTrigger&0xF) > 0)
					hdrsize += 2;
				modinfo.HeaderSizeO2T = hdrsize;
				bool bServerClient = (cminfo.TransportTrigger & 0x80) == 0; // 0 is server->client
				PDUFlagsInterpreter interpreter = new PDUFlagsInterpreter(cminfo.NetConnPara_O2T, (cminfo.Flags&1)!=0);
				if (interpreter.type == 1 | bServerClient)
					if (interpreter.size - hdrsize >= 4)
						modinfo.HeaderSizeO2T += 4; // wait for connection id
				modinfo.HeaderSizeT2O = hdrsize;
				interpreter = new PDUFlagsInterpreter(cminfo.NetConnPara_T2O, (cminfo.Flags&1)!=0);
				if (interpreter.type == 1)
					if (interpreter.size - hdrsize >= 4)
						modinfo.HeaderSizeT2O += 4; // wait for connection id
			}

			// refresh tree
			DataSelTree.Instance.RefreshTree(m_device);

			// Stays disabled until the next SetControlObject re-evaluates HasConnection.
			btCreateMod.Enabled = false;
		}

		private bool HasConnection()
		{
			// Returns true at the first sniffer on the device whose originator IP, target IP and
			// connection path all equal this connection's.
			foreach (ModuleInfo mif in m_device.AllModules)
			{
				ENIPSnifferInfo sniffMod = mif as ENIPSnifferInfo;
				if (sniffMod != null && sniffMod.OriginatorIP == m_connInfo.OriginIP && sniffMod.TargetIP == m_connInfo.TargetIP && ConnPathHelper.EqualConnPath(sniffMod.ConnectionPath, m_connInfo.ConnectionPath))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ENIPDiagTcpControl));
			this.tbConnSerial = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbCreationTime = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbOVendor = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbOAddress = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbTransport = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbTAddress = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbOSerial = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbConnPath = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbOSize = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbOPriority = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.tbOConnType = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tbOOwner = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.tbORpi = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.tbTSize = new System.Windows.Forms.TextBox();
			this.tbTPriority = new System.Windows.Forms.TextBox();
			this.tbTConnType = new System.Windows.Forms.TextBox();
			this.tbTOwner = new System.Windows.Forms.TextBox();
			this.tbTRpi = new System.Windows.Forms.TextBox();
			this.lbO2T = new System.Windows.Forms.Label();
			this.lbT2O = new System.Windows.Forms.Label();
			this.btCreateMod = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbConnSerial
			// 
			resources.ApplyResources(this.tbConnSerial, "tbConnSerial");
			this.tbConnSerial.Name = "tbConnSerial";
			this.tbConnSerial.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbCreationTime
			// 
			resources.ApplyResources(this.tbCreationTime, "tbCreationTime");
			this.tbCreationTime.Name = "tbCreationTime";
			this.tbCreationTime.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbOVendor
			// 
			resources.ApplyResources(this.tbOVendor, "tbOVendor");
			this.tbOVendor.Name = "tbOVendor";
			this.tbOVendor.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbOAddress
			// 
			resources.ApplyResources(this.tbOAddress, "tbOAddress");
			this.tbOAddress.Name = "tbOAddress";
			this.tbOAddress.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbTransport
			// 
			resources.ApplyResources(this.tbTransport, "tbTransport");
			this.tbTransport.Name = "tbTransport";
			this.tbTransport.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbTAddress
			// 
			resources.ApplyResources(this.tbTAddress, "tbTAddress");
			this.tbTAddress.Name = "tbTAddress";
			this.tbTAddress.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbOSerial
			// 
			resources.ApplyResources(this.tbOSerial, "tbOSerial");
			this.tbOSerial.Name = "tbOSerial";
			this.tbOSerial.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbConnPath
			// 
			resources.ApplyResources(this.tbConnPath, "tbConnPath");
			this.tbConnPath.Name = "tbConnPath";
			this.tbConnPath.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// tbOSize
			// 
			resources.ApplyResources(this.tbOSize, "tbOSize");
			this.tbOSize.Name = "tbOSize";
			this.tbOSize.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// tbOPriority
			// 
			resources.ApplyResources(this.tbOPriority, "tbOPriority");
			this.tbOPriority.Name = "tbOPriority";
			this.tbOPriority.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// tbOConnType
			// 
			resources.ApplyResources(this.tbOConnType, "tbOConnType");
			this.tbOConnType.Name = "tbOConnType";
			this.tbOConnType.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// tbOOwner
			// 
			resources.ApplyResources(this.tbOOwner, "tbOOwner");
			this.tbOOwner.Name = "tbOOwner";
			this.tbOOwner.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// tbORpi
			// 
			resources.ApplyResources(this.tbORpi, "tbORpi");
			this.tbORpi.Name = "tbORpi";
			this.tbORpi.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// tbTSize
			// 
			resources.ApplyResources(this.tbTSize, "tbTSize");
			this.tbTSize.Name = "tbTSize";
			this.tbTSize.ReadOnly = true;
			// 
			// tbTPriority
			// 
			resources.ApplyResources(this.tbTPriority, "tbTPriority");
			this.tbTPriority.Name = "tbTPriority";
			this.tbTPriority.ReadOnly = true;
			// 
			// tbTConnType
			// 
			resources.ApplyResources(this.tbTConnType, "tbTConnType");
			this.tbTConnType.Name = "tbTConnType";
			this.tbTConnType.ReadOnly = true;
			// 
			// tbTOwner
			// 
			resources.ApplyResources(this.tbTOwner, "tbTOwner");
			this.tbTOwner.Name = "tbTOwner";
			this.tbTOwner.ReadOnly = true;
			// 
			// tbTRpi
			// 
			resources.ApplyResources(this.tbTRpi, "tbTRpi");
			this.tbTRpi.Name = "tbTRpi";
			this.tbTRpi.ReadOnly = true;
			// 
			// lbO2T
			// 
			resources.ApplyResources(this.lbO2T, "lbO2T");
			this.lbO2T.Name = "lbO2T";
			// 
			// lbT2O
			// 
			resources.ApplyResources(this.lbT2O, "lbT2O");
			this.lbT2O.Name = "lbT2O";
			// 
			// btCreateMod
			// 
			resources.ApplyResources(this.btCreateMod, "btCreateMod");
			this.btCreateMod.Name = "btCreateMod";
			this.btCreateMod.UseVisualStyleBackColor = true;
			this.btCreateMod.Click += new System.EventHandler(this.btCreateMod_Click);
			// 
			// ENIPDiagTcpControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btCreateMod);
			this.Controls.Add(this.lbT2O);
			this.Controls.Add(this.lbO2T);
			this.Controls.Add(this.tbTSize);
			this.Controls.Add(this.tbConnPath);
			this.Controls.Add(this.tbTPriority);
			this.Controls.Add(this.tbTConnType);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.tbTOwner);
			this.Controls.Add(this.tbTransport);
			this.Controls.Add(this.tbTRpi);
			this.Controls.Add(this.tbCreationTime);
			this.Controls.Add(this.tbOSize);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbOPriority);
			this.Controls.Add(this.tbTAddress);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbOConnType);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.tbConnSerial);
			this.Controls.Add(this.tbOOwner);
			this.Controls.Add(this.tbOSerial);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbORpi);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.tbOAddress);
			this.Controls.Add(this.tbOVendor);
			this.Controls.Add(this.label1);
			this.Name = "ENIPDiagTcpControl";
			this.SizeChanged += new System.EventHandler(this.ENIPDiagTcpControl_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	#region Helper classes
	/// <summary>
	/// Each node kind returns one shared control stored in Main.ctrlStorage under a fixed key and
	/// created on first use, so every node of that kind reuses it and rebinds it through
	/// SetControlObject.
	/// </summary>
	class ENIPDiagDeviceNode : DiagTreeObject
	{
		public ENIPDiagDeviceNode(DiagTree dtree, ENIPDeviceInfo deviceObj) : base(dtree, deviceObj) { }

		public override System.Windows.Forms.Control GetControl()
		{
			Control retval = Main.ctrlStorage["ENIPDiagDeviceControl"] as Control;
			if (retval == null)
			{
				retval = new ENIPDiagDeviceControl();
				Main.ctrlStorage["ENIPDiagDeviceControl"] = retval;
			}
			return retval;
		}
	}

	class ENIPDiagConnectionNode : DiagTreeObject
	{
		public ENIPConnectionInfo ConnInfo;
		public ENIPDeviceInfo Device;
        /// <summary>
        /// The connection info goes to the base class and is also kept here for
        /// ENIPDiagTcpControl.SetControlObject.
        /// </summary>
        public ENIPDiagConnectionNode(DiagTree dtree, ENIPConnectionInfo info, ENIPDeviceInfo deviceObj) : base(dtree, info) {
			this.ConnInfo = info;
			this.Device = deviceObj;
		}

		public override System.Windows.Forms.Control GetControl()
		{
			Control retval = Main.ctrlStorage["ENIPDiagTcpControl"] as Control;
			if (retval == null)
			{
				retval = new ENIPDiagTcpControl();
				Main.ctrlStorage["ENIPDiagTcpControl"] = retval;
			}
			return retval;
		}
	}

	class ENIPDiagStreamNode : DiagTreeObject
	{
        public ulong ConnKey;
        public bool OrigT2O;
        public ENIPDeviceInfo Device;
		/// <summary>
		/// The base gets the device object, while origId and origT2O are kept for the stream
		/// request built in ENIPDiagUdpControl.SetControlObject.
		/// </summary>
		public ENIPDiagStreamNode(DiagTree dtree, ulong origId, bool origT2O, ENIPDeviceInfo deviceObj) : base(dtree, deviceObj) {
			this.ConnKey = origId;
			this.OrigT2O = origT2O;
			this.Device = deviceObj;
		}

		public override System.Windows.Forms.Control GetControl()
		{
			Control retval = Main.ctrlStorage["ENIPDiagUdpControl"] as Control;
			if (retval == null)
			{
				retval = new ENIPDiagUdpControl();
				Main.ctrlStorage["ENIPDiagUdpControl"] = retval;
			}
			return retval;
		}
	}
	#endregion
}
