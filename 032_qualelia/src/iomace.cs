/*
 * A WinForms control with three tabs (configuration, content, diagnostics) that edits SNMP
 * settings, shows the OID tree offered to SNMP clients and displays live server diagnostics. iomax
 * loads a settings object into the controls and builds or refreshes the OID tree, and iomay writes
 * the controls back, storing checked tree leaves as OIDs relative to iocbed.iocc. ionl registers
 * diagnose requests chosen by the selected tab and tree node. iomac accepts only results that
 * carry the latest request id and routes them to UpdateDiag or UpdateObjectInfo. The MIB button
 * commits pending edits first, then compares them with the running server configuration before
 * downloading the generated files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QualeliaSnmpLib;
using Node = Crownwood.DotNetMagic.Controls.Node;
using NodeCollection = Crownwood.DotNetMagic.Controls.NodeCollection;

public class iomace : UserControl, iomid, iomih
{
	/// <summary>
	/// Combo box entry for a text encoding. It keeps the code page so iomax can select an entry by
	/// matching snmpSettings.iocg, and iomay can store the selected code page back.
	/// </summary>
	private class EncodingItem
	{
		private readonly string text;

		private readonly int codePage;

		public EncodingItem(EncodingInfo info)
		{
			// For code page 65001 the text reads like "65001 - Unicode (UTF-8)". ToString returns
			// this text, which is what the combo box shows.
			text = info.CodePage.ToString() + " - " + info.DisplayName;
			codePage = info.CodePage;
		}

		public string Text
		{
			get
			{
				return text;
			}
		}

		public int CodePage
		{
			get
			{
				return codePage;
			}
		}

		public override string ToString()
		{
			return this.Text;
		}
	}

	private iocagx ioData;

	/// <summary>
	/// Settings object taken from the data passed to iomax. iomay writes the control values into
	/// the same instance, so every edit lands on it.
	/// </summary>
	private iocbdu snmpSettings;

	private qualelia.Server.Archiver.ArchiverConfiguration archiverConfig;

	private iomj treeCheckHelper;

	/// <summary>
	/// Id returned by the last SetRequests call. iomac drops results that carry any other id, so
	/// late replies to an earlier tab or node are ignored.
	/// </summary>
	private int requestId;

	/// <summary>
	/// Bound once as the grid's DataSource and then changed in place, never replaced. Changes to it
	/// therefore need an explicit LayoutChanged call before the grid shows them.
	/// </summary>
	private List<QualeliaSnmpDiagClientVM> clients;

	private qualelia.View.Utility.PasswordEditWithConfirmation passwordEdit;

	/// <summary>
	/// Raised while tb_TextChanged writes filtered text back into a box, so the TextChanged event
	/// that this write raises is not filtered a second time.
	/// </summary>
	private bool filteringText;

	/// <summary>
	/// These four indices point past the images copied from the shared signal image list. The
	/// constructor appends the control's own strip at that point, so they are correct only while
	/// the strip's first four images are in the order closed folder, open folder, value, table.
	/// </summary>
	private static readonly int ImgFolderClosed = qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count;

	private static readonly int ImgFolderOpen = qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count + 1;

	private static readonly int ImgValue = qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count + 2;

	private static readonly int ImgTable = qualelia.IoConfiguration.SignalTreeImageList.List.Images.Count + 3;

	private IContainer components;

	private Crownwood.DotNetMagic.Controls.TabPage tabDiag;

	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;

	private Crownwood.DotNetMagic.Controls.TabPage tabConfig;

	private CheckBox ckEnable;

	private Label label8;

	private Label label7;

	private ComboBox cbEncryption;

	private ComboBox cbAuth;

	private TextBox tbEncryptionKey;

	private Label label6;

	private TextBox tbPass;

	private Label label5;

	private TextBox tbName;

	private Label label4;

	private Label label3;

	private TextBox tbCommunity;

	private Label label2;

	private NumericUpDown spPort;

	private Label label1;

	private ImageList imageList;

	private Label label9;

	private Crownwood.DotNetMagic.Controls.TabPage tabContent;

	private TextBox tbValue;

	private Label lbValue;

	private TextBox tbOid;

	private Label lbOid;

	private Label lbLicense;

	protected Crownwood.DotNetMagic.Controls.TreeControl tree;

	private PictureBox pbLicense;

	private Label label10;

	private TextBox tbStatus;

	private Button btClear;

	private Label label12;

	protected DevExpress.XtraGrid.GridControl gridControl1;

	protected DevExpress.XtraGrid.Views.Grid.GridView gridView1;

	protected DevExpress.XtraGrid.Columns.GridColumn colAddress;

	protected DevExpress.XtraGrid.Columns.GridColumn colProtocol;

	protected DevExpress.XtraGrid.Columns.GridColumn colMsgCounter;

	protected DevExpress.XtraGrid.Columns.GridColumn colLastMessage;

	private ToolTip toolTip;

	private TextBox tbType;

	private Label lbType;

	private Button btCreateMIB;

	private TextBox tbMibName;

	private Label lbMibName;

	private Label label11;

	private ComboBox cbEncoding;

	private Button btOpenLogFile;

	private CheckBox ckStartAcqOnError;

	private GroupBox gbTagSettings;

	private ComboBox cbDescriptionMode;

	private Label label13;

	private CheckBox ckAutoPublish;

	private Label label14;

	private TextBox tbEngineID;

	private Label label15;

	private TextBox tbUpdateTime;

	public iomace()
	{
		// The list must exist before InitializeComponent and before it is bound as the grid's data
		// source below.
		clients = new List<QualeliaSnmpDiagClientVM>();
		InitializeComponent();
		foreach (Image image in qualelia.IoConfiguration.SignalTreeImageList.List.Images)
		{
			imageList.Images.Add(image);
		}
		// Appended after the copied signal images, so the strip's images start at index Count,
		// which matches the Img* fields.
		imageList.Images.AddStrip(qualelia.Client.IOManagerResources.iomayg);
		tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.TwoStateCheck;
		tree.PathSeparator = "^";
		// The helper is built after the check mode and path separator are set on the tree.
		treeCheckHelper = new iomj(tree);
		// The item order must match the index mapping used in iomax and iomay: 0 is Comment1, 1 is
		// Comment2, 2 is Comment1And2.
		cbDescriptionMode.Items.Clear();
		cbDescriptionMode.Items.Add(iomf.ioma("Comment1"));
		cbDescriptionMode.Items.Add(iomf.ioma("Comment2"));
		cbDescriptionMode.Items.Add(iomf.ioma("Comment1And2"));
		gridControl1.DataSource = clients;
		foreach (DevExpress.XtraGrid.Columns.GridColumn item in gridView1.Columns)
		{
			// Captions come from resources with the two-character text \r\n. Replacing it with a
			// real line break lets a header span two lines.
			item.Caption = item.Caption.Replace("\\r\\n", "\r\n");
		}
		tabControl1.SelectedTab = tabConfig;
		tbCommunity.Tag = iomf.ioma("SnmpTooltipName");
		tbName.Tag = iomf.ioma("SnmpTooltipName");
		// The password box is swapped for a confirming editor. Its tooltip and validation are
		// attached to that editor, not to tbPass.
		passwordEdit = qualelia.View.Utility.PasswordEditWithConfirmation.ReplaceControl(tbPass);
		passwordEdit.Tag = iomf.ioma("SnmpTooltipPass");
		passwordEdit.ValidatePasswordEvent += ValidatePassword;
		tbEncryptionKey.Tag = iomf.ioma("SnmpTooltipEncr");
		EncodingInfo[] array = Encoding.GetEncodings();
		EncodingItem[] array2 = new EncodingItem[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = new EncodingItem(array[i]);
		}
		cbEncoding.Items.AddRange(array2);
	}

	/// <summary>
	/// Splits the width between the left OID/value column and the right MIB-name/type column. For
	/// example, with tree.Right 600 and lbOid.Left 10 the split is at 295. The right-column boxes
	/// are moved by the label's shift and stretched to the tree's right edge, and tbOid and tbValue
	/// end 6 pixels before the split.
	/// </summary>
	protected override void OnResize(EventArgs a)
	{
		base.OnResize(a);
		int num = (tree.Right - lbOid.Left) / 2;
		int num2 = num - lbMibName.Left;
		lbMibName.Left = num;
		tbMibName.Left += num2;
		tbMibName.Width = tree.Right - tbMibName.Left;
		lbType.Left = lbMibName.Left;
		tbType.Left = tbMibName.Left;
		tbType.Width = tbMibName.Width;
		tbOid.Width = num - tbOid.Left - 6;
		tbValue.Width = tbOid.Width;
	}

	/// <summary>
	/// Loads settings into the controls. A new data object gets a full tree build. The same object
	/// only has its Modules subtree rebuilt, which keeps the rest of the tree and its expansion
	/// state.
	/// </summary>
	public void iomax(object a, object b)
	{
		iocagx data = a as iocagx;
		snmpSettings = data.iocba;
		if (ioData != data)
		{
			ioData = data;
			BuildTree();
		}
		else
		{
			RebuildModules();
		}
		// The license icon and text depend on the result of this check, not on any setting.
		if (ioData.ioccx.ioca(137))
		{
			pbLicense.Image = new Icon(SystemIcons.Information, new Size(32, 32)).ToBitmap();
			lbLicense.Text = iomf.ioma("SNMPLicenseTextOk");
		}
		else
		{
			pbLicense.Image = new Icon(SystemIcons.Warning, new Size(32, 32)).ToBitmap();
			lbLicense.Text = iomf.ioma("SNMPLicenseTextError");
		}
		ckEnable.Checked = snmpSettings.ioca;
		ckStartAcqOnError.Checked = snmpSettings.iocb;
		// Changing this box can raise ckAutoPublish_CheckedChanged, which rebuilds the whole tree.
		// The stored checks are therefore applied last, after all the setters have run.
		ckAutoPublish.Checked = snmpSettings.iocc;
		// If the mode matches none of the three cases, the combo keeps its previous selection.
		iocanr descriptionMode = snmpSettings.iocd;
		switch (descriptionMode)
		{
		case iocanr.Comment1:
			cbDescriptionMode.SelectedIndex = 0;
			break;
		case iocanr.Comment2:
			cbDescriptionMode.SelectedIndex = 1;
			break;
		case iocanr.Comment1And2:
			cbDescriptionMode.SelectedIndex = 2;
			break;
		}
		qualelia.Utility.NumericUpDownHelper.SetIntValue(spPort, snmpSettings.ioce);
		EncodingItem selected = null;
		// If no installed encoding has the stored code page, selected stays null and the combo
		// shows nothing. iomay then leaves iocg unchanged.
		foreach (EncodingItem item in cbEncoding.Items)
		{
			if (item.CodePage == snmpSettings.iocg)
			{
				selected = item;
				break;
			}
		}
		cbEncoding.SelectedItem = selected;
		tbCommunity.Text = snmpSettings.ioch;
		// The combo index is treated as the enum value, so the item order in cbAuth and
		// cbEncryption must match QualeliaSnmpAuthenticationAlgorithm and QualeliaSnmpEncryptionAlgorithm.
		cbAuth.SelectedIndex = (int)snmpSettings.ioci.AuthAlgorithm;
		tbName.Text = snmpSettings.ioci.Username;
		passwordEdit.Password = snmpSettings.ioci.Password;
		cbEncryption.SelectedIndex = (int)snmpSettings.ioci.EncrAlgorithm;
		tbEncryptionKey.Text = snmpSettings.ioci.EncryptionKey;
		SetCheckedOids(snmpSettings.iocj);
	}

	/// <summary>
	/// Writes the control values back into snmpSettings. It is also called by the MIB button, so
	/// the server comparison there sees unsaved edits.
	/// </summary>
	public void iomay()
	{
		snmpSettings.ioca = ckEnable.Checked;
		snmpSettings.iocb = ckStartAcqOnError.Checked;
		snmpSettings.iocc = ckAutoPublish.Checked;
		snmpSettings.ioce = qualelia.Utility.NumericUpDownHelper.GetIntValue(spPort);
		// With no selection (index -1), iocd keeps its previous value.
		if (cbDescriptionMode.SelectedIndex == 0)
		{
			snmpSettings.iocd = iocanr.Comment1;
		}
		else if (cbDescriptionMode.SelectedIndex == 1)
		{
			snmpSettings.iocd = iocanr.Comment2;
		}
		else if (cbDescriptionMode.SelectedIndex == 2)
		{
			snmpSettings.iocd = iocanr.Comment1And2;
		}
		EncodingItem encodingItem = cbEncoding.SelectedItem as EncodingItem;
		if (encodingItem != null)
		{
			snmpSettings.iocg = encodingItem.CodePage;
		}
		snmpSettings.ioch = tbCommunity.Text;
		// Math.Max maps an empty combo (index -1) to algorithm 0 instead of casting -1 to the
		// enum.
		snmpSettings.ioci.AuthAlgorithm = (QualeliaSnmpAuthenticationAlgorithm)Math.Max(0, cbAuth.SelectedIndex);
		snmpSettings.ioci.Username = tbName.Text;
		snmpSettings.ioci.Password = passwordEdit.Password;
		snmpSettings.ioci.EncrAlgorithm = (QualeliaSnmpEncryptionAlgorithm)Math.Max(0, cbEncryption.SelectedIndex);
		snmpSettings.ioci.EncryptionKey = tbEncryptionKey.Text;
		// The OID list is rebuilt from the tree's checked leaves each time. Stored OIDs with no
		// node in the current tree are therefore dropped.
		snmpSettings.iocj.Clear();
		GetCheckedOids(tree.Nodes, snmpSettings.iocj);
	}

	/// <summary>
	/// Rebuilds the whole OID tree. Fixed library and product branches take their last sub-id from
	/// the QualeliaSnmp OID properties. The Product branch uses literal sub-ids for acquisition,
	/// data stores, modules and clients, and the QualeliaSnmp instance is disposed once the tree is
	/// built.
	/// </summary>
	private void BuildTree()
	{
		using (QualeliaSnmp qualeliaSnmp = new QualeliaSnmp(QualeliaSnmpProductId.cytaRio))
		{
			tree.Nodes.Clear();
			Node node = new Node(iocbed.ioca.ToString(), ImgFolderClosed);
			// The root carries the base OID as its tag. AddNode derives every descendant's OID,
			// and so its key, by extending the parent's tag.
			node.Tag = iocbed.ioca;
			node.CheckStates = Crownwood.DotNetMagic.Controls.NodeCheckStates.Inherit;
			tree.Nodes.Add(node);
			node.Expand();
			Node node2 = AddNode(node, qualeliaSnmp.OidQualeliaSnmpLib.GetLeastSignificantSubId(), "Library", ImgFolderClosed);
			AddNode(node2, qualeliaSnmp.OidQualeliaSnmpLibName.GetLeastSignificantSubId(), "Name", ImgValue);
			AddNode(node2, qualeliaSnmp.OidQualeliaSnmpLibVersion.GetLeastSignificantSubId(), "Version", ImgValue);
			AddNode(node2, qualeliaSnmp.OidQualeliaSnmpHostname.GetLeastSignificantSubId(), "Host name", ImgValue);
			AddNode(node2, qualeliaSnmp.OidQualeliaSnmpSystemTime.GetLeastSignificantSubId(), "System time", ImgValue);
			Node node3 = AddNode(node, qualeliaSnmp.OidQualeliaProduct.GetLeastSignificantSubId(), "cytaRio", ImgFolderClosed);
			node3.Expand();
			Node node4 = AddNode(node3, qualeliaSnmp.OidQualeliaProductGeneral.GetLeastSignificantSubId(), "General", ImgFolderClosed);
			AddNode(node4, qualeliaSnmp.OidQualeliaProductGeneralTitle.GetLeastSignificantSubId(), "Title", ImgValue);
			AddNode(node4, qualeliaSnmp.OidQualeliaProductGeneralVersion.GetLeastSignificantSubId(), "Version", ImgValue);
			Node node5 = AddNode(node4, qualeliaSnmp.OidQualeliaProductGeneralLicensing.GetLeastSignificantSubId(), "Licensing", ImgFolderClosed);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingIsValid.GetLeastSignificantSubId(), "Is valid", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingSn.GetLeastSignificantSubId(), "Serial number", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingHwId.GetLeastSignificantSubId(), "Hardware ID", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingType.GetLeastSignificantSubId(), "Dongle type", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingCustomer.GetLeastSignificantSubId(), "Customer", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingTimeLimit.GetLeastSignificantSubId(), "Time limit", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingDemoTimeLimit.GetLeastSignificantSubId(), "Demo time limit", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingSoftwareBuildDate.GetLeastSignificantSubId(), "Required EUP date", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingEupDate.GetLeastSignificantSubId(), "EUP date", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingEupGracePeriod.GetLeastSignificantSubId(), "EUP trial period days", ImgValue);
			AddNode(node5, qualeliaSnmp.OidQualeliaProductGeneralLicensingEupGracePeriodActive.GetLeastSignificantSubId(), "EUP trial period active", ImgValue);
			Node node6 = AddNode(node3, qualeliaSnmp.OidQualeliaProductSpecific.GetLeastSignificantSubId(), "Product", ImgFolderClosed);
			node6.Expand();
			Node node7 = AddNode(node6, 1u, "Acquisition", ImgFolderClosed);
			AddNode(node7, 1u, "IsMeasuring", ImgValue);
			AddNode(node7, 2u, "DisabledSignals", ImgValue);
			AddNode(node7, 3u, "StartReason", ImgValue);
			AddNode(node7, 4u, "RunTime", ImgValue);
			if (archiverConfig == null)
			{
				archiverConfig = iomjp.ape.iomq();
			}
			Node content = AddNode(node6, 2u, "Data stores", ImgFolderClosed);
			// Each entry's sub-id fixes its OID. The gap between 5 and 10 comes straight from
			// these literals, so changing a number moves that table's OIDs.
			Node[] array = new Node[9]
			{
				AddNode(content, 1u, "cytaRio table", ImgTable),
				AddNode(content, 2u, "qualeliaQDR table", ImgTable),
				AddNode(content, 3u, "qualeliaHD Time table", ImgTable),
				AddNode(content, 4u, "qualeliaHD Length table", ImgTable),
				AddNode(content, 5u, "qualeliaHD Event table", ImgTable),
				AddNode(content, 10u, "DB Time table", ImgTable),
				AddNode(content, 11u, "Kafka Time table", ImgTable),
				AddNode(content, 12u, "MindSphere Time table", ImgTable),
				AddNode(content, 13u, "MQTT Time table", ImgTable)
			};
			foreach (Node node8 in array)
			{
				Node node9 = AddNode(node8, 1u, "Columns", ImgFolderClosed);
				AddNode(node9, 1u, "Name", ImgValue);
				AddNode(node9, 2u, "Status", ImgValue);
				// Columns are chosen by matching substrings of the node text, for example "3.
				// qualeliaHD Time table". That table gets StoreAddress, Connected, Throughput and
				// the three buffer columns. "1. cytaRio table" gets FileName, FreeSpace and
				// RecordingTime, and "2. qualeliaQDR table" gets only FileName and FreeSpace.
				// Renaming a table label changes its columns.
				if (node8.Text.Contains("qualeliaHD") || node8.Text.Contains("DB") || node8.Text.Contains("Kafka") || node8.Text.Contains("MindSphere") || node8.Text.Contains("MQTT"))
				{
					AddNode(node9, 5u, "StoreAddress", ImgValue);
				}
				else
				{
					AddNode(node9, 3u, "FileName", ImgValue);
					AddNode(node9, 4u, "FreeSpace", ImgValue);
				}
				if (node8.Text.Contains("cytaRio") || node8.Text.Contains("DB") || node8.Text.Contains("Kafka") || node8.Text.Contains("MindSphere") || node8.Text.Contains("MQTT"))
				{
					AddNode(node9, 6u, "RecordingTime", ImgValue);
				}
				if (node8.Text.Contains("qualeliaHD") || node8.Text.Contains("DB") || node8.Text.Contains("Kafka") || node8.Text.Contains("MindSphere") || node8.Text.Contains("MQTT"))
				{
					AddNode(node9, 7u, "Connected", ImgValue);
					AddNode(node9, 8u, "Throughput", ImgValue);
				}
				if (node8.Text.Contains("qualeliaHD Time") || node8.Text.Contains("DB") || node8.Text.Contains("Kafka") || node8.Text.Contains("MindSphere") || node8.Text.Contains("MQTT"))
				{
					AddNode(node9, 9u, "BufferLevel", ImgValue);
					AddNode(node9, 10u, "FileBufferLevel", ImgValue);
					AddNode(node9, 11u, "FileBufferUnprocessed", ImgValue);
				}
			}
			// With auto publish on, the Modules branch is built without check boxes, so no module
			// signals can be picked one by one.
			Node content2 = AddNode(node6, 3u, "Modules", ImgFolderClosed, ckAutoPublish.Checked);
			AddModules(content2);
			Node node10 = AddNode(node6, 4u, "Clients", ImgFolderClosed);
			Node node11 = AddNode(node10, 1u, "Connections", ImgTable);
			Node node12 = AddNode(node11, 1u, "Columns", ImgFolderClosed);
			AddNode(node12, 1u, "Connected", ImgValue);
			AddNode(node12, 2u, "Name", ImgValue);
			AddNode(node12, 3u, "User", ImgValue);
			AddNode(node12, 4u, "Address", ImgValue);
			AddNode(node12, 5u, "StartTime", ImgValue);
			AddNode(node12, 6u, "NrReqSignals", ImgValue);
			AddNode(node12, 7u, "ClientLicense", ImgValue);
			AddNode(node12, 8u, "QPanelLicense", ImgValue);
		}
	}

	/// <summary>
	/// Adds a node for each module under the given node. Structured modules get only a Digital
	/// folder (sub-id 2) with one child per connector. Other modules get Analog (1) and Digital
	/// (2). Empty folders and modules are removed, so only modules with at least one valid signal
	/// stay.
	/// </summary>
	private void AddModules(Node a)
	{
		// The false argument is passed through unchanged, and the returned configuration supplies
		// the module list.
		qualelia.IoConfiguration.CIoConfig ioConfig = ioData.ioccq(false);
		bool num = !ckAutoPublish.Checked;
		foreach (qualelia.IoConfiguration.CModule module in ioConfig.Modules)
		{
			Node node = AddNode(a, (uint)module.ModuleNr, module.Name, module.ImageIndex, !num);
			if (module is qualelia.IoConfiguration.CStructuredModule)
			{
				Node node2 = AddNode(node, 2u, "Digital", ImgFolderClosed, !num);
				foreach (qualelia.IoConfiguration.CConnector connector in (module as qualelia.IoConfiguration.CStructuredModule).Connectors)
				{
					Node node3 = AddNode(node2, connector.BaseId.SignalNr, connector.Name, connector.ImageIndex, !num);
					AddSignals(node3, connector.Signals, !num);
				}
			}
			else
			{
				Node node4 = AddNode(node, 1u, "Analog", ImgFolderClosed, !num);
				AddSignals(node4, module.Analog, !num);
				Node node5 = AddNode(node, 2u, "Digital", ImgFolderClosed, !num);
				AddSignals(node5, module.Digital, !num);
			}
			if (node.Nodes.Count == 0)
			{
				node.Remove();
			}
		}
	}

	/// <summary>
	/// Refreshes only the Modules branch when the same data object is loaded again. It saves and
	/// restores the expanded nodes around the rebuild, and does nothing if the branch key is not in
	/// the tree.
	/// </summary>
	private void RebuildModules()
	{
		// This key must equal the OID string that AddNode assigned to the Modules node, otherwise
		// no refresh takes place.
		Node nodeFromKey = tree.GetNodeFromKey((iocbed.iocc + iocbed.iocf).ToString());
		if (nodeFromKey == null)
		{
			return;
		}
		List<string> expandedNodes = iomi.ioma(tree);
		nodeFromKey.Nodes.Clear();
		AddModules(nodeFromKey);
		iomi.ioma(tree, expandedNodes);
	}

	/// <summary>
	/// Creates a child whose text is the sub-id and label, for example b = 3 and c = "Modules"
	/// gives "3. Modules". Setting e hides the check box (None), otherwise the state is inherited.
	/// A negative f appends the child, and any other value inserts it at that index.
	/// </summary>
	private Node AddNode(Node a, uint b, string c, int d, bool e = false, int f = -1)
	{
		Node node = new Node(string.Format("{0}. {1}", b, c), d);
		// The child OID extends the parent's OID by sub-id b. Node keys are OID strings, so every
		// parent passed in must carry an QualeliaSnmpOid tag, or the ToString call below fails.
		QualeliaSnmpOid qualeliaSnmpOid = a.Tag as QualeliaSnmpOid;
		if (qualeliaSnmpOid != null)
		{
			qualeliaSnmpOid = new QualeliaSnmpOid(qualeliaSnmpOid, b);
		}
		node.Tag = qualeliaSnmpOid;
		node.Key = qualeliaSnmpOid.ToString();
		node.CheckStates = (e ? Crownwood.DotNetMagic.Controls.NodeCheckStates.None : Crownwood.DotNetMagic.Controls.NodeCheckStates.Inherit);
		if (f < 0)
		{
			a.Nodes.Add(node);
		}
		else
		{
			a.Nodes.Insert(f, node);
		}
		return node;
	}

	/// <summary>
	/// Adds one node for each valid signal, using SubSignalNr as the sub-id for sub-signals and
	/// SignalNr otherwise. A signal with no name is shown by its id text. If nothing was added, the
	/// group node removes itself, so the caller can check whether the parent has become empty.
	/// </summary>
	private void AddSignals(Node a, qualelia.IoConfiguration.CSignal[] b, bool c)
	{
		foreach (qualelia.IoConfiguration.CSignal signal in b)
		{
			if (signal.Valid)
			{
				AddNode(a, signal.Id.IsSubSignal ? signal.Id.SubSignalNr : signal.Id.SignalNr, string.IsNullOrEmpty(signal.Name) ? signal.Id.ToString() : signal.Name, signal.ImageIndex, c);
			}
		}
		if (a.Nodes.Count == 0)
		{
			a.Remove();
		}
	}

	private int FindInsertIndex(Node a, uint b)
	{
		for (int i = 0; i < a.Nodes.Count; i++)
		{
			Node node = a.Nodes[i];
			QualeliaSnmpOid qualeliaSnmpOid = node.Tag as QualeliaSnmpOid;
			if (qualeliaSnmpOid != null && qualeliaSnmpOid[qualeliaSnmpOid.Count - 1] > b)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Checks the nodes whose keys match the given relative OIDs. Because keys are absolute OID
	/// strings, the iocbed.iocc prefix and a dot are added back, for example prefix P and item 5.1
	/// give key "P.5.1". OIDs with no matching node are skipped. The helper calls surround the loop
	/// and its flag is raised only while the checks are applied.
	/// </summary>
	private void SetCheckedOids(List<QualeliaSnmpOid> a)
	{
		treeCheckHelper.ioma = true;
		treeCheckHelper.ioma();
		string text = iocbed.iocc.ToString() + ".";
		foreach (QualeliaSnmpOid item in a)
		{
			Node nodeFromKey = tree.GetNodeFromKey(text + item.ToString());
			if (nodeFromKey != null)
			{
				nodeFromKey.Checked = true;
			}
		}
		treeCheckHelper.iomb();
		treeCheckHelper.ioma = false;
	}

	/// <summary>
	/// Collects checked leaves depth-first in tree order. A folder's own check state is never
	/// stored, only the leaves below it. Each OID is stored relative to iocbed.iocc, which is the
	/// reverse of the prefixing in SetCheckedOids.
	/// </summary>
	private void GetCheckedOids(NodeCollection a, List<QualeliaSnmpOid> b)
	{
		foreach (Node node in a)
		{
			if (node.Nodes.Count > 0)
			{
				GetCheckedOids(node.Nodes, b);
			}
			else if (node.Checked && node.Tag is QualeliaSnmpOid)
			{
				QualeliaSnmpOid qualeliaSnmpOid = node.Tag as QualeliaSnmpOid;
				b.Add(qualeliaSnmpOid - iocbed.iocc);
			}
		}
	}

	/// <summary>
	/// Shows the new node's OID and clears the old value right away. It then re-issues the diagnose
	/// requests so the next object info is for this node.
	/// </summary>
	private void tree_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl _, Crownwood.DotNetMagic.Controls.NodeEventArgs a)
	{
		if (a.Node == null)
		{
			tbOid.Text = "";
			tbValue.Text = "";
		}
		else
		{
			tbOid.Text = ((a.Node.Tag != null) ? a.Node.Tag.ToString() : "");
			tbValue.Text = "";
		}
		UpdateRequests();
	}

	private void tree_AfterExpandCollapse(Crownwood.DotNetMagic.Controls.TreeControl _, Crownwood.DotNetMagic.Controls.NodeEventArgs a)
	{
		// Only folder nodes swap between the open and closed icons. Signal, value and table icons
		// are left as they are.
		if (a.Node.ImageIndex == ImgFolderClosed || a.Node.ImageIndex == ImgFolderOpen)
		{
			a.Node.ImageIndex = (a.Node.SelectedImageIndex = (a.Node.IsExpanded ? ImgFolderOpen : ImgFolderClosed));
		}
	}

	/// <summary>
	/// Chooses the requests from the visible tab: SNMP diagnostics on the diagnostics tab, or
	/// object info for the selected node's key on the content tab. Any other case clears the
	/// requests. When the provider supports DoCommandEx, it also fetches once right away so the
	/// view fills before the first periodic result, and errors from that fetch are ignored.
	/// </summary>
	public void ionl(qualelia.IDiagnoseProvider a)
	{
		qualelia.DiagnoseRequest[] array = null;
		if (tabDiag.Selected)
		{
			array = new qualelia.DiagnoseRequest[1]
			{
				new qualelia.DiagnoseRequest(qualelia.DiagnoseRequestType.SnmpDiag, 0, 0, 0)
			};
			if (a is qualelia.IDiagnoseProvider3 iDiagnoseProvider)
			{
				try
				{
					qualelia.IoConfiguration.CSnmpDiag diag = iDiagnoseProvider.DoCommandEx(qualelia.DiagCommandType.GetDiagnoseData, array[0]) as qualelia.IoConfiguration.CSnmpDiag;
					UpdateDiag(diag);
				}
				catch (Exception)
				{
				}
			}
		}
		else if (tabContent.Selected)
		{
			string text = null;
			if (tree.SelectedNode != null)
			{
				// The node key is the absolute OID string that AddNode set. It goes to the server
				// in the request's Extra field.
				text = (tree.SelectedNode.Key as string);
			}
			if (text != null)
			{
				array = new qualelia.DiagnoseRequest[1]
				{
					new qualelia.DiagnoseRequest(qualelia.DiagnoseRequestType.SnmpObjectInfo, 0, 0, 0)
				};
				array[0].Extra = text;
				if (a is qualelia.IDiagnoseProvider3 iDiagnoseProvider2)
				{
					try
					{
						QualeliaSnmpObjectInfo obj = iDiagnoseProvider2.DoCommandEx(qualelia.DiagCommandType.GetDiagnoseData, array[0]) as QualeliaSnmpObjectInfo;
						UpdateObjectInfo(obj);
					}
					catch (Exception)
					{
					}
				}
			}
		}
		if (array != null)
		{
			// Keeping the returned id lets iomac drop results from requests that have since been
			// replaced.
			requestId = a.SetRequests(array, 500);
		}
		else
		{
			a.ClearRequests();
		}
	}

	/// <summary>
	/// Takes a periodic result. It acts only when b matches the latest request id, and sends the
	/// first element of c to the handler for the visible tab. A null or empty array clears that
	/// tab's fields.
	/// </summary>
	public void iomac(string a, int b, object[] c)
	{
		if (b == requestId)
		{
			if (tabDiag.Selected)
			{
				UpdateDiag((c != null && c.Length != 0) ? (c[0] as qualelia.IoConfiguration.CSnmpDiag) : null);
			}
			else if (tabContent.Selected)
			{
				UpdateObjectInfo((c != null && c.Length != 0) ? (c[0] as QualeliaSnmpObjectInfo) : null);
			}
		}
	}

	private void UpdateObjectInfo(QualeliaSnmpObjectInfo a)
	{
		if (a == null)
		{
			qualelia.Utility.TBHelper.Update(tbMibName, "");
			qualelia.Utility.TBHelper.Update(tbValue, "");
			qualelia.Utility.TBHelper.Update(tbType, "");
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbMibName, a.MibName ?? "");
			qualelia.Utility.TBHelper.Update(tbValue, a.Value?.ToString() ?? "");
			qualelia.Utility.TBHelper.Update(tbType, a.MibDataType ?? "");
		}
	}

	private void UpdateRequests()
	{
		qualelia.IDiagnoseProvider iDiagnoseProvider = iomjp.ape.iomhb(false);
		if (iDiagnoseProvider != null)
		{
			ionl(iDiagnoseProvider);
		}
	}

	private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl _, Crownwood.DotNetMagic.Controls.TabPage a, Crownwood.DotNetMagic.Controls.TabPage b)
	{
		UpdateRequests();
	}

	/// <summary>
	/// Fills the diagnostics tab. A null argument clears every field and empties the client grid.
	/// Status is green with the port when the server runs, grey when it is stopped without an
	/// error, and red with the error text otherwise.
	/// </summary>
	private void UpdateDiag(qualelia.IoConfiguration.CSnmpDiag a)
	{
		if (a == null)
		{
			qualelia.Utility.TBHelper.Update(tbStatus, "");
			qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.LightGray);
			qualelia.Utility.TBHelper.Update(tbEngineID, "");
			qualelia.Utility.TBHelper.Update(tbUpdateTime, "");
			if (clients.Count > 0)
			{
				clients.Clear();
				gridView1.LayoutChanged();
			}
			return;
		}
		if (a.IsRunning)
		{
			qualelia.Utility.TBHelper.Update(tbStatus, iomf.ioma("SnmpServerOk", a.PortNr));
			qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Lime);
		}
		else if (string.IsNullOrEmpty(a.ErrorMsg))
		{
			qualelia.Utility.TBHelper.Update(tbStatus, iomf.ioma("SnmpServerDisabled"));
			qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.LightGray);
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbStatus, a.ErrorMsg);
			qualelia.Utility.TBHelper.UpdateBackColor(tbStatus, Color.Red);
		}
		// An UpdateTime of 0 is shown as "- " rather than "0 ms".
		if (a.UpdateTime == 0)
		{
			qualelia.Utility.TBHelper.Update(tbUpdateTime, "- ");
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbUpdateTime, a.UpdateTime.ToString() + " ms");
		}
		// The engine id is shown as spaced hex bytes. The bytes 0x80, 0x00, 0x1F give "80 00 1F",
		// and the capacity of three characters per byte covers the digits and separators.
		if (a.EngineID != null && a.EngineID.Length != 0)
		{
			byte[] engineID = a.EngineID;
			StringBuilder stringBuilder = new StringBuilder(engineID.Length * 3);
			foreach (byte b in engineID)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(" ");
				}
				stringBuilder.Append(b.ToString("X2"));
			}
			qualelia.Utility.TBHelper.Update(tbEngineID, stringBuilder.ToString());
		}
		else
		{
			qualelia.Utility.TBHelper.Update(tbEngineID, "");
		}
		// If the client count changed, the list is rebuilt. Otherwise each row is updated in place
		// by position, and flag records whether any row's data changed.
		bool flag = false;
		if (a.Clients == null)
		{
			if (clients.Count > 0)
			{
				clients.Clear();
				flag = true;
			}
		}
		else if (clients.Count != a.Clients.Count)
		{
			clients.Clear();
			foreach (QualeliaSnmpDiagClient client in a.Clients)
			{
				clients.Add(new QualeliaSnmpDiagClientVM(client));
			}
			flag = true;
		}
		else
		{
			for (int j = 0; j < clients.Count; j++)
			{
				if (clients[j].UpdateDiag(a.Clients[j]))
				{
					flag = true;
				}
			}
		}
		if (flag)
		{
			gridView1.LayoutChanged();
		}
		else
		{
			// Without data changes the grid is still repainted, because the row colour depends on
			// the current time through IsRecentMessage.
			gridView1.Invalidate();
		}
	}

	/// <summary>
	/// Asks the server to reset its SNMP diagnostics and ignores any failure. The grid updates with
	/// the next periodic result.
	/// </summary>
	private void btClear_Click(object _, EventArgs a)
	{
		if (iomjp.ape.iomhb(false) is qualelia.IDiagnoseProvider2 iDiagnoseProvider)
		{
			try
			{
				iDiagnoseProvider.DoCommand(qualelia.DiagCommandType.ClearSnmpDiag, null);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Colours every cell of a client row green when its last message is at most 10 minutes old,
	/// and grey otherwise.
	/// </summary>
	private void gridView1_CustomDrawCell(object _, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs a)
	{
		QualeliaSnmpDiagClientVM qualeliaSnmpDiagClientVM = gridView1.GetRow(a.RowHandle) as QualeliaSnmpDiagClientVM;
		if (qualeliaSnmpDiagClientVM != null)
		{
			if (qualeliaSnmpDiagClientVM.IsRecentMessage())
			{
				a.Appearance.BackColor = Color.PaleGreen;
			}
			else
			{
				a.Appearance.BackColor = Color.Gainsboro;
			}
		}
	}

	/// <summary>
	/// Keeps only ASCII letters and digits. If anything was removed, the text is rewritten and the
	/// caret moved back one place. For example, typing "-" after "ab" with the caret at 3 leaves
	/// "ab" with the caret at 2.
	/// </summary>
	private void tb_TextChanged(object a, EventArgs b)
	{
		if (!filteringText && a is TextBox textBox)
		{
			string text = textBox.Text;
			StringBuilder stringBuilder = new StringBuilder(text.Length);
			string text2 = text;
			foreach (char c in text2)
			{
				if (c >= 'a' && c <= 'z')
				{
					stringBuilder.Append(c);
				}
				else if (c >= 'A' && c <= 'Z')
				{
					stringBuilder.Append(c);
				}
				else if (c >= '0' && c <= '9')
				{
					stringBuilder.Append(c);
				}
			}
			if (stringBuilder.Length != text.Length)
			{
				filteringText = true;
				int selectionStart = textBox.SelectionStart;
				textBox.Text = stringBuilder.ToString();
				textBox.SelectionStart = Math.Max(0, selectionStart - 1);
				filteringText = false;
			}
		}
	}

	/// <summary>
	/// Shows the box's tag text as a tooltip just below it for 3000 ms. Boxes without a string tag
	/// show none.
	/// </summary>
	private void tb_Enter(object a, EventArgs b)
	{
		if (a is TextBox textBox && textBox.Tag is string text && !string.IsNullOrEmpty(text))
		{
			toolTip.Show(text, textBox, 0, textBox.Height + 1, 3000);
		}
	}

	private void tb_Leave(object a, EventArgs b)
	{
		if (a is TextBox a2)
		{
			toolTip.Hide(a2);
		}
	}

	/// <summary>
	/// Accepts an empty password, or one of at least 8 ASCII letters and digits. For example, "abc"
	/// fails on length and "abcdefg!" fails on the "!". On failure, c carries the sender's tag text
	/// as the message. On success c is null.
	/// </summary>
	private bool ValidatePassword(object a, string b, out string c)
	{
		c = (a as Control)?.Tag as string;
		if (b.Length > 0 && b.Length < 8)
		{
			return false;
		}
		foreach (char c2 in b)
		{
			if (c2 < 'a' || c2 > 'z')
			{
				if (c2 < 'A' || c2 > 'Z')
				{
					if (c2 >= '0' && c2 <= '9')
					{
						continue;
					}
					return false;
				}
			}
		}
		c = null;
		return true;
	}

	private void btCreateMIB_Click(object a, EventArgs b)
	{
		try
		{
			// Commits the current controls first, so the comparison below and the server see the
			// user's latest edits.
			iomay();
			if (!(iomjp.ape.iomhb(false) is qualelia.IDiagnoseProvider3 iDiagnoseProvider))
			{
				return;
			}
			// The server's running SNMP configuration comes back as XML text. An empty reply is
			// treated as the server not running.
			string text = iDiagnoseProvider.DoCommandEx(qualelia.DiagCommandType.GetSnmpConfig, null) as string;
			if (string.IsNullOrEmpty(text))
			{
				throw new Exception(iomf.ioma("MibErrorSnmpNotRunning"));
			}
			string text2;
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				// No external resolver is used while this reply is parsed.
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(text);
				iocbdu serverSettings = new iocbdu();
				serverSettings.ioca((XmlNode)xmlDocument);
				// If the running configuration differs from the edited one, the user must confirm,
				// and answering No cancels. Any parse or compare error is ignored and creation
				// continues.
				if (!serverSettings.iocb(snmpSettings) && MessageBox.Show(this, iomf.ioma("MibFileConfigChanges"), btCreateMIB.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
				{
					return;
				}
			}
			catch (Exception)
			{
			}
			// The last chosen folder is remembered in the profile and offered again the next time.
			text2 = qualelia.Utility.Profiler.ReadProfileString("IOManager", "MIBDestinationPath", "");
			using (qualelia.View.Utility.FolderBrowserDialogEx folderBrowserDialogEx = new qualelia.View.Utility.FolderBrowserDialogEx())
			{
				if (!string.IsNullOrEmpty(text2))
				{
					folderBrowserDialogEx.SelectedPath = text2;
				}
				folderBrowserDialogEx.Description = "Select the folder where the MIB files should be created.";
				folderBrowserDialogEx.ShowNewFolderButton = true;
				if (folderBrowserDialogEx.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				text2 = folderBrowserDialogEx.SelectedPath;
				qualelia.Utility.Profiler.WriteProfileString("IOManager", "MIBDestinationPath", text2);
			}
			if (!Directory.Exists(text2))
			{
				Directory.CreateDirectory(text2);
			}
			using (new qualelia.Utility.WaitCursor())
			{
				// The server creates the MIB files and returns their paths. A null reply is
				// reported as a lost connection, and a non-empty Error aborts with that text.
				qualelia.IoConfiguration.CSnmpMibFiles cSnmpMibFiles = iDiagnoseProvider.DoCommandEx(qualelia.DiagCommandType.CreateSnmpMibFiles, null) as qualelia.IoConfiguration.CSnmpMibFiles;
				if (cSnmpMibFiles == null)
				{
					throw new Exception("Failed to create MIB files: Connection lost");
				}
				if (!string.IsNullOrEmpty(cSnmpMibFiles.Error))
				{
					throw new Exception(cSnmpMibFiles.Error);
				}
				if (!(iomjp.ape.ioma is qualelia.IPdaServerManager2 iPdaServerManager2))
				{
					return;
				}
				qualelia.IPdaServerFiles serverSideFileHandler = iPdaServerManager2.GetServerSideFileHandler();
				if (serverSideFileHandler == null)
				{
					return;
				}
				List<qualelia.ServerFileInfo> list = new List<qualelia.ServerFileInfo>(cSnmpMibFiles.Files.Count);
				StringBuilder stringBuilder = new StringBuilder();
				foreach (string file in cSnmpMibFiles.Files)
				{
					string fileName = Path.GetFileName(file);
					// Each returned path is split into a folder under %serverpath% and a file
					// name. For example, "a\b\X.mib" gives folder "%serverpath%\a\b\" and name
					// "X.mib".
					string folderPath = "%serverpath%\\" + file.Substring(0, file.Length - fileName.Length);
					qualelia.ServerFileInfo[] filesInfo = serverSideFileHandler.GetFilesInfo(folderPath, fileName);
					if (filesInfo == null || filesInfo.Length == 0)
					{
						continue;
					}
					qualelia.ServerFileInfo[] array = filesInfo;
					foreach (qualelia.ServerFileInfo item in array)
					{
						list.Add(item);
						// One local target path is listed per file found, to be shown in the
						// confirmation text after the download.
						stringBuilder.AppendLine(Path.Combine(text2, fileName));
					}
				}
				// If nothing was found on the server, the user is told the files were not found.
				// After a successful download the user may open the target folder.
				if (list.Count > 0)
				{
					using (iomb downloadDialog = new iomb(list.ToArray(), text2, serverSideFileHandler))
					{
						if (downloadDialog.ShowDialog() == DialogResult.OK && MessageBox.Show(this, iomf.ioma("MIBFilesCreated", stringBuilder), btCreateMIB.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
						{
							Process.Start(text2);
						}
						return;
					}
				}
				MessageBox.Show(this, iomf.ioma("FileNotFound"), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, ex.Message, btCreateMIB.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	private void btOpenLogFile_Click(object _, EventArgs a)
	{
		iomjp.ape.iomhy("%serverpath%log", "SnmpLog.txt");
	}

	/// <summary>
	/// Rebuilding the tree changes whether Modules nodes have check boxes. The current checks are
	/// saved as relative OIDs first and applied again to the new nodes.
	/// </summary>
	private void ckAutoPublish_CheckedChanged(object _, EventArgs a)
	{
		List<QualeliaSnmpOid> checkedOids = new List<QualeliaSnmpOid>();
		GetCheckedOids(tree.Nodes, checkedOids);
		BuildTree();
		SetCheckedOids(checkedOids);
	}

	private void ckEnable_CheckedChanged(object _, EventArgs a)
	{
		iomjp.ape.iombw(ckEnable.Checked);
	}

	protected override void Dispose(bool a)
	{
		if (a && components != null)
		{
			components.Dispose();
		}
		base.Dispose(a);
	}

	/// <summary>
	/// Designer layout code. It limits the port to 1 through 65535 and fills cbAuth with two items
	/// and cbEncryption with three, in resource order. It also wires the text filter and tooltip
	/// handlers to the community, name, password and key boxes.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomace));
		this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
		this.label15 = new System.Windows.Forms.Label();
		this.tbUpdateTime = new System.Windows.Forms.TextBox();
		this.label14 = new System.Windows.Forms.Label();
		this.tbEngineID = new System.Windows.Forms.TextBox();
		this.btOpenLogFile = new System.Windows.Forms.Button();
		this.btClear = new System.Windows.Forms.Button();
		this.label12 = new System.Windows.Forms.Label();
		this.gridControl1 = new DevExpress.XtraGrid.GridControl();
		this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colProtocol = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colMsgCounter = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colLastMessage = new DevExpress.XtraGrid.Columns.GridColumn();
		this.label10 = new System.Windows.Forms.Label();
		this.tbStatus = new System.Windows.Forms.TextBox();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
		this.ckStartAcqOnError = new System.Windows.Forms.CheckBox();
		this.label11 = new System.Windows.Forms.Label();
		this.cbEncoding = new System.Windows.Forms.ComboBox();
		this.label9 = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.ckEnable = new System.Windows.Forms.CheckBox();
		this.label7 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.cbEncryption = new System.Windows.Forms.ComboBox();
		this.spPort = new System.Windows.Forms.NumericUpDown();
		this.cbAuth = new System.Windows.Forms.ComboBox();
		this.label2 = new System.Windows.Forms.Label();
		this.tbEncryptionKey = new System.Windows.Forms.TextBox();
		this.tbCommunity = new System.Windows.Forms.TextBox();
		this.label6 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.tbPass = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.tbName = new System.Windows.Forms.TextBox();
		this.tabContent = new Crownwood.DotNetMagic.Controls.TabPage();
		this.gbTagSettings = new System.Windows.Forms.GroupBox();
		this.cbDescriptionMode = new System.Windows.Forms.ComboBox();
		this.label13 = new System.Windows.Forms.Label();
		this.ckAutoPublish = new System.Windows.Forms.CheckBox();
		this.tbMibName = new System.Windows.Forms.TextBox();
		this.lbMibName = new System.Windows.Forms.Label();
		this.btCreateMIB = new System.Windows.Forms.Button();
		this.tbType = new System.Windows.Forms.TextBox();
		this.lbType = new System.Windows.Forms.Label();
		this.pbLicense = new System.Windows.Forms.PictureBox();
		this.tbValue = new System.Windows.Forms.TextBox();
		this.lbValue = new System.Windows.Forms.Label();
		this.tbOid = new System.Windows.Forms.TextBox();
		this.lbOid = new System.Windows.Forms.Label();
		this.lbLicense = new System.Windows.Forms.Label();
		this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.imageList = new System.Windows.Forms.ImageList(this.components);
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.tabDiag.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.gridControl1).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.gridView1).BeginInit();
		this.tabControl1.SuspendLayout();
		this.tabConfig.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.spPort).BeginInit();
		this.tabContent.SuspendLayout();
		this.gbTagSettings.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.pbLicense).BeginInit();
		this.SuspendLayout();
		//
		// tabDiag
		//
		this.tabDiag.Controls.Add(this.label15);
		this.tabDiag.Controls.Add(this.tbUpdateTime);
		this.tabDiag.Controls.Add(this.label14);
		this.tabDiag.Controls.Add(this.tbEngineID);
		this.tabDiag.Controls.Add(this.btOpenLogFile);
		this.tabDiag.Controls.Add(this.btClear);
		this.tabDiag.Controls.Add(this.label12);
		this.tabDiag.Controls.Add(this.gridControl1);
		this.tabDiag.Controls.Add(this.label10);
		this.tabDiag.Controls.Add(this.tbStatus);
		this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabDiag, "tabDiag");
		this.tabDiag.Name = "tabDiag";
		this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
		this.tabDiag.Selected = false;
		this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
		//
		// label15
		//
		resources.ApplyResources(this.label15, "label15");
		this.label15.Name = "label15";
		//
		// tbUpdateTime
		//
		resources.ApplyResources(this.tbUpdateTime, "tbUpdateTime");
		this.tbUpdateTime.Name = "tbUpdateTime";
		this.tbUpdateTime.ReadOnly = true;
		//
		// label14
		//
		resources.ApplyResources(this.label14, "label14");
		this.label14.Name = "label14";
		//
		// tbEngineID
		//
		resources.ApplyResources(this.tbEngineID, "tbEngineID");
		this.tbEngineID.Name = "tbEngineID";
		this.tbEngineID.ReadOnly = true;
		//
		// btOpenLogFile
		//
		resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
		this.btOpenLogFile.Name = "btOpenLogFile";
		this.btOpenLogFile.UseVisualStyleBackColor = true;
		this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
		//
		// btClear
		//
		resources.ApplyResources(this.btClear, "btClear");
		this.btClear.Name = "btClear";
		this.btClear.UseVisualStyleBackColor = true;
		this.btClear.Click += new System.EventHandler(this.btClear_Click);
		//
		// label12
		//
		resources.ApplyResources(this.label12, "label12");
		this.label12.Name = "label12";
		//
		// gridControl1
		//
		resources.ApplyResources(this.gridControl1, "gridControl1");
		this.gridControl1.MainView = this.gridView1;
		this.gridControl1.Name = "gridControl1";
		this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
		//
		// gridView1
		//
		this.gridView1.Appearance.Row.Options.UseTextOptions = true;
		this.gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAddress,
            this.colProtocol,
            this.colMsgCounter,
            this.colLastMessage});
		this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridView1.GridControl = this.gridControl1;
		this.gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
		this.gridView1.Name = "gridView1";
		this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
		this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.gridView1.OptionsBehavior.Editable = false;
		this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView1.OptionsCustomization.AllowFilter = false;
		this.gridView1.OptionsCustomization.AllowGroup = false;
		this.gridView1.OptionsCustomization.AllowSort = false;
		this.gridView1.OptionsDetail.AllowZoomDetail = false;
		this.gridView1.OptionsDetail.EnableMasterViewMode = false;
		this.gridView1.OptionsMenu.EnableColumnMenu = false;
		this.gridView1.OptionsMenu.EnableFooterMenu = false;
		this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridView1.OptionsNavigation.UseTabKey = false;
		this.gridView1.OptionsPrint.AutoWidth = false;
		this.gridView1.OptionsPrint.ExpandAllGroups = false;
		this.gridView1.OptionsPrint.PrintFooter = false;
		this.gridView1.OptionsPrint.PrintGroupFooter = false;
		this.gridView1.OptionsPrint.PrintHeader = false;
		this.gridView1.OptionsPrint.PrintHorzLines = false;
		this.gridView1.OptionsPrint.PrintVertLines = false;
		this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
		this.gridView1.OptionsView.ShowDetailButtons = false;
		this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView1.OptionsView.ShowGroupPanel = false;
		this.gridView1.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
		this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
		//
		// colAddress
		//
		resources.ApplyResources(this.colAddress, "colAddress");
		this.colAddress.FieldName = "Address";
		this.colAddress.Name = "colAddress";
		//
		// colProtocol
		//
		resources.ApplyResources(this.colProtocol, "colProtocol");
		this.colProtocol.FieldName = "Protocol";
		this.colProtocol.Name = "colProtocol";
		//
		// colMsgCounter
		//
		resources.ApplyResources(this.colMsgCounter, "colMsgCounter");
		this.colMsgCounter.FieldName = "MessageCounter";
		this.colMsgCounter.Name = "colMsgCounter";
		//
		// colLastMessage
		//
		resources.ApplyResources(this.colLastMessage, "colLastMessage");
		this.colLastMessage.FieldName = "LastMessage";
		this.colLastMessage.Name = "colLastMessage";
		//
		// label10
		//
		resources.ApplyResources(this.label10, "label10");
		this.label10.Name = "label10";
		//
		// tbStatus
		//
		resources.ApplyResources(this.tbStatus, "tbStatus");
		this.tbStatus.Name = "tbStatus";
		this.tbStatus.ReadOnly = true;
		//
		// tabControl1
		//
		this.tabControl1.BoldSelectedPage = true;
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfig,
            this.tabContent,
            this.tabDiag});
		this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
		//
		// tabConfig
		//
		this.tabConfig.Controls.Add(this.ckStartAcqOnError);
		this.tabConfig.Controls.Add(this.label11);
		this.tabConfig.Controls.Add(this.cbEncoding);
		this.tabConfig.Controls.Add(this.label9);
		this.tabConfig.Controls.Add(this.label8);
		this.tabConfig.Controls.Add(this.ckEnable);
		this.tabConfig.Controls.Add(this.label7);
		this.tabConfig.Controls.Add(this.label1);
		this.tabConfig.Controls.Add(this.cbEncryption);
		this.tabConfig.Controls.Add(this.spPort);
		this.tabConfig.Controls.Add(this.cbAuth);
		this.tabConfig.Controls.Add(this.label2);
		this.tabConfig.Controls.Add(this.tbEncryptionKey);
		this.tabConfig.Controls.Add(this.tbCommunity);
		this.tabConfig.Controls.Add(this.label6);
		this.tabConfig.Controls.Add(this.label3);
		this.tabConfig.Controls.Add(this.tbPass);
		this.tabConfig.Controls.Add(this.label4);
		this.tabConfig.Controls.Add(this.label5);
		this.tabConfig.Controls.Add(this.tbName);
		this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabConfig, "tabConfig");
		this.tabConfig.Name = "tabConfig";
		this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
		this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
		//
		// ckStartAcqOnError
		//
		resources.ApplyResources(this.ckStartAcqOnError, "ckStartAcqOnError");
		this.ckStartAcqOnError.Name = "ckStartAcqOnError";
		this.ckStartAcqOnError.UseVisualStyleBackColor = true;
		//
		// label11
		//
		resources.ApplyResources(this.label11, "label11");
		this.label11.Name = "label11";
		//
		// cbEncoding
		//
		resources.ApplyResources(this.cbEncoding, "cbEncoding");
		this.cbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbEncoding.FormattingEnabled = true;
		this.cbEncoding.Name = "cbEncoding";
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
		// ckEnable
		//
		resources.ApplyResources(this.ckEnable, "ckEnable");
		this.ckEnable.Name = "ckEnable";
		this.ckEnable.UseVisualStyleBackColor = true;
		this.ckEnable.CheckedChanged += new System.EventHandler(this.ckEnable_CheckedChanged);
		//
		// label7
		//
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		//
		// label1
		//
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		//
		// cbEncryption
		//
		this.cbEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbEncryption.FormattingEnabled = true;
		this.cbEncryption.Items.AddRange(new object[] {
            resources.GetString("cbEncryption.Items"),
            resources.GetString("cbEncryption.Items1"),
            resources.GetString("cbEncryption.Items2")});
		resources.ApplyResources(this.cbEncryption, "cbEncryption");
		this.cbEncryption.Name = "cbEncryption";
		//
		// spPort
		//
		resources.ApplyResources(this.spPort, "spPort");
		this.spPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
		this.spPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.spPort.Name = "spPort";
		this.spPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		//
		// cbAuth
		//
		this.cbAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbAuth.FormattingEnabled = true;
		this.cbAuth.Items.AddRange(new object[] {
            resources.GetString("cbAuth.Items"),
            resources.GetString("cbAuth.Items1")});
		resources.ApplyResources(this.cbAuth, "cbAuth");
		this.cbAuth.Name = "cbAuth";
		//
		// label2
		//
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		//
		// tbEncryptionKey
		//
		resources.ApplyResources(this.tbEncryptionKey, "tbEncryptionKey");
		this.tbEncryptionKey.Name = "tbEncryptionKey";
		this.tbEncryptionKey.UseSystemPasswordChar = true;
		this.tbEncryptionKey.TextChanged += new System.EventHandler(this.tb_TextChanged);
		this.tbEncryptionKey.Enter += new System.EventHandler(this.tb_Enter);
		this.tbEncryptionKey.Leave += new System.EventHandler(this.tb_Leave);
		//
		// tbCommunity
		//
		resources.ApplyResources(this.tbCommunity, "tbCommunity");
		this.tbCommunity.Name = "tbCommunity";
		this.tbCommunity.TextChanged += new System.EventHandler(this.tb_TextChanged);
		this.tbCommunity.Enter += new System.EventHandler(this.tb_Enter);
		this.tbCommunity.Leave += new System.EventHandler(this.tb_Leave);
		//
		// label6
		//
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		//
		// label3
		//
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		//
		// tbPass
		//
		resources.ApplyResources(this.tbPass, "tbPass");
		this.tbPass.Name = "tbPass";
		this.tbPass.UseSystemPasswordChar = true;
		this.tbPass.TextChanged += new System.EventHandler(this.tb_TextChanged);
		this.tbPass.Enter += new System.EventHandler(this.tb_Enter);
		this.tbPass.Leave += new System.EventHandler(this.tb_Leave);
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
		// tbName
		//
		resources.ApplyResources(this.tbName, "tbName");
		this.tbName.Name = "tbName";
		this.tbName.TextChanged += new System.EventHandler(this.tb_TextChanged);
		this.tbName.Enter += new System.EventHandler(this.tb_Enter);
		this.tbName.Leave += new System.EventHandler(this.tb_Leave);
		//
		// tabContent
		//
		this.tabContent.Controls.Add(this.gbTagSettings);
		this.tabContent.Controls.Add(this.tbMibName);
		this.tabContent.Controls.Add(this.lbMibName);
		this.tabContent.Controls.Add(this.btCreateMIB);
		this.tabContent.Controls.Add(this.tbType);
		this.tabContent.Controls.Add(this.lbType);
		this.tabContent.Controls.Add(this.pbLicense);
		this.tabContent.Controls.Add(this.tbValue);
		this.tabContent.Controls.Add(this.lbValue);
		this.tabContent.Controls.Add(this.tbOid);
		this.tabContent.Controls.Add(this.lbOid);
		this.tabContent.Controls.Add(this.lbLicense);
		this.tabContent.Controls.Add(this.tree);
		this.tabContent.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabContent.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabContent.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabContent, "tabContent");
		this.tabContent.Name = "tabContent";
		this.tabContent.SelectBackColor = System.Drawing.Color.Empty;
		this.tabContent.Selected = false;
		this.tabContent.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabContent.SelectTextColor = System.Drawing.Color.Empty;
		//
		// gbTagSettings
		//
		resources.ApplyResources(this.gbTagSettings, "gbTagSettings");
		this.gbTagSettings.Controls.Add(this.cbDescriptionMode);
		this.gbTagSettings.Controls.Add(this.label13);
		this.gbTagSettings.Controls.Add(this.ckAutoPublish);
		this.gbTagSettings.Name = "gbTagSettings";
		this.gbTagSettings.TabStop = false;
		//
		// cbDescriptionMode
		//
		this.cbDescriptionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbDescriptionMode.FormattingEnabled = true;
		resources.ApplyResources(this.cbDescriptionMode, "cbDescriptionMode");
		this.cbDescriptionMode.Name = "cbDescriptionMode";
		//
		// label13
		//
		resources.ApplyResources(this.label13, "label13");
		this.label13.Name = "label13";
		//
		// ckAutoPublish
		//
		resources.ApplyResources(this.ckAutoPublish, "ckAutoPublish");
		this.ckAutoPublish.Name = "ckAutoPublish";
		this.ckAutoPublish.UseVisualStyleBackColor = true;
		this.ckAutoPublish.CheckedChanged += new System.EventHandler(this.ckAutoPublish_CheckedChanged);
		//
		// tbMibName
		//
		resources.ApplyResources(this.tbMibName, "tbMibName");
		this.tbMibName.Name = "tbMibName";
		this.tbMibName.ReadOnly = true;
		//
		// lbMibName
		//
		resources.ApplyResources(this.lbMibName, "lbMibName");
		this.lbMibName.Name = "lbMibName";
		//
		// btCreateMIB
		//
		resources.ApplyResources(this.btCreateMIB, "btCreateMIB");
		this.btCreateMIB.Name = "btCreateMIB";
		this.btCreateMIB.UseVisualStyleBackColor = true;
		this.btCreateMIB.Click += new System.EventHandler(this.btCreateMIB_Click);
		//
		// tbType
		//
		resources.ApplyResources(this.tbType, "tbType");
		this.tbType.Name = "tbType";
		this.tbType.ReadOnly = true;
		//
		// lbType
		//
		resources.ApplyResources(this.lbType, "lbType");
		this.lbType.Name = "lbType";
		//
		// pbLicense
		//
		resources.ApplyResources(this.pbLicense, "pbLicense");
		this.pbLicense.Name = "pbLicense";
		this.pbLicense.TabStop = false;
		//
		// tbValue
		//
		resources.ApplyResources(this.tbValue, "tbValue");
		this.tbValue.Name = "tbValue";
		this.tbValue.ReadOnly = true;
		//
		// lbValue
		//
		resources.ApplyResources(this.lbValue, "lbValue");
		this.lbValue.Name = "lbValue";
		//
		// tbOid
		//
		resources.ApplyResources(this.tbOid, "tbOid");
		this.tbOid.Name = "tbOid";
		this.tbOid.ReadOnly = true;
		//
		// lbOid
		//
		resources.ApplyResources(this.lbOid, "lbOid");
		this.lbOid.Name = "lbOid";
		//
		// lbLicense
		//
		resources.ApplyResources(this.lbLicense, "lbLicense");
		this.lbLicense.Name = "lbLicense";
		//
		// tree
		//
		resources.ApplyResources(this.tree, "tree");
		this.tree.FocusNode = null;
		this.tree.HideLineNodes = null;
		this.tree.HotBackColor = System.Drawing.Color.Empty;
		this.tree.HotForeColor = System.Drawing.Color.Empty;
		this.tree.HotTrack = false;
		this.tree.ImageList = this.imageList;
		this.tree.LabelEdit = false;
		this.tree.Name = "tree";
		this.tree.SelectedNode = null;
		this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
		this.tree.SelectOnGotFocus = true;
		this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
		this.tree.AfterExpand += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterExpandCollapse);
		this.tree.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterExpandCollapse);
		//
		// imageList
		//
		this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
		resources.ApplyResources(this.imageList, "imageList");
		this.imageList.TransparentColor = System.Drawing.Color.Magenta;
		//
		// iomace
		//
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.tabControl1);
		this.Name = "SnmpConfigControl";
		this.tabDiag.ResumeLayout(false);
		this.tabDiag.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.gridControl1).EndInit();
		((System.ComponentModel.ISupportInitialize)this.gridView1).EndInit();
		this.tabControl1.ResumeLayout(false);
		this.tabConfig.ResumeLayout(false);
		this.tabConfig.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.spPort).EndInit();
		this.tabContent.ResumeLayout(false);
		this.tabContent.PerformLayout();
		this.gbTagSettings.ResumeLayout(false);
		this.gbTagSettings.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.pbLicense).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Grid row for one diagnosed SNMP client. It keeps the last snapshot and precomputed protocol
	/// and time strings, and reports whether a new snapshot changed anything so UpdateDiag can
	/// choose between a relayout and a repaint.
	/// </summary>
	private class QualeliaSnmpDiagClientVM
	{
		private QualeliaSnmpDiagClient diag;

		private string protocol;

		private string lastMessage;

		public QualeliaSnmpDiagClientVM(QualeliaSnmpDiagClient client)
		{
			// diag starts as null so the first UpdateDiag call always takes the new snapshot and
			// builds the strings.
			diag = null;
			UpdateDiag(client);
		}

		/// <summary>
		/// Returns false, keeping the old strings, when address, version, message count and last
		/// message time all match. A null snapshot is always taken and clears both strings.
		/// </summary>
		public bool UpdateDiag(QualeliaSnmpDiagClient newDiag)
		{
			if (diag != null && newDiag != null && diag.Address == newDiag.Address && diag.Version == newDiag.Version && diag.MessageCount == newDiag.MessageCount && diag.LastMessageReceived == newDiag.LastMessageReceived)
			{
				return false;
			}
			diag = newDiag;
			if (diag == null)
			{
				protocol = "";
				lastMessage = "";
			}
			else
			{
				// Joins the set version flags with commas and drops the last comma. For example,
				// V1 and V3 give "V1,V3", and no flags give an empty string.
				StringBuilder stringBuilder = new StringBuilder();
				if (diag.Version.HasFlag(QualeliaSnmpProtocolVersions.V1))
				{
					stringBuilder.Append("V1,");
				}
				if (diag.Version.HasFlag(QualeliaSnmpProtocolVersions.V2c))
				{
					stringBuilder.Append("V2c,");
				}
				if (diag.Version.HasFlag(QualeliaSnmpProtocolVersions.V3))
				{
					stringBuilder.Append("V3,");
				}
				if (stringBuilder.Length > 0)
				{
					protocol = stringBuilder.ToString(0, stringBuilder.Length - 1);
				}
				else
				{
					protocol = "";
				}
				lastMessage = diag.LastMessageReceived.ToLocalTime().ToString();
			}
			return true;
		}

		public string Address
		{
			get
			{
				if (diag == null)
				{
					return "";
				}
				return diag.Address;
			}
		}

		public string Protocol
		{
			get
			{
				return protocol;
			}
		}

		public uint MessageCounter
		{
			get
			{
				if (diag == null)
				{
					return 0u;
				}
				return diag.MessageCount;
			}
		}

		public string LastMessage
		{
			get
			{
				return lastMessage;
			}
		}

		/// <summary>
		/// True when the last message is at most 10 minutes older than UtcNow. A row with no
		/// snapshot is never recent.
		/// </summary>
		public bool IsRecentMessage()
		{
			if (diag != null)
			{
				return (DateTime.UtcNow - diag.LastMessageReceived).TotalMinutes <= 10d;
			}
			return false;
		}
	}
}
