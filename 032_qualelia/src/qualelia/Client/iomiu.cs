/*
 * Shows the live inputs of one I/O module layout in a Windows Forms control: 32 read-only analog
 * boxes, two 16-bit digital labels and a mode box. Set must run first: it stores the layout and
 * reads the link mode, and the analog and digital groups are shown only in Normal mode.
 * RequestDiagnose reads one status byte directly and copies its low four bits into the module
 * configuration. In Normal mode it also queues a batch of asynchronous reads and remembers the
 * batch id. DiagnoseResults matches that id, passes the results to the helper and refreshes the
 * display, or rebuilds the requests when the status bits have changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.ComponentModel;

using DevExpress.XtraEditors;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Processing;
using qualelia.Properties;

namespace qualelia.Client
{
    /// <summary>
    /// Its state is held in moduleLayout, mode and asyncRequestId, and every direct access to the
    /// layout's links uses link 0.
    /// </summary>
    internal class iomiu : UserControl, ILorderelIoModuleLayout, IDiagnose
    {
        #region Design generated

        private Label label7;
        private TextBox tbAn7;
        private Label label8;
        private TextBox tbAn6;
        private Label label5;
        private TextBox tbAn5;
        private Label label6;
        private TextBox tbAn4;
        private Label label3;
        private TextBox tbAn3;
        private Label label4;
        private TextBox tbAn2;
        private Label label2;
        private TextBox tbAn1;
        private Label label1;
        private TextBox tbAn0;

        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private Label label22;
        private Label label23;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label label28;
        private Label label29;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private Label label34;
        private TextBox tbAn31;
        private TextBox tbAn30;
        private TextBox tbAn29;
        private TextBox tbAn28;
        private TextBox tbAn27;
        private TextBox tbAn26;
        private TextBox tbAn25;
        private TextBox tbAn24;
        private TextBox tbAn23;
        private TextBox tbAn22;
        private TextBox tbAn21;
        private TextBox tbAn20;
        private TextBox tbAn19;
        private TextBox tbAn18;
        private TextBox tbAn17;
        private TextBox tbAn16;
        private TextBox tbAn15;
        private TextBox tbAn14;
        private TextBox tbAn13;
        private TextBox tbAn12;
        private TextBox tbAn11;
        private TextBox tbAn10;
        private TextBox tbAn9;
        private TextBox tbAn8;
        private Label lbDig0;
        private Label lbDig1;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Ordered by channel, so index i shows analog value i.
        /// </summary>
        private TextBox[] analogBoxes;
        private Label label35;
        private TextBox tbMode;
        private GroupBox gbAnalog;
        private GroupBox gbDigital;
        /// <summary>
        /// Label i shows digital inputs 16*i to 16*i+15.
        /// </summary>
        private Label[] digitalLabels;
        /// <summary>
        /// Null until Set runs; RequestDiagnose checks for null, but the other diagnose methods
        /// expect it to be set.
        /// </summary>
        protected iocalv moduleLayout = null;
        protected iome diagnoseHelper;

        /// <summary>
        /// Mode of link 0, captured in Set and checked again in RequestDiagnose before a batch is
        /// queued.
        /// </summary>
        protected iocahb mode = iocahb.Normal;
        /// <summary>
        /// DiagnoseResults drops any batch whose ID differs from this value, so only the latest
        /// request reaches the display.
        /// </summary>
        protected int asyncRequestId = -1; // no asynch request

        public iomiu()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Built after InitializeComponent, because the controls are null before it runs; the
            // order must match the channel numbers.
            this.analogBoxes = new TextBox[] {
                                           tbAn0, tbAn1, tbAn2, tbAn3, tbAn4, tbAn5, tbAn6, tbAn7, tbAn8, tbAn9, tbAn10, tbAn11,
                                           tbAn12, tbAn13, tbAn14, tbAn15, tbAn16, tbAn17, tbAn18, tbAn19, tbAn20, tbAn21, tbAn22, tbAn23, tbAn24, tbAn25, tbAn26, tbAn27,
                                           tbAn28, tbAn29, tbAn30, tbAn31
                                       };
            this.digitalLabels = new Label[] { lbDig0, lbDig1 };
            this.diagnoseHelper = new iome();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomiu));
            this.gbAnalog = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbAn31 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tbAn30 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tbAn29 = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbAn28 = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.tbAn27 = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.tbAn26 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.tbAn25 = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tbAn24 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbAn23 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbAn22 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbAn21 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbAn20 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbAn19 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tbAn18 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tbAn17 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbAn16 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbAn15 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbAn14 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbAn13 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbAn12 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbAn11 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbAn10 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbAn9 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbAn8 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbAn7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbAn6 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbAn5 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbAn4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbAn3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbAn2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAn1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAn0 = new System.Windows.Forms.TextBox();
            this.gbDigital = new System.Windows.Forms.GroupBox();
            this.lbDig1 = new System.Windows.Forms.Label();
            this.lbDig0 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.tbMode = new System.Windows.Forms.TextBox();
            this.gbAnalog.SuspendLayout();
            this.gbDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAnalog
            // 
            this.gbAnalog.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.gbAnalog.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            this.gbAnalog.Controls.Add(this.label25);
            this.gbAnalog.Controls.Add(this.tbAn31);
            this.gbAnalog.Controls.Add(this.label26);
            this.gbAnalog.Controls.Add(this.tbAn30);
            this.gbAnalog.Controls.Add(this.label27);
            this.gbAnalog.Controls.Add(this.tbAn29);
            this.gbAnalog.Controls.Add(this.label28);
            this.gbAnalog.Controls.Add(this.tbAn28);
            this.gbAnalog.Controls.Add(this.label29);
            this.gbAnalog.Controls.Add(this.tbAn27);
            this.gbAnalog.Controls.Add(this.label30);
            this.gbAnalog.Controls.Add(this.tbAn26);
            this.gbAnalog.Controls.Add(this.label31);
            this.gbAnalog.Controls.Add(this.tbAn25);
            this.gbAnalog.Controls.Add(this.label32);
            this.gbAnalog.Controls.Add(this.tbAn24);
            this.gbAnalog.Controls.Add(this.label17);
            this.gbAnalog.Controls.Add(this.tbAn23);
            this.gbAnalog.Controls.Add(this.label18);
            this.gbAnalog.Controls.Add(this.tbAn22);
            this.gbAnalog.Controls.Add(this.label19);
            this.gbAnalog.Controls.Add(this.tbAn21);
            this.gbAnalog.Controls.Add(this.label20);
            this.gbAnalog.Controls.Add(this.tbAn20);
            this.gbAnalog.Controls.Add(this.label21);
            this.gbAnalog.Controls.Add(this.tbAn19);
            this.gbAnalog.Controls.Add(this.label22);
            this.gbAnalog.Controls.Add(this.tbAn18);
            this.gbAnalog.Controls.Add(this.label23);
            this.gbAnalog.Controls.Add(this.tbAn17);
            this.gbAnalog.Controls.Add(this.label24);
            this.gbAnalog.Controls.Add(this.tbAn16);
            this.gbAnalog.Controls.Add(this.label9);
            this.gbAnalog.Controls.Add(this.tbAn15);
            this.gbAnalog.Controls.Add(this.label10);
            this.gbAnalog.Controls.Add(this.tbAn14);
            this.gbAnalog.Controls.Add(this.label11);
            this.gbAnalog.Controls.Add(this.tbAn13);
            this.gbAnalog.Controls.Add(this.label12);
            this.gbAnalog.Controls.Add(this.tbAn12);
            this.gbAnalog.Controls.Add(this.label13);
            this.gbAnalog.Controls.Add(this.tbAn11);
            this.gbAnalog.Controls.Add(this.label14);
            this.gbAnalog.Controls.Add(this.tbAn10);
            this.gbAnalog.Controls.Add(this.label15);
            this.gbAnalog.Controls.Add(this.tbAn9);
            this.gbAnalog.Controls.Add(this.label16);
            this.gbAnalog.Controls.Add(this.tbAn8);
            this.gbAnalog.Controls.Add(this.label7);
            this.gbAnalog.Controls.Add(this.tbAn7);
            this.gbAnalog.Controls.Add(this.label8);
            this.gbAnalog.Controls.Add(this.tbAn6);
            this.gbAnalog.Controls.Add(this.label5);
            this.gbAnalog.Controls.Add(this.tbAn5);
            this.gbAnalog.Controls.Add(this.label6);
            this.gbAnalog.Controls.Add(this.tbAn4);
            this.gbAnalog.Controls.Add(this.label3);
            this.gbAnalog.Controls.Add(this.tbAn3);
            this.gbAnalog.Controls.Add(this.label4);
            this.gbAnalog.Controls.Add(this.tbAn2);
            this.gbAnalog.Controls.Add(this.label2);
            this.gbAnalog.Controls.Add(this.tbAn1);
            this.gbAnalog.Controls.Add(this.label1);
            this.gbAnalog.Controls.Add(this.tbAn0);
            resources.ApplyResources(this.gbAnalog, "gbAnalog");
            this.gbAnalog.Name = "gbAnalog";
            this.gbAnalog.TabStop = false;
            // 
            // label25
            // 
            this.label25.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label25.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbAn31
            // 
            this.tbAn31.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn31.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn31, "tbAn31");
            this.tbAn31.Name = "tbAn31";
            this.tbAn31.ReadOnly = true;
            // 
            // label26
            // 
            this.label26.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label26.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // tbAn30
            // 
            this.tbAn30.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn30.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn30, "tbAn30");
            this.tbAn30.Name = "tbAn30";
            this.tbAn30.ReadOnly = true;
            // 
            // label27
            // 
            this.label27.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label27.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // tbAn29
            // 
            this.tbAn29.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn29.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn29, "tbAn29");
            this.tbAn29.Name = "tbAn29";
            this.tbAn29.ReadOnly = true;
            // 
            // label28
            // 
            this.label28.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label28.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // tbAn28
            // 
            this.tbAn28.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn28.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn28, "tbAn28");
            this.tbAn28.Name = "tbAn28";
            this.tbAn28.ReadOnly = true;
            // 
            // label29
            // 
            this.label29.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label29.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // tbAn27
            // 
            this.tbAn27.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn27.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn27, "tbAn27");
            this.tbAn27.Name = "tbAn27";
            this.tbAn27.ReadOnly = true;
            // 
            // label30
            // 
            this.label30.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label30.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tbAn26
            // 
            this.tbAn26.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn26.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn26, "tbAn26");
            this.tbAn26.Name = "tbAn26";
            this.tbAn26.ReadOnly = true;
            // 
            // label31
            // 
            this.label31.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label31.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // tbAn25
            // 
            this.tbAn25.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn25.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn25, "tbAn25");
            this.tbAn25.Name = "tbAn25";
            this.tbAn25.ReadOnly = true;
            // 
            // label32
            // 
            this.label32.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label32.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // tbAn24
            // 
            this.tbAn24.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn24.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn24, "tbAn24");
            this.tbAn24.Name = "tbAn24";
            this.tbAn24.ReadOnly = true;
            // 
            // label17
            // 
            this.label17.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label17.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // tbAn23
            // 
            this.tbAn23.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn23.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn23, "tbAn23");
            this.tbAn23.Name = "tbAn23";
            this.tbAn23.ReadOnly = true;
            // 
            // label18
            // 
            this.label18.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label18.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // tbAn22
            // 
            this.tbAn22.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn22.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn22, "tbAn22");
            this.tbAn22.Name = "tbAn22";
            this.tbAn22.ReadOnly = true;
            // 
            // label19
            // 
            this.label19.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label19.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // tbAn21
            // 
            this.tbAn21.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn21.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn21, "tbAn21");
            this.tbAn21.Name = "tbAn21";
            this.tbAn21.ReadOnly = true;
            // 
            // label20
            // 
            this.label20.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label20.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbAn20
            // 
            this.tbAn20.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn20.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn20, "tbAn20");
            this.tbAn20.Name = "tbAn20";
            this.tbAn20.ReadOnly = true;
            // 
            // label21
            // 
            this.label21.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label21.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbAn19
            // 
            this.tbAn19.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn19.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn19, "tbAn19");
            this.tbAn19.Name = "tbAn19";
            this.tbAn19.ReadOnly = true;
            // 
            // label22
            // 
            this.label22.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label22.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // tbAn18
            // 
            this.tbAn18.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn18.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn18, "tbAn18");
            this.tbAn18.Name = "tbAn18";
            this.tbAn18.ReadOnly = true;
            // 
            // label23
            // 
            this.label23.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label23.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // tbAn17
            // 
            this.tbAn17.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn17.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn17, "tbAn17");
            this.tbAn17.Name = "tbAn17";
            this.tbAn17.ReadOnly = true;
            // 
            // label24
            // 
            this.label24.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label24.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // tbAn16
            // 
            this.tbAn16.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn16.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn16, "tbAn16");
            this.tbAn16.Name = "tbAn16";
            this.tbAn16.ReadOnly = true;
            // 
            // label9
            // 
            this.label9.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label9.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbAn15
            // 
            this.tbAn15.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn15.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn15, "tbAn15");
            this.tbAn15.Name = "tbAn15";
            this.tbAn15.ReadOnly = true;
            // 
            // label10
            // 
            this.label10.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label10.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbAn14
            // 
            this.tbAn14.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn14.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn14, "tbAn14");
            this.tbAn14.Name = "tbAn14";
            this.tbAn14.ReadOnly = true;
            // 
            // label11
            // 
            this.label11.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label11.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbAn13
            // 
            this.tbAn13.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn13.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn13, "tbAn13");
            this.tbAn13.Name = "tbAn13";
            this.tbAn13.ReadOnly = true;
            // 
            // label12
            // 
            this.label12.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label12.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbAn12
            // 
            this.tbAn12.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn12.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn12, "tbAn12");
            this.tbAn12.Name = "tbAn12";
            this.tbAn12.ReadOnly = true;
            // 
            // label13
            // 
            this.label13.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label13.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbAn11
            // 
            this.tbAn11.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn11.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn11, "tbAn11");
            this.tbAn11.Name = "tbAn11";
            this.tbAn11.ReadOnly = true;
            // 
            // label14
            // 
            this.label14.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label14.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbAn10
            // 
            this.tbAn10.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn10.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn10, "tbAn10");
            this.tbAn10.Name = "tbAn10";
            this.tbAn10.ReadOnly = true;
            // 
            // label15
            // 
            this.label15.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label15.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbAn9
            // 
            this.tbAn9.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn9.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn9, "tbAn9");
            this.tbAn9.Name = "tbAn9";
            this.tbAn9.ReadOnly = true;
            // 
            // label16
            // 
            this.label16.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label16.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbAn8
            // 
            this.tbAn8.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn8.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn8, "tbAn8");
            this.tbAn8.Name = "tbAn8";
            this.tbAn8.ReadOnly = true;
            // 
            // label7
            // 
            this.label7.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label7.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbAn7
            // 
            this.tbAn7.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn7.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn7, "tbAn7");
            this.tbAn7.Name = "tbAn7";
            this.tbAn7.ReadOnly = true;
            // 
            // label8
            // 
            this.label8.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label8.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbAn6
            // 
            this.tbAn6.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn6.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn6, "tbAn6");
            this.tbAn6.Name = "tbAn6";
            this.tbAn6.ReadOnly = true;
            // 
            // label5
            // 
            this.label5.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label5.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbAn5
            // 
            this.tbAn5.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn5.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn5, "tbAn5");
            this.tbAn5.Name = "tbAn5";
            this.tbAn5.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label6.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbAn4
            // 
            this.tbAn4.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn4.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn4, "tbAn4");
            this.tbAn4.Name = "tbAn4";
            this.tbAn4.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label3.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbAn3
            // 
            this.tbAn3.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn3.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn3, "tbAn3");
            this.tbAn3.Name = "tbAn3";
            this.tbAn3.ReadOnly = true;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label4.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbAn2
            // 
            this.tbAn2.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn2.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn2, "tbAn2");
            this.tbAn2.Name = "tbAn2";
            this.tbAn2.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label2.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbAn1
            // 
            this.tbAn1.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn1.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn1, "tbAn1");
            this.tbAn1.Name = "tbAn1";
            this.tbAn1.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label1.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbAn0
            // 
            this.tbAn0.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbAn0.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbAn0, "tbAn0");
            this.tbAn0.Name = "tbAn0";
            this.tbAn0.ReadOnly = true;
            // 
            // gbDigital
            // 
            this.gbDigital.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.gbDigital.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            this.gbDigital.Controls.Add(this.lbDig1);
            this.gbDigital.Controls.Add(this.lbDig0);
            this.gbDigital.Controls.Add(this.label34);
            this.gbDigital.Controls.Add(this.label33);
            resources.ApplyResources(this.gbDigital, "gbDigital");
            this.gbDigital.Name = "gbDigital";
            this.gbDigital.TabStop = false;
            // 
            // lbDig1
            // 
            resources.ApplyResources(this.lbDig1, "lbDig1");
            this.lbDig1.Name = "lbDig1";
            // 
            // lbDig0
            // 
            resources.ApplyResources(this.lbDig0, "lbDig0");
            this.lbDig0.Name = "lbDig0";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // label35
            // 
            this.label35.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.label35.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // tbMode
            // 
            this.tbMode.AccessibleDescription = qualelia.Client.IOManagerResources.iombbs;
            this.tbMode.AccessibleName = qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Name = "tbMode";
            this.tbMode.ReadOnly = true;
            // 
            // iomiu
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label35);
            this.Controls.Add(this.tbMode);
            this.Controls.Add(this.gbAnalog);
            this.Controls.Add(this.gbDigital);
            this.Name = "DummyL2BModuleControl";
            this.gbAnalog.ResumeLayout(false);
            this.gbAnalog.PerformLayout();
            this.gbDigital.ResumeLayout(false);
            this.gbDigital.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
        #region ILorderelIoModuleLayout Members

        public void Revert()
        {
        }

        /// <summary>
        /// Takes the layout from mod if it is an iocalv, otherwise from unit.
        /// </summary>
        public void Set(object mod, object unit)
        {
            iocalv layout = null;
            if (mod is iocalv)
                layout = (iocalv)mod;
            else if (unit is iocalv)
                layout = (iocalv)unit;

            this.moduleLayout = layout;
            // The mode of link 0 decides what Set shows and what the diagnose path requests.
            mode = moduleLayout.Links[0].iocc;

            gbAnalog.Visible = (mode == iocahb.Normal);
            gbDigital.Visible = (mode == iocahb.Normal);


            // analog values
            if (mode == iocahb.Normal)
            {
                // Boxes beyond the number of values reported for this mode are hidden; for
                // example, 8 values leave tbAn8 to tbAn31 invisible.
                iocbap[] anas = moduleLayout.iocj(mode, false);
                for (int i = 0; i < analogBoxes.Length; ++i)
                {
                    analogBoxes[i].Visible = (i < anas.Length);
                }
            }
        }
        #endregion

        #region IDiagnose Members

        public virtual void RequestDiagnose(IDiagnoseProvider dxProvider)
        {
            if (this.moduleLayout == null)
                return;
            // Diagnosis is skipped while the layout's ioca() reports true.
            if (this.moduleLayout.ioca() == true)
                return;

            // Any exception from the reads or requests is swallowed, so a failed cycle leaves the
            // display as it was.
            try
            {
                PhysId pid = moduleLayout.Links[0].iocj;
                // Each link has four positions: LinkNr 1 and Position 2 give offset 6, so the
                // address is 6146 + 6*512 = 9218.
                int offset = pid.LinkNr * 4 + pid.Position;
                byte[] inBuffers = null;
                // Only B2I interfaces are read; any other interface type ends the request here
                // without touching the display.
                if (pid.InterfaceType == PcInterfaceType.B2I)
                    inBuffers = dxProvider.ReadMemory((int)pid, 6146 + offset * 512, 1);
                else
                    return;

                // check dip switch
                iocaib module1 = moduleLayout.Links[0].ioch as iocaib;
                if (module1 != null && inBuffers != null)
                {
                    // Only the low four bits of the byte are compared with the value stored for
                    // this position.
                    int currDip = (inBuffers[0] & 0x0F);
                    if (module1.iocav[pid.Position].iocj != currDip)
                    {
                        module1.iocav[pid.Position].iocj = currDip;
                        // When the bits differ, the stored value is replaced and iocar() is called
                        // before any request is built.
                        moduleLayout.iocar();
                    }
                }

                if (inBuffers != null)
                {
                    string modeText = iocahw.ioca(inBuffers[0]);
                    TBHelper.Update(tbMode, modeText);
                }

                // Outside Normal mode only the mode text is refreshed and no new batch is queued.
                if (this.mode != iocahb.Normal)
                    return;


                List<DiagnoseRequest> dias = new List<DiagnoseRequest>();

                // The helper adds its requests first and the one-byte status read is appended
                // last; DiagnoseResults depends on this order because it takes the final result as
                // the status byte.
                diagnoseHelper.ioma(moduleLayout, iocahb.Normal, dias, null);
                if (pid.InterfaceType == PcInterfaceType.B2I)
                {
                    DiagnoseRequest dr = new DiagnoseRequest();
                    dr.RequestType = DiagnoseRequestType.Read;
                    dr.Id = (int)pid;
                    dr.Offset = 6146 + offset * 512;
                    dr.Size = 1;
                    dias.Add(dr);
                }

                // The returned id is kept so that DiagnoseResults can match the answer to this
                // request.
                asyncRequestId = dxProvider.SetRequests(dias.ToArray(), 250);

            }
            catch (Exception)
            {
            }


        }
        public virtual void DiagnoseResults(string processor, int ID, object[] results)
        {
            if (ID != asyncRequestId || results == null)
                return;

            // The helper processes the whole result array before the status byte is inspected.
            diagnoseHelper.ioma(results);

            byte[] inBuffers = results[results.Length - 1] as byte[];
            iocaib module1 = moduleLayout.Links[0].ioch as iocaib;
            if (module1 != null && inBuffers != null)
            {
                int currDip = (inBuffers[0] & 0x0F);
                int pos = moduleLayout.Links[0].iocj.Position;
                if (module1.iocav[pos].iocj != currDip)
                {
                    module1.iocav[pos].iocj = currDip;
                    moduleLayout.iocar();
                    // Changed status bits mean the layout has changed, so the requests are rebuilt
                    // and this batch does not update the display.
                    RefreshDiagnose();
                    return;
                }

                string modeText = iocahw.ioca(inBuffers[0]);
                TBHelper.Update(tbMode, modeText);
            }

            // The display is not updated while the control is being disposed.
            if (this.Disposing == false)
                UpdateDisplay();
        }

        protected void UpdateDisplay()
        {
            iocbap[] anas = moduleLayout.Links[0].iocag;
            iocbao[] digs = moduleLayout.Links[0].iocah;

            // The loop stops at the shorter of the value list and the 32 boxes.
            for (int i = 0; i < anas.Length && i < analogBoxes.Length; ++i)
            {
                TBHelper.Update(analogBoxes[i], Convert.ToString(anas[i].CurrentValue));
            }

            // A template of four nibbles separated by spaces; bits are written from right to left,
            // so bit 0 goes to index 18.
            StringBuilder s = new StringBuilder("0000 0000 0000 0000");
            int pos = s.Length - 1;

            for (int i = 0; i < digs.Length; ++i)
            {
                // Each group's bits 4, 8 and 12 step over a space first: bit 3 lands at index 15,
                // and bit 4 skips index 14 and lands at 13.
                if (0 == i % 4 && 0 != i % 16)
                {
                    --pos;
                    // Equals compares against a boxed int 1, so only an int value of 1 shows as
                    // '1'.
                    s[pos--] = Equals(digs[i].CurrentValue, 1) ? '1' : '0';
                }
                else
                {
                    s[pos--] = Equals(digs[i].CurrentValue, 1) ? '1' : '0';
                }

                // A label is written only after the sixteenth bit of its group, so bits 0 to 15 go
                // to lbDig0 and bits 16 to 31 go to lbDig1; pos then returns to the right end.
                if (15 == i % 16)
                {
                    TBHelper.Update(digitalLabels[i / 16], s.ToString());
                    pos = s.Length - 1;
                }
            }
        }

        protected void RefreshDiagnose()
        {
            // Nothing happens unless iomjp.ape.iomhb(false) returns a provider.
            IDiagnoseProvider prov = iomjp.ape.iomhb(false);
            if (prov != null)
            {
                // Pending requests are cleared first so that the new batch replaces them.
                prov.ClearRequests();
                RequestDiagnose(prov);
            }
        }

        #endregion
    }
}
