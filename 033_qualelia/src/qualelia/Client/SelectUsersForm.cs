/*
 * Shows a dialog with two checked lists, filled through SetUserPda and SetUserHd, and copies the
 * checked entries into two selection lists when the action button is pressed. When HasHd is true,
 * OnItemCheck turns both lists into one single choice: checking an item unchecks every other item
 * in both lists, and the only checked item cannot be unchecked. ReSize splits the table rows
 * according to which lists hold items. UpdateActionButton enables the action button when anything
 * is checked or HasPda is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client
{
	public class SelectUsersForm : Form
	{
		/// <summary>
		/// Holds the same list instance that was passed to SetUserHd, so the caller's list is
		/// emptied there and later receives the checked items.
		/// </summary>
		private List<string> m_SelectedUserHd;
		private List<string> m_SelectedUserPda;
		private bool m_HasPda;
		private bool m_HasHd;
		/// <summary>
		/// SetItemChecked inside OnItemCheck raises ItemCheck again, and this flag makes those
		/// nested calls skip the exclusivity logic.
		/// </summary>
		private bool m_calledFromChild;
		private IContainer components;
		private Label lbPrompt;
		private CheckListBoxEx ckListPda;
		private Button btnAction;
		private Button btnCancel;
		private CheckListBoxEx ckListHd;
		private Label lblPda;
		private Label lblHd;
		private TableLayoutPanel tableLayout;
		private Panel panel1;
		private Panel panel2;
		private PictureBox pictureBox1;
		private PictureBox pictureBox2;

        public SelectUsersForm(string formTitle, string prompt, string operation)
		{
			this.InitializeComponent();
			this.Text = formTitle;
			this.lbPrompt.Text = prompt;
			this.btnAction.Text = operation;

			m_SelectedUserHd = new List<string>();
			m_SelectedUserPda = new List<string>();
			this.ckListPda.ItemCheck += OnItemCheck;
			this.ckListHd.ItemCheck += OnItemCheck;
		}

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
	        if (m_HasHd && !m_calledFromChild)
	        {
		        var clb = sender as CheckListBoxEx;
		        if (clb == null)
			        return;
		        this.m_calledFromChild = true;
		        
		        var found = false;
		        for (int index = 0; index < clb.Items.Count; index++)
		        {
			        // The item at e.Index is skipped because its new state is not applied yet
			        // while ItemCheck runs.
			        if (index != e.Index && clb.GetItemChecked(index))
			        {
				        found = true;
				        clb.SetItemChecked(index, false);
			        }
		        }

		        // After clearing the sender's other items, every checked item in the opposite list
		        // is cleared too.
		        clb = clb == ckListPda ? this.ckListHd : ckListPda;
		        for (int index = 0; index < clb.Items.Count; index++)
		        {
			        if (clb.GetItemChecked(index))
			        {
				        found = true;
				        clb.SetItemChecked(index, false);
			        }
		        }

		        // Example: if only Pda item 2 is checked and the user clicks it, found stays
		        // false, so NewValue is forced back to Checked and one item always stays selected.
		        if (!found && e.NewValue == CheckState.Unchecked && e.CurrentValue == CheckState.Checked)
			        e.NewValue = CheckState.Checked;

		        this.m_calledFromChild = false;

	        }

	        // CheckedItems does not yet reflect the change during ItemCheck, so the button update
	        // is posted to run afterwards; BeginInvoke needs a window handle.
	        if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(UpdateActionButton));
		}

		private void ReSize()
        {
	        // A list with no items gets a zero-height row; for example, 0 Pda items and 3 Hd items
	        // give heights 0/100, and both empty or both filled give 50/50.
	        if (ckListPda.Items.Count == 0 && ckListHd.Items.Count > 0)
	        {
		        tableLayout.RowStyles[0].Height = 0;
		        tableLayout.RowStyles[1].Height = 100;
	        } else if (ckListPda.Items.Count > 0 && ckListHd.Items.Count == 0)
	        {
		        tableLayout.RowStyles[0].Height = 100;
		        tableLayout.RowStyles[1].Height = 0;
	        }
	        else
	        {
		        tableLayout.RowStyles[0].Height = 50;
		        tableLayout.RowStyles[1].Height = 50;
	        }

	        this.PerformLayout();

	        UpdateActionButton();
		}

		public bool HasPda
        {
			get => this.m_HasPda;
			set
			{
				if (m_HasPda == value)
					return;
				m_HasPda = value;
				if (m_HasPda)
				{
					this.btnCancel.Visible = false;
					// With Cancel hidden, the action button moves to Cancel's right edge and
					// becomes the only way to close the form, which is why UpdateActionButton
					// keeps it enabled.
					this.btnAction.Left = this.btnCancel.Right - this.btnAction.Width;
				}
				else
				{
					this.btnCancel.Visible = true;
					// The button goes back 6 pixels to the left of the visible Cancel button.
					this.btnAction.Left = this.btnCancel.Left - 6 - this.btnAction.Width;
				}
			}
		}

		public bool HasHd
        {
			get => this.m_HasHd;
			set
			{
				if (m_HasHd == value)
					return;
				m_HasHd = value;
				this.ckListPda.HasRightSide = this.m_HasHd;
				this.ckListHd.HasRightSide = this.m_HasHd;
			}
		}

        public void SetUserHd(List<string> list, string select)
        {
	        if(list != null)
			{
				// The caller's list is adopted, copied into the box and then cleared, so it stays
				// empty until the action button refills it.
				m_SelectedUserHd = list;
				foreach (var su in list)
				{
					this.ckListHd.Items.Add(su);
				}
				m_SelectedUserHd.Clear();

				if (select != null)
				{
					var idx = this.ckListHd.Items.IndexOf(select);
					if (idx >= 0)
					{
						// SetItemChecked raises ItemCheck, so if HasHd is already true,
						// preselecting here unchecks a selection made earlier in the other list.
						ckListHd.SetItemChecked(idx, true);
						ckListHd.SelectedItem = select;
					}
				}
	        }
			ReSize();
        }

        public void SetUserPda(List<string> list, string select)
        {
			if (list != null)
			{
				m_SelectedUserPda = list;
				foreach (var su in list)
				{
					this.ckListPda.Items.Add(su);
				}
				m_SelectedUserPda.Clear();

				if (select != null)
				{
					var idx = this.ckListPda.Items.IndexOf(select);
					if (idx >= 0)
					{
						ckListPda.SetItemChecked(idx, true);
						ckListPda.SelectedItem = select;
					}
				}
			}
			ReSize();
        }

		private void UpdateUsers()
        {
	        // AddRange appends the checked items to the lists that SetUserPda and SetUserHd
	        // emptied.
	        this.m_SelectedUserPda.AddRange(ckListPda.CheckedItems.Cast<string>());
	        this.m_SelectedUserHd.AddRange(ckListHd.CheckedItems.Cast<string>());
        }

		private void btnPerform_Click(object sender, EventArgs e)
        {
			UpdateUsers();
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e) => this.DialogResult = DialogResult.Cancel;

		protected override void Dispose( bool disposing )
        {
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectUsersForm));
			this.lbPrompt = new System.Windows.Forms.Label();
			this.ckListPda = new qualelia.Client.CheckListBoxEx();
			this.btnAction = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.ckListHd = new qualelia.Client.CheckListBoxEx();
			this.lblPda = new System.Windows.Forms.Label();
			this.lblHd = new System.Windows.Forms.Label();
			this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.tableLayout.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// lbPrompt
			// 
			resources.ApplyResources(this.lbPrompt, "lbPrompt");
			this.lbPrompt.Name = "lbPrompt";
			// 
			// ckListPda
			// 
			resources.ApplyResources(this.ckListPda, "ckListPda");
			this.ckListPda.CheckOnClick = true;
			this.ckListPda.FormattingEnabled = true;
			this.ckListPda.Name = "ckListPda";
			this.ckListPda.HasRightSide = false;
			// 
			// btnAction
			// 
			resources.ApplyResources(this.btnAction, "btnAction");
			this.btnAction.Name = "btnAction";
			this.btnAction.UseVisualStyleBackColor = true;
			this.btnAction.Click += new System.EventHandler(this.btnPerform_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ckListHd
			// 
			resources.ApplyResources(this.ckListHd, "ckListHd");
			this.ckListHd.CheckOnClick = true;
			this.ckListHd.FormattingEnabled = true;
			this.ckListHd.Name = "ckListHd";
			this.ckListHd.HasRightSide = false;
			// 
			// lblPda
			// 
			resources.ApplyResources(this.lblPda, "lblPda");
			this.lblPda.Name = "lblPda";
			// 
			// lblHd
			// 
			resources.ApplyResources(this.lblHd, "lblHd");
			this.lblHd.Name = "lblHd";
			// 
			// tableLayout
			// 
			resources.ApplyResources(this.tableLayout, "tableLayout");
			this.tableLayout.Controls.Add(this.panel1, 0, 0);
			this.tableLayout.Controls.Add(this.panel2, 0, 1);
			this.tableLayout.Name = "tableLayout";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.ckListPda);
			this.panel1.Controls.Add(this.lblPda);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.pictureBox2);
			this.panel2.Controls.Add(this.ckListHd);
			this.panel2.Controls.Add(this.lblHd);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::qualelia.Client.Properties.Resources.webserver;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Image = global::qualelia.Client.Properties.Resources.desktop;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// SelectUsersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayout);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAction);
			this.Controls.Add(this.lbPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectUsersForm";
			this.ShowInTaskbar = false;
			this.tableLayout.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}

        private void UpdateActionButton()
        {
	        this.btnAction.Enabled = ckListPda.CheckedItems.Count > 0 || ckListHd.CheckedItems.Count > 0 ||
	                                 m_HasPda;
        }
    }
}
