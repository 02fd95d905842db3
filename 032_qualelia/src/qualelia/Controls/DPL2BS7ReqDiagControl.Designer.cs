namespace qualelia.Controls
{
    partial class DPL2BS7ReqDiagControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPL2BS7ReqDiagControl));
            this.tbDatasize = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.tbIOSpace = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tbNrCounter = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbNrTimer = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.tbNrMarker = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tbNrOutputs = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.tbNrInputs = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.tbOrderNr = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbCodeUsedMem = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbCodeMem = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbDBUsedMem = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbDBMem = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tbTotalMem = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbPGVer = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbOSVer = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbBoardID = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbIDNr = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbVerStartupFC = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbVerCyclFC = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbS7CommStatus = new System.Windows.Forms.TextBox();
            this.tbS7MsgCount = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbS7CycleTime = new System.Windows.Forms.TextBox();
            this.tbS7SlaveStatus = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbS7ConfigTime = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbDatasize
            // 
            resources.ApplyResources(this.tbDatasize, "tbDatasize");
            this.tbDatasize.Name = "tbDatasize";
            this.tbDatasize.ReadOnly = true;
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // tbIOSpace
            // 
            resources.ApplyResources(this.tbIOSpace, "tbIOSpace");
            this.tbIOSpace.Name = "tbIOSpace";
            this.tbIOSpace.ReadOnly = true;
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // tbNrCounter
            // 
            resources.ApplyResources(this.tbNrCounter, "tbNrCounter");
            this.tbNrCounter.Name = "tbNrCounter";
            this.tbNrCounter.ReadOnly = true;
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // tbNrTimer
            // 
            resources.ApplyResources(this.tbNrTimer, "tbNrTimer");
            this.tbNrTimer.Name = "tbNrTimer";
            this.tbNrTimer.ReadOnly = true;
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tbNrMarker
            // 
            resources.ApplyResources(this.tbNrMarker, "tbNrMarker");
            this.tbNrMarker.Name = "tbNrMarker";
            this.tbNrMarker.ReadOnly = true;
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // tbNrOutputs
            // 
            resources.ApplyResources(this.tbNrOutputs, "tbNrOutputs");
            this.tbNrOutputs.Name = "tbNrOutputs";
            this.tbNrOutputs.ReadOnly = true;
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // tbNrInputs
            // 
            resources.ApplyResources(this.tbNrInputs, "tbNrInputs");
            this.tbNrInputs.Name = "tbNrInputs";
            this.tbNrInputs.ReadOnly = true;
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // tbOrderNr
            // 
            resources.ApplyResources(this.tbOrderNr, "tbOrderNr");
            this.tbOrderNr.Name = "tbOrderNr";
            this.tbOrderNr.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbCodeUsedMem
            // 
            resources.ApplyResources(this.tbCodeUsedMem, "tbCodeUsedMem");
            this.tbCodeUsedMem.Name = "tbCodeUsedMem";
            this.tbCodeUsedMem.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbCodeMem
            // 
            resources.ApplyResources(this.tbCodeMem, "tbCodeMem");
            this.tbCodeMem.Name = "tbCodeMem";
            this.tbCodeMem.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // tbDBUsedMem
            // 
            resources.ApplyResources(this.tbDBUsedMem, "tbDBUsedMem");
            this.tbDBUsedMem.Name = "tbDBUsedMem";
            this.tbDBUsedMem.ReadOnly = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbDBMem
            // 
            resources.ApplyResources(this.tbDBMem, "tbDBMem");
            this.tbDBMem.Name = "tbDBMem";
            this.tbDBMem.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // tbTotalMem
            // 
            resources.ApplyResources(this.tbTotalMem, "tbTotalMem");
            this.tbTotalMem.Name = "tbTotalMem";
            this.tbTotalMem.ReadOnly = true;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // tbPGVer
            // 
            resources.ApplyResources(this.tbPGVer, "tbPGVer");
            this.tbPGVer.Name = "tbPGVer";
            this.tbPGVer.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbOSVer
            // 
            resources.ApplyResources(this.tbOSVer, "tbOSVer");
            this.tbOSVer.Name = "tbOSVer";
            this.tbOSVer.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbBoardID
            // 
            resources.ApplyResources(this.tbBoardID, "tbBoardID");
            this.tbBoardID.Name = "tbBoardID";
            this.tbBoardID.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbIDNr
            // 
            resources.ApplyResources(this.tbIDNr, "tbIDNr");
            this.tbIDNr.Name = "tbIDNr";
            this.tbIDNr.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbVerStartupFC
            // 
            resources.ApplyResources(this.tbVerStartupFC, "tbVerStartupFC");
            this.tbVerStartupFC.Name = "tbVerStartupFC";
            this.tbVerStartupFC.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbVerCyclFC
            // 
            resources.ApplyResources(this.tbVerCyclFC, "tbVerCyclFC");
            this.tbVerCyclFC.Name = "tbVerCyclFC";
            this.tbVerCyclFC.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbS7CommStatus
            // 
            resources.ApplyResources(this.tbS7CommStatus, "tbS7CommStatus");
            this.tbS7CommStatus.Name = "tbS7CommStatus";
            this.tbS7CommStatus.ReadOnly = true;
            // 
            // tbS7MsgCount
            // 
            resources.ApplyResources(this.tbS7MsgCount, "tbS7MsgCount");
            this.tbS7MsgCount.Name = "tbS7MsgCount";
            this.tbS7MsgCount.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbS7CycleTime
            // 
            resources.ApplyResources(this.tbS7CycleTime, "tbS7CycleTime");
            this.tbS7CycleTime.Name = "tbS7CycleTime";
            this.tbS7CycleTime.ReadOnly = true;
            // 
            // tbS7SlaveStatus
            // 
            resources.ApplyResources(this.tbS7SlaveStatus, "tbS7SlaveStatus");
            this.tbS7SlaveStatus.Name = "tbS7SlaveStatus";
            this.tbS7SlaveStatus.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbVerCyclFC);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbDatasize);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label38);
            this.groupBox1.Controls.Add(this.tbVerStartupFC);
            this.groupBox1.Controls.Add(this.tbIOSpace);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.tbIDNr);
            this.groupBox1.Controls.Add(this.tbNrCounter);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label28);
            this.groupBox1.Controls.Add(this.tbBoardID);
            this.groupBox1.Controls.Add(this.tbNrTimer);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label30);
            this.groupBox1.Controls.Add(this.tbOSVer);
            this.groupBox1.Controls.Add(this.tbNrMarker);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label32);
            this.groupBox1.Controls.Add(this.tbPGVer);
            this.groupBox1.Controls.Add(this.tbNrOutputs);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.label34);
            this.groupBox1.Controls.Add(this.tbTotalMem);
            this.groupBox1.Controls.Add(this.tbNrInputs);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label36);
            this.groupBox1.Controls.Add(this.tbDBMem);
            this.groupBox1.Controls.Add(this.tbOrderNr);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.tbDBUsedMem);
            this.groupBox1.Controls.Add(this.tbCodeUsedMem);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.tbCodeMem);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbS7ConfigTime);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.tbS7CommStatus);
            this.groupBox2.Controls.Add(this.tbS7CycleTime);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.tbS7MsgCount);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.tbS7SlaveStatus);
            this.groupBox2.Controls.Add(this.label19);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbS7ConfigTime
            // 
            resources.ApplyResources(this.tbS7ConfigTime, "tbS7ConfigTime");
            this.tbS7ConfigTime.Name = "tbS7ConfigTime";
            this.tbS7ConfigTime.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // DPL2BS7ReqDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "DPL2BS7ReqDiagControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox tbDatasize;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox tbIOSpace;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tbNrCounter;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox tbNrTimer;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox tbNrMarker;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox tbNrOutputs;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox tbNrInputs;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox tbOrderNr;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbCodeUsedMem;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbCodeMem;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbDBUsedMem;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbDBMem;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox tbTotalMem;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbPGVer;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbOSVer;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbBoardID;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbIDNr;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbVerStartupFC;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbVerCyclFC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbS7CommStatus;
        private System.Windows.Forms.TextBox tbS7MsgCount;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbS7CycleTime;
        private System.Windows.Forms.TextBox tbS7SlaveStatus;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbS7ConfigTime;
        private System.Windows.Forms.Label label3;
    }
}
