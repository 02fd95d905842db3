using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.IoConfiguration;

namespace qualelia {

partial class TimeSyncControlPTPMaster
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControlPTPMaster));
        this.label1 = new System.Windows.Forms.Label();
        this.cbItf = new System.Windows.Forms.ComboBox();
        this.label2 = new System.Windows.Forms.Label();
        this.cbMode = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbStatus = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.spAp = new qualelia.View.Utility.FormattedNumericUpDown();
        this.lbAp = new System.Windows.Forms.Label();
        this.lbAi = new System.Windows.Forms.Label();
        this.spAi = new qualelia.View.Utility.FormattedNumericUpDown();
        this.label7 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.tbMsgFollowUp = new System.Windows.Forms.TextBox();
        this.tbMsgSync = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.tbMsgDelayResp = new System.Windows.Forms.TextBox();
        this.tbMsgDelayReq = new System.Windows.Forms.TextBox();
        this.gbMessages = new System.Windows.Forms.GroupBox();
        this.tbMsgMan = new System.Windows.Forms.TextBox();
        this.tbMsgAnnounce = new System.Windows.Forms.TextBox();
        this.label12 = new System.Windows.Forms.Label();
        this.label13 = new System.Windows.Forms.Label();
        this.label14 = new System.Windows.Forms.Label();
        this.tbMsgPeer = new System.Windows.Forms.TextBox();
        this.spDomain = new System.Windows.Forms.NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.spAp)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spAi)).BeginInit();
        this.gbMessages.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spDomain)).BeginInit();
        this.SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // cbItf
        // 
        resources.ApplyResources(this.cbItf, "cbItf");
        this.cbItf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbItf.Name = "cbItf";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // cbMode
        // 
        this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbMode.FormattingEnabled = true;
        this.cbMode.Items.AddRange(new object[] {
            resources.GetString("cbMode.Items"),
            resources.GetString("cbMode.Items1")});
        resources.ApplyResources(this.cbMode, "cbMode");
        this.cbMode.Name = "cbMode";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        this.tbStatus.ReadOnly = true;
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // spAp
        // 
        this.spAp.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
        resources.ApplyResources(this.spAp, "spAp");
        this.spAp.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.spAp.Name = "spAp";
        this.spAp.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Positional;
        // 
        // lbAp
        // 
        resources.ApplyResources(this.lbAp, "lbAp");
        this.lbAp.Name = "lbAp";
        // 
        // lbAi
        // 
        resources.ApplyResources(this.lbAi, "lbAi");
        this.lbAi.Name = "lbAi";
        // 
        // spAi
        // 
        this.spAi.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
        resources.ApplyResources(this.spAi, "spAi");
        this.spAi.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.spAi.Name = "spAi";
        this.spAi.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Positional;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // tbMsgFollowUp
        // 
        resources.ApplyResources(this.tbMsgFollowUp, "tbMsgFollowUp");
        this.tbMsgFollowUp.Name = "tbMsgFollowUp";
        this.tbMsgFollowUp.ReadOnly = true;
        // 
        // tbMsgSync
        // 
        resources.ApplyResources(this.tbMsgSync, "tbMsgSync");
        this.tbMsgSync.Name = "tbMsgSync";
        this.tbMsgSync.ReadOnly = true;
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbMsgDelayResp
        // 
        resources.ApplyResources(this.tbMsgDelayResp, "tbMsgDelayResp");
        this.tbMsgDelayResp.Name = "tbMsgDelayResp";
        this.tbMsgDelayResp.ReadOnly = true;
        // 
        // tbMsgDelayReq
        // 
        resources.ApplyResources(this.tbMsgDelayReq, "tbMsgDelayReq");
        this.tbMsgDelayReq.Name = "tbMsgDelayReq";
        this.tbMsgDelayReq.ReadOnly = true;
        // 
        // gbMessages
        // 
        resources.ApplyResources(this.gbMessages, "gbMessages");
        this.gbMessages.Controls.Add(this.tbMsgMan);
        this.gbMessages.Controls.Add(this.tbMsgAnnounce);
        this.gbMessages.Controls.Add(this.label12);
        this.gbMessages.Controls.Add(this.label13);
        this.gbMessages.Controls.Add(this.label14);
        this.gbMessages.Controls.Add(this.tbMsgPeer);
        this.gbMessages.Controls.Add(this.tbMsgSync);
        this.gbMessages.Controls.Add(this.label9);
        this.gbMessages.Controls.Add(this.tbMsgFollowUp);
        this.gbMessages.Controls.Add(this.label10);
        this.gbMessages.Controls.Add(this.label8);
        this.gbMessages.Controls.Add(this.tbMsgDelayResp);
        this.gbMessages.Controls.Add(this.label7);
        this.gbMessages.Controls.Add(this.tbMsgDelayReq);
        this.gbMessages.Name = "gbMessages";
        this.gbMessages.TabStop = false;
        // 
        // tbMsgMan
        // 
        resources.ApplyResources(this.tbMsgMan, "tbMsgMan");
        this.tbMsgMan.Name = "tbMsgMan";
        this.tbMsgMan.ReadOnly = true;
        // 
        // tbMsgAnnounce
        // 
        resources.ApplyResources(this.tbMsgAnnounce, "tbMsgAnnounce");
        this.tbMsgAnnounce.Name = "tbMsgAnnounce";
        this.tbMsgAnnounce.ReadOnly = true;
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // label13
        // 
        resources.ApplyResources(this.label13, "label13");
        this.label13.Name = "label13";
        // 
        // label14
        // 
        resources.ApplyResources(this.label14, "label14");
        this.label14.Name = "label14";
        // 
        // tbMsgPeer
        // 
        resources.ApplyResources(this.tbMsgPeer, "tbMsgPeer");
        this.tbMsgPeer.Name = "tbMsgPeer";
        this.tbMsgPeer.ReadOnly = true;
        // 
        // spDomain
        // 
        resources.ApplyResources(this.spDomain, "spDomain");
        this.spDomain.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
        this.spDomain.Name = "spDomain";
        // 
        // TimeSyncControlPTPMaster
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.spDomain);
        this.Controls.Add(this.gbMessages);
        this.Controls.Add(this.lbAi);
        this.Controls.Add(this.spAi);
        this.Controls.Add(this.lbAp);
        this.Controls.Add(this.spAp);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbStatus);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.cbMode);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.cbItf);
        this.Controls.Add(this.label1);
        this.Name = "TimeSyncControlPTPMaster";
        ((System.ComponentModel.ISupportInitialize)(this.spAp)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spAi)).EndInit();
        this.gbMessages.ResumeLayout(false);
        this.gbMessages.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spDomain)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    #region Disposes

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cbItf;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cbMode;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbStatus;
    private System.Windows.Forms.Label label4;
    private FormattedNumericUpDown spAp;
    private System.Windows.Forms.Label lbAp;
    private System.Windows.Forms.Label lbAi;
    private FormattedNumericUpDown spAi;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox tbMsgFollowUp;
    private System.Windows.Forms.TextBox tbMsgSync;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox tbMsgDelayResp;
    private System.Windows.Forms.TextBox tbMsgDelayReq;
    private System.Windows.Forms.GroupBox gbMessages;
    private System.Windows.Forms.TextBox tbMsgMan;
    private System.Windows.Forms.TextBox tbMsgAnnounce;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.TextBox tbMsgPeer;
    private NumericUpDown spDomain;
}
}
