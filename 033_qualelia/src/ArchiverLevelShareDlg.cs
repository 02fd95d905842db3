/*
 * Modal dialog that edits a list of Share objects shown in an editable combo box. SetShares wraps
 * each Share in a ShareItem inside a BindingList bound to the combo. currentShare is the share
 * whose remark and user limit the panel shows. Each selection change first writes the panel back
 * into that share, then loads the new one. GetShares flushes the pending edits and returns every
 * share, or an empty list when sharing is unchecked. MaxUsers -2 disables the limit checkbox and
 * is kept as is, -1 means unlimited, and any other value is the limit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using qualelia.Client.Properties;
using qualelia.Utility;

public class ArchiverLevelShareDlg : Form
{
	/// <summary>
	/// Wraps a Share so the combo displays its NetName through ToString. A new item gets a Share
	/// named by the localized "NetwShareNew" text.
	/// </summary>
	private class ShareItem
	{
		private Share share;

		public Share Value => share;

		public ShareItem()
		{
			share = new Share();
			share.NetName = ibalm.ibaa("NetwShareNew");
		}

		public ShareItem(Share value)
		{
			share = value;
		}

		public override string ToString()
		{
			if (share != null)
			{
				return share.NetName;
			}
			return "";
		}
	}

	private BindingList<ShareItem> shares;

	private ShareItem currentShare;

	private IContainer components;

	private CheckBox ckShareFolder;

	private ComboBox cbShares;

	private Label label1;

	private Panel pnlShareInfo;

	private Label label2;

	private TextBox tbComments;

	private CheckBox ckLimitUsers;

	private NumericUpDown numSimulUsers;

	private Button btCancel;

	private Button btOK;

	private Button btAddShare;

	private Button btRemove;

	public ArchiverLevelShareDlg()
	{
		InitializeComponent();
		shares = new BindingList<ShareItem>();
		cbShares.DataSource = shares;
	}

	public void SetShares(List<Share> shareList)
	{
		// A null list leaves the current shares and checkbox unchanged.
		if (shareList == null)
		{
			return;
		}
		shares.Clear();
		foreach (Share item in shareList)
		{
			shares.Add(new ShareItem(item));
		}
		// The handlers are called directly because assigning an unchanged Checked value raises no
		// event. If the list is empty and sharing gets checked, the first call adds a new share.
		ckShareFolder.Checked = shareList.Count > 0;
		ckShareFolder_CheckedChanged(this, EventArgs.Empty);
		cbShares_SelectedIndexChanged(this, EventArgs.Empty);
		ckLimitUsers_CheckedChanged(this, EventArgs.Empty);
	}

	public List<Share> GetShares()
	{
		List<Share> list = new List<Share>();
		// Shares already in the list are discarded when sharing is unchecked.
		if (!ckShareFolder.Checked)
		{
			return list;
		}
		if (currentShare != null)
		{
			// The name comes from the combo's editable text, which is where the user renames a
			// share.
			currentShare.Value.NetName = cbShares.Text;
			currentShare.Value.Remark = tbComments.Text;
			if (ckLimitUsers.Checked)
			{
				currentShare.Value.MaxUsers = (int)numSimulUsers.Value;
			}
			else if (currentShare.Value.MaxUsers != -2)
			{
				currentShare.Value.MaxUsers = -1;
			}
		}
		foreach (ShareItem item in shares)
		{
			list.Add(item.Value);
		}
		return list;
	}

	private void btOK_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.OK;
	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
	}

	private void ckShareFolder_CheckedChanged(object sender, EventArgs e)
	{
		bool enabled = ckShareFolder.Checked;
		label1.Enabled = enabled;
		btAddShare.Enabled = enabled;
		btRemove.Enabled = enabled;
		cbShares.Enabled = enabled;
		pnlShareInfo.Enabled = enabled;
		// Adds a share so that there is always an entry to edit once sharing is turned on.
		if (enabled && shares.Count == 0)
		{
			btAddShare_Click(sender, e);
		}
	}

	private void cbShares_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Saves the panel into the previously shown share before the new one is loaded;
		// currentShare is updated only at the end.
		if (currentShare != null)
		{
			currentShare.Value.Remark = tbComments.Text;
			if (ckLimitUsers.Checked)
			{
				currentShare.Value.MaxUsers = (int)numSimulUsers.Value;
			}
			else if (currentShare.Value.MaxUsers != -2)
			{
				currentShare.Value.MaxUsers = -1;
			}
		}
		ShareItem item = cbShares.SelectedItem as ShareItem;
		if (item == null)
		{
			tbComments.Text = "";
			ckLimitUsers.Checked = false;
			pnlShareInfo.Enabled = false;
		}
		else
		{
			Share share = item.Value;
			pnlShareInfo.Enabled = true;
			tbComments.Text = share.Remark;
			if (share.MaxUsers == -2)
			{
				ckLimitUsers.Enabled = false;
				ckLimitUsers.Checked = false;
				numSimulUsers.Visible = false;
			}
			else if (share.MaxUsers == -1)
			{
				ckLimitUsers.Enabled = true;
				ckLimitUsers.Checked = false;
				numSimulUsers.Visible = false;
			}
			else
			{
				ckLimitUsers.Enabled = true;
				ckLimitUsers.Checked = true;
				numSimulUsers.Visible = true;
				// Clamped to the 1–20 range of numSimulUsers; for example, MaxUsers 50 shows as
				// 20, and 20 is written back if the limit stays checked.
				numSimulUsers.Value = Math.Min(Math.Max(numSimulUsers.Minimum, (decimal)share.MaxUsers), numSimulUsers.Maximum);
			}
		}
		currentShare = item;
	}

	private void ckLimitUsers_CheckedChanged(object sender, EventArgs e)
	{
		numSimulUsers.Visible = ckLimitUsers.Checked;
	}

	private void btAddShare_Click(object sender, EventArgs e)
	{
		ShareItem item = new ShareItem();
		shares.Add(item);
		// Clearing first turns the next assignment into a real selection change, so the panel is
		// saved and then reloaded for the new item.
		cbShares.SelectedItem = null;
		cbShares.SelectedItem = item;
	}

	private void btRemove_Click(object sender, EventArgs e)
	{
		if (!(cbShares.SelectedItem is ShareItem item))
		{
			return;
		}
		shares.Remove(item);
		// Cleared so that the deselect below does not write panel values into the removed share.
		currentShare = null;
		cbShares.SelectedItem = null;
		if (shares.Count > 0)
		{
			cbShares.SelectedItem = shares[0];
		}
	}

	private void cbShares_DropDown(object sender, EventArgs e)
	{
		if (currentShare != null)
		{
			currentShare.Value.NetName = cbShares.Text;
		}
		// Rebinds so the list shows the name just typed into the combo.
		shares.ResetBindings();
	}

	private void cbShares_KeyDown(object sender, KeyEventArgs e)
	{
		// Up and Down change the selection without opening the list, so the typed name is saved
		// here too.
		if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
		{
			cbShares_DropDown(sender, EventArgs.Empty);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelShareDlg));
		this.ckShareFolder = new System.Windows.Forms.CheckBox();
		this.cbShares = new System.Windows.Forms.ComboBox();
		this.label1 = new System.Windows.Forms.Label();
		this.pnlShareInfo = new System.Windows.Forms.Panel();
		this.label2 = new System.Windows.Forms.Label();
		this.tbComments = new System.Windows.Forms.TextBox();
		this.ckLimitUsers = new System.Windows.Forms.CheckBox();
		this.numSimulUsers = new System.Windows.Forms.NumericUpDown();
		this.btCancel = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.btAddShare = new System.Windows.Forms.Button();
		this.btRemove = new System.Windows.Forms.Button();
		this.pnlShareInfo.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.numSimulUsers)).BeginInit();
		this.SuspendLayout();
		resources.ApplyResources(this.ckShareFolder, "ckShareFolder");
		this.ckShareFolder.Name = "ckShareFolder";
		this.ckShareFolder.UseVisualStyleBackColor = true;
		this.ckShareFolder.CheckedChanged += new System.EventHandler(this.ckShareFolder_CheckedChanged);
		resources.ApplyResources(this.cbShares, "cbShares");
		this.cbShares.FormattingEnabled = true;
		this.cbShares.Name = "cbShares";
		this.cbShares.DropDown += new System.EventHandler(this.cbShares_DropDown);
		this.cbShares.SelectedIndexChanged += new System.EventHandler(this.cbShares_SelectedIndexChanged);
		this.cbShares.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbShares_KeyDown);
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources.ApplyResources(this.pnlShareInfo, "pnlShareInfo");
		this.pnlShareInfo.Controls.Add(this.label2);
		this.pnlShareInfo.Controls.Add(this.tbComments);
		this.pnlShareInfo.Controls.Add(this.ckLimitUsers);
		this.pnlShareInfo.Controls.Add(this.numSimulUsers);
		this.pnlShareInfo.Name = "pnlShareInfo";
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		resources.ApplyResources(this.tbComments, "tbComments");
		this.tbComments.Name = "tbComments";
		resources.ApplyResources(this.ckLimitUsers, "ckLimitUsers");
		this.ckLimitUsers.Name = "ckLimitUsers";
		this.ckLimitUsers.UseVisualStyleBackColor = true;
		this.ckLimitUsers.CheckedChanged += new System.EventHandler(this.ckLimitUsers_CheckedChanged);
		resources.ApplyResources(this.numSimulUsers, "numSimulUsers");
		this.numSimulUsers.Maximum = new decimal(new int[4] { 20, 0, 0, 0 });
		this.numSimulUsers.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.numSimulUsers.Name = "numSimulUsers";
		this.numSimulUsers.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.UseVisualStyleBackColor = true;
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		resources.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.UseVisualStyleBackColor = true;
		this.btOK.Click += new System.EventHandler(this.btOK_Click);
		resources.ApplyResources(this.btAddShare, "btAddShare");
		this.btAddShare.Image = qualelia.Client.Properties.Resources.ibaap;
		this.btAddShare.Name = "btAddShare";
		this.btAddShare.UseVisualStyleBackColor = true;
		this.btAddShare.Click += new System.EventHandler(this.btAddShare_Click);
		resources.ApplyResources(this.btRemove, "btRemove");
		this.btRemove.Image = qualelia.Client.Properties.Resources.ibaas;
		this.btRemove.Name = "btRemove";
		this.btRemove.UseVisualStyleBackColor = true;
		this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
		base.AcceptButton = this.btOK;
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.CancelButton = this.btCancel;
		base.Controls.Add(this.btRemove);
		base.Controls.Add(this.btAddShare);
		base.Controls.Add(this.btOK);
		base.Controls.Add(this.btCancel);
		base.Controls.Add(this.cbShares);
		base.Controls.Add(this.pnlShareInfo);
		base.Controls.Add(this.label1);
		base.Controls.Add(this.ckShareFolder);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "ArchiverLevelShareDlg";
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		this.pnlShareInfo.ResumeLayout(false);
		this.pnlShareInfo.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.numSimulUsers)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
