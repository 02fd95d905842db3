namespace qualelia.View.Orbit
{
	partial class FDPropertiesForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FDPropertiesForm));
			this.rightPane = new System.Windows.Forms.SplitContainer();
			this.btApply = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOk = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.propTree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.btApplyNodeToPreferences = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.rightPane)).BeginInit();
			this.rightPane.Panel2.SuspendLayout();
			this.rightPane.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rightPane
			// 
			this.rightPane.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.rightPane, "rightPane");
			this.rightPane.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.rightPane.Name = "rightPane";
			// 
			// rightPane.Panel1
			// 
			this.rightPane.Panel1.BackColor = System.Drawing.SystemColors.Control;
			// 
			// rightPane.Panel2
			// 
			this.rightPane.Panel2.Controls.Add(this.btApplyNodeToPreferences);
			this.rightPane.Panel2.Controls.Add(this.btApply);
			this.rightPane.Panel2.Controls.Add(this.btCancel);
			this.rightPane.Panel2.Controls.Add(this.btOk);
			// 
			// btApply
			// 
			resources.ApplyResources(this.btApply, "btApply");
			this.btApply.Name = "btApply";
			this.btApply.UseVisualStyleBackColor = true;
			this.btApply.Click += new System.EventHandler(this.btApply_Click);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.propTree);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.rightPane);
			// 
			// propTree
			// 
			this.propTree.AutoEdit = false;
			this.propTree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
			resources.ApplyResources(this.propTree, "propTree");
			this.propTree.FocusNode = null;
			this.propTree.HideLineNodes = null;
			this.propTree.HotBackColor = System.Drawing.Color.Empty;
			this.propTree.HotForeColor = System.Drawing.Color.Empty;
			this.propTree.HotTrack = false;
			this.propTree.LabelEdit = false;
			this.propTree.Name = "propTree";
			this.propTree.SelectedNode = null;
			this.propTree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.propTree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
			this.propTree.SelectOnGotFocus = true;
			this.propTree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.propTree_AfterSelect);
			this.propTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.propTree_MouseUp);
			// 
			// btApplyNodeToPreferences
			// 
			resources.ApplyResources(this.btApplyNodeToPreferences, "btApplyNodeToPreferences");
			this.btApplyNodeToPreferences.Name = "btApplyNodeToPreferences";
			this.btApplyNodeToPreferences.UseVisualStyleBackColor = true;
			this.btApplyNodeToPreferences.Click += new System.EventHandler(this.btApplyNodeToPreferences_Click);
			// 
			// FDPropertiesForm
			// 
			this.AcceptButton = this.btOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.splitContainer1);
			this.Name = "FDPropertiesForm";
			this.rightPane.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rightPane)).EndInit();
			this.rightPane.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer rightPane;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOk;
		private Crownwood.DotNetMagic.Controls.TreeControl propTree;
		private System.Windows.Forms.Button btApply;
		private System.Windows.Forms.Button btApplyNodeToPreferences;
	}
}
