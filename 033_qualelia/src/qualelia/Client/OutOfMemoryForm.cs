/*
 * Shown after an out-of-memory error. It logs a diagnostic report, shows how many channels and how
 * much buffer memory the instance's archive uses, and lets the user change the signal and text
 * buffer sizes. The constructor writes the log before the controls exist, then fills the spinners
 * from ArchiveManager and formats the usage labels. Change settings stores the new sizes in
 * ArchiveManager and the registry and closes with OK; Quit closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Logging;
using System.Text;

namespace qualelia.Client
{
	public class OutOfMemoryForm : System.Windows.Forms.Form
	{
        private ClientInstanceControl m_object;
        private Exception m_ex;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbError;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown spTextChannelBufferSize;
        private System.Windows.Forms.NumericUpDown spChannelBufferSize;
        private System.Windows.Forms.Button btQuit;
        private System.Windows.Forms.Button btChangeSettings;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lbUsedBuffers;
        private System.Windows.Forms.Label lbUsedTextBuffers;
        private System.Windows.Forms.Label label8;
        
        public OutOfMemoryForm(ClientInstanceControl inst, Exception ex)
		{
            m_object = inst;
		    m_ex = ex;
            FillLogMessage();
			InitializeComponent();
            this.pbError.Image = qualelia.Client.Properties.Resources.oops;

			// The spinners start from the current ArchiveManager values. NumericUpDown throws if a
			// value lies outside its Minimum to Maximum range.
			spChannelBufferSize.Value = Convert.ToDecimal(ArchiveManager.ArchiveBuffer);
            spTextChannelBufferSize.Value = Convert.ToDecimal(ArchiveManager.ArchiveTextBuffer);

            try
            {
                Data.IFileInfo info = null;
                inst?.m_archive?.GetChannelCount(null, null, out info);

                // The label texts from the resources are format strings: {0} gets the channel
                // count and {1} the size in MB with one decimal, e.g. 52428800 bytes gives 50.0.
                // If the instance or its archive is null, info stays null, and the catch shows ?
                // in both labels.
                lbUsedBuffers.Text = string.Format(lbUsedBuffers.Text, info.ChannelCount, ((double)info.BufferSize / (1024 * 1024)).ToString("f1"));
                lbUsedTextBuffers.Text = string.Format(lbUsedTextBuffers.Text, info.TextChannelCount, ((double)info.TextBufferSize / (1024 * 1024)).ToString("f1"));
            }
            catch(Exception)
            {
                lbUsedBuffers.Text = "?";
                lbUsedTextBuffers.Text = "?";
            }
        }

        /// <summary>
        /// Builds an English report and logs it at Exception level. The archive is found by
        /// matching m_object.ID against each client instance. With no match, the report holds only
        /// the buffer settings, the managed memory in use and the stack trace. Any failure is
        /// swallowed, because callers run inside exception handlers.
        /// </summary>
        private void FillLogMessage()
        {
            try
            {
                var log = new StringBuilder();
                using (var tw = new System.IO.StringWriter(log))
                {
                    tw.WriteLine("Out of memory exception");
                    tw.WriteLine("Signal buffer size: " + Data.ArchiveManager.ArchiveBuffer);
                    tw.WriteLine("Text signal buffer size: " + Data.ArchiveManager.ArchiveTextBuffer);

                    Data.IArchive archive = null;
                    var clientInstances = qualeliaClient.ClientInstanceProvider.GetClientInstances();
                    foreach (var instance in clientInstances)
                    {
                        if (instance.Id == m_object.ID)
                        {
                            archive = instance.ArchiveObject;
                            break;
                        }
                    }

                    if (archive != null)
                    {
                        var selNames = new List<IChannelInfo2>();
                        var selTextNames = new List<IChannelInfo2>();
                        Data.IFileInfo info;
                        archive.GetChannelCount(selNames, selTextNames, out info);

                        tw.WriteLine();
                        tw.WriteLine("Channels: " + info.ChannelCount);
                        tw.WriteLine("Vectors: " + info.VectorCount);
                        tw.WriteLine("Total buffer size: " + ((double)info.BufferSize / (1024 * 1024)).ToString("f1") + " MB");
                        tw.WriteLine("Text channels: " + info.TextChannelCount);
                        tw.WriteLine("Total text buffer size: " + ((double)info.TextBufferSize / (1024 * 1024)).ToString("f1") + " MB");
                    }

                    // Passing false reads the managed heap size without forcing a collection
                    // first.
                    tw.WriteLine("Total memory used: " + ((double)System.GC.GetTotalMemory(false) / (1024 * 1024)).ToString("f1") + " MB");
                    // don't localize: this entry might help us find the cause of the OOM error, in English
                    tw.WriteLine();
                    tw.WriteLine("StackTrace:");
                    tw.WriteLine(m_ex.StackTrace);
                }

                qualeliaLogger.Log(Level.Exception, log.ToString());
            }
            catch (Exception)
            {
                // ignore this - all paths through here should be run from exception handlers, so we
                // can't throw any more there!
            }
        }

		/// <summary>
		/// The spinner values are converted to int. The designer ranges keep them between 10000 and
		/// 100000000 for signals and between 10 and 10000 for text.
		/// </summary>
		private void btBuffers_Click(object sender, EventArgs e)
		{
			Data.ArchiveManager.ArchiveBuffer = Convert.ToInt32(spChannelBufferSize.Value);
            Data.ArchiveManager.ArchiveTextBuffer = Convert.ToInt32(spTextChannelBufferSize.Value);
            Data.ArchiveManager.WriteRegistry();
			this.DialogResult = DialogResult.OK;
		}

		private void btQuit_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutOfMemoryForm));
            this.pbError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.spTextChannelBufferSize = new System.Windows.Forms.NumericUpDown();
            this.spChannelBufferSize = new System.Windows.Forms.NumericUpDown();
            this.btQuit = new System.Windows.Forms.Button();
            this.btChangeSettings = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.lbUsedBuffers = new System.Windows.Forms.Label();
            this.lbUsedTextBuffers = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTextChannelBufferSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spChannelBufferSize)).BeginInit();
            this.SuspendLayout();
            // 
            // pbError
            // 
            resources.ApplyResources(this.pbError, "pbError");
            this.pbError.Name = "pbError";
            this.pbError.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // spTextChannelBufferSize
            // 
            resources.ApplyResources(this.spTextChannelBufferSize, "spTextChannelBufferSize");
            this.spTextChannelBufferSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spTextChannelBufferSize.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spTextChannelBufferSize.Name = "spTextChannelBufferSize";
            this.spTextChannelBufferSize.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // spChannelBufferSize
            // 
            this.spChannelBufferSize.Increment = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            resources.ApplyResources(this.spChannelBufferSize, "spChannelBufferSize");
            this.spChannelBufferSize.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.spChannelBufferSize.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spChannelBufferSize.Name = "spChannelBufferSize";
            this.spChannelBufferSize.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // btQuit
            // 
            resources.ApplyResources(this.btQuit, "btQuit");
            this.btQuit.Name = "btQuit";
            this.btQuit.UseVisualStyleBackColor = true;
            this.btQuit.Click += new System.EventHandler(this.btQuit_Click);
            // 
            // btChangeSettings
            // 
            resources.ApplyResources(this.btChangeSettings, "btChangeSettings");
            this.btChangeSettings.Name = "btChangeSettings";
            this.btChangeSettings.UseVisualStyleBackColor = true;
            this.btChangeSettings.Click += new System.EventHandler(this.btBuffers_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lbUsedBuffers
            // 
            resources.ApplyResources(this.lbUsedBuffers, "lbUsedBuffers");
            this.lbUsedBuffers.Name = "lbUsedBuffers";
            // 
            // lbUsedTextBuffers
            // 
            resources.ApplyResources(this.lbUsedTextBuffers, "lbUsedTextBuffers");
            this.lbUsedTextBuffers.Name = "lbUsedTextBuffers";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // OutOfMemoryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lbUsedTextBuffers);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lbUsedBuffers);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btChangeSettings);
            this.Controls.Add(this.btQuit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.spTextChannelBufferSize);
            this.Controls.Add(this.spChannelBufferSize);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbError);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OutOfMemoryForm";
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTextChannelBufferSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spChannelBufferSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
