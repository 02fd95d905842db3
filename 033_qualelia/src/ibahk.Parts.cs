using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using qualelia.Server.Archiver;
using qualelia.IoConfiguration;
using qualelia.Client;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls.Tree;

/// <summary>
/// The level panels derived from ibahk (DB time, MindSphere, Kafka and MQTT topic signals) reach the
/// base class's members under these names, and switch parts of the panel off for their level kind.
/// </summary>
internal partial class ibahk
{
	private bool showProfileSelectionValue = true;
	private bool showTimebaseValue = true;
	private bool showProfileDescriptionValue = true;

	// default profile check box and combo box (the derived levels have no default profile)
	protected CheckBox ibaae => ckDefProfile;
	protected ComboBox ibai => cbDefProfile;
	// caption and value of the second info line, the info group box, the timebase text, the profile grid
	protected Label ibap => label2;
	protected Label ibar => lbCompression;
	protected GroupBox iban => groupBox1;
	protected Label ibaq => lbTimebase;
	protected GridControl ibas => gridControl1;
	protected CSignalTreeEx apd => signalTree;

	protected bool ibaai { get { return locked; } set { locked = value; } }
	protected bool ibaaj { get { return dirty; } set { dirty = value; } }
	protected List<ArchiverSignal> ibaac { get { return levelSignals; } set { levelSignals = value; } }
	// the I/O configuration the MindSphere level syncs its signal list with (SyncSignalLists)
	protected CIoConfig editedSignals => ioConfig;
	protected Profile currentProfile => CurrentProfile;
	protected bool ibat { get { return showNormalProfiles; } set { showNormalProfiles = value; } }
	protected bool ibau { get { return showTriggerProfiles; } set { showTriggerProfiles = value; } }

	protected void ibae()
	{
		RebuildWorkingSignals();
	}

	/// <summary>The level option below the tree (store text values at start) that only file levels have.</summary>
	protected Control signalSelectionPanel => ckTextSignalValueAtStart;
	protected Control apg => signalSelectionPanel;

	/// <summary>Shows or hides the profile list (label and grid).</summary>
	protected bool showProfileSelection
	{
		get { return showProfileSelectionValue; }
		set
		{
			showProfileSelectionValue = value;
			lbProfiles.Visible = value;
			gridControl1.Visible = value;
		}
	}

	/// <summary>Shows or hides the timebase line of the profile info.</summary>
	protected bool showTimebase
	{
		get { return showTimebaseValue; }
		set
		{
			showTimebaseValue = value;
			label1.Visible = value;
			lbTimebase.Visible = value;
		}
	}

	/// <summary>Shows or hides the profile info group.</summary>
	protected bool showProfileDescription
	{
		get { return showProfileDescriptionValue; }
		set
		{
			showProfileDescriptionValue = value;
			groupBox1.Visible = value;
		}
	}

	protected bool aph { get { return showProfileSelection; } set { showProfileSelection = value; } }
	protected bool api { get { return showTimebase; } set { showTimebase = value; } }
	protected bool apk { get { return showProfileDescription; } set { showProfileDescription = value; } }
}
