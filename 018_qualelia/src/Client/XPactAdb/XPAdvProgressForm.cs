/*
 * Runs address-book generation on a thread-pool thread behind a progress dialog. OnLoad starts a
 * 200 ms timer and queues CreateAddressbooks. That method writes an .adr file per resource through
 * XPAdvAdbGen, then reflective-memory files per project location, then toc.ini. It then removes
 * .adr files the project no longer names and may zip the result. StartPartial, StartPhase and
 * UpdateProgress write shared fields under updateLock; each timer tick copies them, moves both
 * bars, and closes the dialog with OK once finished is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using qualelia.IoConfiguration;
using ICSharpCode.SharpZipLib.Zip;

namespace qualelia.Client.XPactAdb
{
	public class XPAdvProgressForm : System.Windows.Forms.Form, IXPAdvProgressReporter
	{
		private CXPAdvProject project;
		private List<CXPAdvResource> resources;
		private List<CXPAdvRfmVars> rfms;
		private string destDir;
		private string destZip;
		private ManualResetEvent finishedEvent;
		private bool finished;
		private bool bAbort = false;
		private XPAdvAdbGen generator;
		/// <summary>
		/// Supplied by the caller and filled by the worker, one slot per generated file in
		/// processing order, resources first.
		/// </summary>
		private bool[] success;
		/// <summary>
		/// Guards the progress fields below, which the worker writes and the timer tick reads.
		/// </summary>
		private object updateLock = new object();

		private int totalParts = 0;
		private int currentIndex = 0;
		private string partialName;
		private string partialStatus;
		private int partialProgress = 0;
		/// <summary>
		/// Start and width, in percent of the partial bar, of the current phase.
		/// </summary>
		private int curPartialOffset = 0;
		private int curPartialSize = 0;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbPartialStatus;
		private System.Windows.Forms.Label lbPartialName;
		private System.Windows.Forms.Button btAbort;
		private System.Windows.Forms.ProgressBar pbTotal;
		private System.Windows.Forms.ProgressBar pbPartial;
		private System.Windows.Forms.Timer updateTimer;
		private System.ComponentModel.IContainer components;

		public XPAdvProgressForm(CXPAdvProject project, List<CXPAdvResource> resources, List<CXPAdvRfmVars> rfms, string destDir, string destZip, bool[] success)
		{
			InitializeComponent();
			this.project = project;
			this.resources = resources;
			this.rfms = rfms;
			this.destDir = destDir;
			this.destZip = destZip;
			this.success = success;
			this.finishedEvent = new ManualResetEvent(false);

			// The extra one is the shared Reflective memory partial, e.g. 3 resources and 2 sets
			// give 3 + 2 + 1 = 6.
			totalParts = resources.Count;
			if (rfms.Count > 0)
				totalParts += rfms.Count + 1;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			updateTimer.Enabled = true;
			// Generation runs off the UI thread so the timer keeps repainting and Abort stays
			// clickable.
			ThreadPool.QueueUserWorkItem(CreateAddressbooks);
		}

		private void btAbort_Click(object sender, System.EventArgs e)
		{
			// The flag is only checked between items; a running generator is also told to abort.
			bAbort = true;
			if (generator != null)
				generator.Abort();
		}

		private void CreateAddressbooks(object t)
		{
			// Stays null if opening the shares throws, so finally only closes shares that were
			// opened.
			bool[] shares = null;
			try
			{
				// reconnect network shares
				shares = project.OpenNetworkShares();

				generator = new XPAdvAdbGen();
				foreach (CXPAdvResource r in resources)
				{
					try
					{
						string resName = r.GetFullSymbolName();

						// Increments currentIndex, so success[currentIndex - 1] below addresses
						// this resource's slot.
						StartPartial(resName);

						// IsValidAdrFile later keeps only .adr files whose names match these
						// FileName values.
						r.FileName = r.Parent.Name + "-" + r.Name + ".adr";
						r.LastModifiedTime = DateTime.Now;
						r.Blocks.Clear();

						string fileName = Path.Combine(destDir, r.FileName);
						string toc = Path.Combine(project.Locations[((CXPAdvConfig)r.Parent).ProjectNr].Path, r.Parent.Name + ".L2C\\" + r.Name + ".L2R\\public\\_code\\mbrt\\RTNameSF_PDA.csv");
						// A missing table ends the whole run: later resources, toc.ini, cleanup
						// and the zip are skipped, though finally still runs.
						if (!File.Exists(toc))
						{
							ShowMessageBox(String.Format(Properties.Resources.ResourceFileNotFound, toc, r.GetFullSymbolName()), MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						r.LastModifiedTime = File.GetLastWriteTimeUtc(toc);

						generator.CreateAddressbook(r, fileName, toc, this);

						success[currentIndex - 1] = true;
					}
					catch (Exception ex)
					{
						// One resource's failure is reported and the loop moves on, leaving its
						// success slot untouched.
						ShowMessageBox(String.Format(Properties.Resources.ErrorAdbCreate, r.GetFullSymbolName(), ex.Message), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					if (bAbort)
						return;
				}

				//RFM variables

				if (rfms.Count > 0)
				{
					try
					{
						StartPartial("Reflective memory");

						StartPhase(Properties.Resources.LoadingProjVars, 100);
						// Sets are grouped by their configuration's ProjectNr so each location's
						// database is opened once.
						for (int j = 0; j < project.Locations.Length; j++)
						{
							List<CXPAdvRfmVars> rfmsLoc = new List<CXPAdvRfmVars>(rfms.Count);
							foreach (CXPAdvRfmVars rfmVars in rfms)
							{
								if (((CXPAdvConfig)rfmVars.Parent).ProjectNr == j)
									rfmsLoc.Add(rfmVars);
							}
							if (rfmsLoc.Count > 0)
							{
								string projLoc = project.Locations[j].Path;
								string fileName = Path.Combine(projLoc, "db\\proj.mdb");
								using (CMBRTCom mbrtcom = new CMBRTCom())
								{
									mbrtcom.ConnectDb(fileName);

									CDBVariablesList variables = new CDBVariablesList(mbrtcom, project.ExtraLanguage);
									foreach (CXPAdvRfmVars rfmVars in rfmsLoc)
									{
										try
										{
											StartPartial(rfmVars.Parent.Name + ": Reflective memory");

											rfmVars.FileName = rfmVars.Parent.Name + "-RfmVars.adr";
											rfmVars.LastModifiedTime = DateTime.Now;
											rfmVars.Blocks.Clear();
											string regFileName = Path.Combine(destDir, rfmVars.FileName);
											generator.CreateRfmAddressbook(rfmVars, regFileName, mbrtcom, variables, this, projLoc);

											// Minus two skips the shared Reflective memory
											// partial: with 3 resources the first set has
											// currentIndex 5 and lands in slot 3.
											success[currentIndex - 2] = true;
										}
										catch (Exception ex)
										{
											ShowMessageBox(String.Format(Properties.Resources.ErrorAdbCreateRfm,
												rfmVars.Parent.Name, ex.Message), MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
										if (bAbort)
											return;
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						// A failure outside a single set abandons the remaining sets, but toc.ini,
						// cleanup and the zip still follow.
						ShowMessageBox(String.Format(Properties.Resources.ErrorAdbCreateRfm,
							"Reflective memory", ex.Message), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				project.SaveIniFile(Path.Combine(destDir, "toc.ini"));

				// Cleanup runs before zipping so the archive holds only .adr files the project
				// still names.
				CleanupDestinationDirectory();

				if (destZip != null)
					CreateZipFile();
			}
			catch (Exception ex)
			{
				ShowMessageBox(ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (shares != null)
					project.CloseNetworkShares(shares);

				generator = null;
				finished = true;
				finishedEvent.Set();
			}
		}

		private void CleanupDestinationDirectory()
		{
			string[] files = Directory.GetFiles(destDir, "*.adr");
			for (int i = files.Length - 1; i >= 0; i--)
			{
				if (!IsValidAdrFile(files[i]))
				{
					try
					{
						File.Delete(files[i]);
					}
					catch (Exception)
					{ }
				}
			}
		}

		private bool IsValidAdrFile(string file)
		{
			// Case-insensitive match against file names of every configuration in the project, not
			// only those built in this run.
			string fileName = Path.GetFileName(file).ToLower();
			foreach (CXPAdvConfig cfg in project.Configurations)
			{
				foreach (CXPAdvResource res in cfg.Resources)
				{
					if (res.FileName.ToLower() == fileName)
						return true;
				}
				if (cfg.RfmVars != null && cfg.RfmVars.FileName.ToLower() == fileName)
					return true;
			}
			return false;
		}

		private void CreateZipFile()
		{
			ZipOutputStream zip = new ZipOutputStream(File.Create(destZip));
			zip.SetLevel(9);
			zip.UseZip64 = UseZip64.Off;

			AddFileToZip(zip, Path.Combine(destDir, "toc.ini"));

			string[] files = Directory.GetFiles(destDir, "*.adr");
			for (int i = 0; i < files.Length; i++)
				AddFileToZip(zip, files[i]);

			zip.Finish();
			zip.Close();
		}

		private void AddFileToZip(ZipOutputStream zip, string filePath)
		{
			// Reads the whole file into memory, then stores it under its bare file name, so the
			// archive has no folders.
			FileStream f = File.OpenRead(filePath);
			byte[] buffer = new byte[f.Length];
			f.Read(buffer, 0, buffer.Length);
			f.Close();

			ZipEntry e = new ZipEntry(Path.GetFileName(filePath));
			zip.PutNextEntry(e);
			zip.Write(buffer, 0, buffer.Length);
		}

		private delegate DialogResult ShowMessageBoxDelegate(string msg, MessageBoxButtons buttons, MessageBoxIcon icon);

		private DialogResult ShowMessageBox(string msg, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Worker-thread calls are marshalled with Invoke, which blocks the worker until the
			// user closes the box.
			if (InvokeRequired)
			{
				return (DialogResult)Invoke(new ShowMessageBoxDelegate(ShowMessageBox), msg, buttons, icon);
			}

			return MessageBox.Show(this, msg, Text, buttons, icon);
		}

		private void StartPartial(string partialName)
		{
			lock (updateLock)
			{
				++currentIndex;
				this.partialName = partialName;
				this.partialStatus = "";
				partialProgress = 0;
				curPartialOffset = 0;
				curPartialSize = 0;
			}
		}

		public void StartPhase(string phase, int phaseSize)
		{
			lock (updateLock)
			{
				partialStatus = phase;
				// Phases stack within the partial: phases of 30 then 70 give offsets 0 and 30, so
				// the second starts the bar at 30.
				curPartialOffset += curPartialSize;
				partialProgress = curPartialOffset;
				curPartialSize = phaseSize;
			}
		}

		public void UpdateProgress(int progress)
		{
			lock (updateLock)
			{
				// progress is a percentage of the current phase: offset 30, size 70 and progress
				// 50 give 30 + 35 = 65.
				partialProgress = (int)(curPartialOffset + progress * curPartialSize / 100.0);
			}
		}

		private void updateTimer_Tick(object sender, System.EventArgs e)
		{
			// Stopped while handling so ticks never overlap; re-enabled at the end unless
			// finished.
			updateTimer.Enabled = false;

			string partialName;
			string partialStatus;
			int partialProgress;
			int currentIndex;

			lock (updateLock)
			{
				partialName = this.partialName;
				partialStatus = this.partialStatus;
				partialProgress = this.partialProgress;
				currentIndex = this.currentIndex;
			}

			if (currentIndex > 0)
			{
				if (lbPartialName.Text != partialName)
					lbPartialName.Text = partialName;
				if (lbPartialStatus.Text != partialStatus)
					lbPartialStatus.Text = partialStatus;

				pbPartial.Value = partialProgress;

				double ratio = 100.0 / (double)totalParts;
				// Each partial gets an equal share of the total bar: with 4 parts, index 2 at 50
				// gives 25 + 12.5 = 37.5, shown as 37.
				double progress = Math.Min(100.0, ratio * (currentIndex - 1) + ratio * partialProgress / 100.0);
				pbTotal.Value = (int)progress;
			}

			if (finished)
				DialogResult = DialogResult.OK;
			else
				updateTimer.Enabled = true;
		}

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

		/// <summary>
		/// btAbort's Cancel DialogResult makes a click close the dialog as well as run
		/// btAbort_Click; ControlBox is off, so there is no close box.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XPAdvProgressForm));
			this.updateTimer = new System.Windows.Forms.Timer(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.lbPartialStatus = new System.Windows.Forms.Label();
			this.lbPartialName = new System.Windows.Forms.Label();
			this.btAbort = new System.Windows.Forms.Button();
			this.pbTotal = new System.Windows.Forms.ProgressBar();
			this.pbPartial = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// updateTimer
			// 
			this.updateTimer.Interval = 200;
			this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lbPartialStatus
			// 
			resources.ApplyResources(this.lbPartialStatus, "lbPartialStatus");
			this.lbPartialStatus.Name = "lbPartialStatus";
			// 
			// lbPartialName
			// 
			resources.ApplyResources(this.lbPartialName, "lbPartialName");
			this.lbPartialName.Name = "lbPartialName";
			// 
			// btAbort
			// 
			this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btAbort, "btAbort");
			this.btAbort.Name = "btAbort";
			this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
			// 
			// pbTotal
			// 
			resources.ApplyResources(this.pbTotal, "pbTotal");
			this.pbTotal.Name = "pbTotal";
			// 
			// pbPartial
			// 
			resources.ApplyResources(this.pbPartial, "pbPartial");
			this.pbPartial.Name = "pbPartial";
			// 
			// XPAdvProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lbPartialStatus);
			this.Controls.Add(this.lbPartialName);
			this.Controls.Add(this.btAbort);
			this.Controls.Add(this.pbTotal);
			this.Controls.Add(this.pbPartial);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "XPAdvProgressForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
	}
}
