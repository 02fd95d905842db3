/*
 * A WinForms control that edits one image trigger channel: its name and index, start trigger
 * signal, type and level, pre-trigger and dead times, retry count, and how archive file names are
 * built. SetIoConfig supplies the signal catalogue and SetConfig loads a configuration object into
 * the controls. ApplyConfig writes the control values back into that same object. While controls
 * are filled, the updating flag keeps the change handlers from writing back. Edits to file-name
 * controls rebuild a live example name, and name or index edits update the owner's tree node.
 */
using qualelia;
using qualelia.Client.Archiver;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace eldeRo
{
	public class ImageTriggerCtrl : UserControl
	{
		/// <summary>
		/// Built over the lbStartTrig label; its value changes drive OnStartTriggerChanged.
		/// </summary>
		private SignalTreeCombo startTriggerCombo;

		/// <summary>
		/// Built over the cbDummy placeholder; its Enabled state is data-bound to ckTechno.Checked.
		/// </summary>
		private SignalTreeCombo technoCombo;

		/// <summary>
		/// Receives UpdateNodeText and UpdateNodeKey calls when the name or index is edited.
		/// </summary>
		private ArchiverConfigView owner;

		/// <summary>
		/// When true, handlers and ApplyConfig leave triggerConfig untouched.
		/// </summary>
		private bool readOnly;

		private CIoConfig ioConfig;

		/// <summary>
		/// The object being edited, or null, which hides pnlTrigger.
		/// </summary>
		private ImageTriggerChannelConfiguration triggerConfig;

		/// <summary>
		/// Set while controls are filled by code, so the name, index and file-name handlers ignore
		/// the change events this causes.
		/// </summary>
		private bool updating;

		private System.ComponentModel.IContainer components;

		private Panel pnlTrigger;

		private GroupBox gbFileName;

		private ComboBox cbFileExtension;

		private Label label8;

		private ComboBox cbDummy;

		private CheckBox ckRemoveAllBlanks;

		private CheckBox ckBaseFile;

		private CheckBox ckFileNumber;

		private ImmediateNumericUpDown spNextNumber;

		private ImmediateNumericUpDown spMaxFile;

		private Label lbExample;

		private Label label3;

		private Label label9;

		private CheckBox ckTechno;

		private Label label4;

		private TextBox tbFile;

		private Label label7;

		private CheckBox ckReuseFileNameTechno;

		private CheckBox ckDateTime;

		private Label label6;

		private Label label5;

		private NumericUpDown spIndex;

		private TextBox tbName;

		private GroupBox groupBox1;

		private NumericUpDown spPre;

		private Label label2;

		private Label label10;

		private Label lbStartUnit;

		private NumericUpDown spStartLevel;

		private ComboBox cbStartType;

		private Label lbStartTrig;

		private Label label1;

		private NumericUpDown spDead;

		private Label label13;

		private Label label14;

		private ImmediateNumericUpDown spMaxRetries;

		private Label label11;

		/// <summary>
		/// Text used for the techno part of the example name, refreshed by UpdateTechnoFileName.
		/// </summary>
		private string technoFileName = "";

		public ImageTriggerCtrl(ArchiverConfigView owner)
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
			this.owner = owner;
			startTriggerCombo = SignalTreeCombo.Create(lbStartTrig);
			startTriggerCombo.ValueChanged += new CustomCombo.ValueChangedHandler(OnStartTriggerChanged);
			// The item order must match TriggerType values 0 to 3, because SelectedIndex is cast
			// straight to and from TriggerType.
			TriggerTypeComboItem[] items = new TriggerTypeComboItem[4]
			{
				new TriggerTypeComboItem((TriggerType)0),
				new TriggerTypeComboItem((TriggerType)1),
				new TriggerTypeComboItem((TriggerType)2),
				new TriggerTypeComboItem((TriggerType)3)
			};
			cbStartType.DataSource = items;
			cbStartType.ValueMember = "ValueItem";
			cbStartType.DisplayMember = "DisplayItem";
			technoCombo = SignalTreeCombo.Create(cbDummy, (SignalTreeFilter)4, true, null, 53);
			technoCombo.ValueChanged += new CustomCombo.ValueChangedHandler(OnTechnoSignalChanged);
			cbFileExtension.SelectedIndex = 0;
			technoCombo.DataBindings.Add("Enabled", ckTechno, "Checked");
			// Next number starts at zero; its maximum follows spMaxFile minus one.
			spNextNumber.Minimum = 0m;
		}

		public void SetIoConfig(CIoConfig config)
		{
			if (ioConfig != config)
			{
				ioConfig = config;
				startTriggerCombo.IoConfig = ioConfig;
			}
		}

		/// <summary>
		/// Starts from the combo's value. If the techno option is checked and a diagnose provider
		/// exists, it asks the archiver about the selected signal and uses the reply with trailing
		/// whitespace trimmed. A null reply or any exception keeps the combo value.
		/// </summary>
		private void UpdateTechnoFileName()
		{
			technoFileName = technoCombo.Value;
			if (!ckTechno.Checked)
			{
				return;
			}
			IArchiverDiagnoseProvider provider = ArchiverClient.Instance.GetDiagnoseProvider();
			if (provider == null)
			{
				return;
			}
			try
			{
				object obj = provider.DoCommandEx((ArchiverDiagCommandType)11, technoCombo.SelectedSignal);
				if (obj != null)
				{
					technoFileName = obj.ToString().TrimEnd(null);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Joins the chosen parts, then strips blanks if asked and appends the extension. The digit
		/// width comes from the file maximum: with max 1000 and next 7, Log10(999) is about 2.9996,
		/// so the width is 3 and the number becomes "007". With base "Image" this gives "Image007".
		/// Base and number are joined without a separator, while the techno and date parts get "_"
		/// only when text already precedes them. If conversion fails, the raw spinner text is used.
		/// </summary>
		private void UpdateExample()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			if (ckBaseFile.Checked)
			{
				stringBuilder.Append(tbFile.Text);
			}
			if (ckFileNumber.Checked)
			{
				string text = spNextNumber.Text;
				try
				{
					int num = Convert.ToInt32(spMaxFile.Value);
					int num2 = (int)Math.Log10(num - 1) + 1;
					text = Convert.ToInt32(spNextNumber.Value).ToString("d" + num2.ToString());
				}
				catch (Exception)
				{
				}
				stringBuilder.Append(text);
			}
			if (ckTechno.Checked)
			{
				UpdateTechnoFileName();
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append("_");
				}
				stringBuilder.Append(technoFileName);
			}
			if (ckDateTime.Checked)
			{
				string append = DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss");
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append("_");
				}
				stringBuilder.Append(append);
			}
			string text2 = stringBuilder.ToString();
			if (ckRemoveAllBlanks.Checked)
			{
				text2 = StringHelper.RemoveAllBlanks(text2);
			}
			text2 = text2 + "." + cbFileExtension.SelectedItem;
			lbExample.Text = text2;
		}

		/// <summary>
		/// Shared handler for the file-name controls. For tbFile, the text first goes through
		/// FileNameHelper.CheckFileName, which gets the updating flag by reference.
		/// </summary>
		private void OnFileNameChanged(object sender, EventArgs e)
		{
			if (!updating && !readOnly)
			{
				if (sender == tbFile)
				{
					FileNameHelper.CheckFileName(tbFile, false, ref updating);
				}
				UpdateExample();
			}
		}

		private void OnTechnoSignalChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			if (!readOnly)
			{
				OnFileNameChanged(sender, e);
			}
		}

		/// <summary>
		/// Keeps the next number below the maximum, so a max of 10 limits it to 9. This handler is
		/// not gated by updating, so it also fires while LoadFileConfig runs.
		/// </summary>
		private void OnMaxFileChanged(object sender, EventArgs e)
		{
			try
			{
				int num = Convert.ToInt32(spMaxFile.Value);
				spNextNumber.Maximum = num - 1;
				UpdateExample();
			}
			catch (Exception)
			{
			}
		}

		private void OnNextNumberChanged(object sender, EventArgs e)
		{
			UpdateExample();
		}

		private void OnTechnoCheckedChanged(object sender, EventArgs e)
		{
			if (!readOnly)
			{
				ckReuseFileNameTechno.Enabled = ckTechno.Checked;
				OnFileNameChanged(sender, null);
			}
		}

		public bool HasConfig()
		{
			return triggerConfig != null;
		}

		/// <summary>
		/// readOnly is updated even when the same config is passed again, but the controls reload
		/// only for a different object. spIndex is limited to the decade of the current signal
		/// number: 23 gives 20 to 29. updating stays set around this so OnIndexChanged does not
		/// call ApplyConfig mid-load.
		/// </summary>
		public void SetConfig(ImageTriggerChannelConfiguration config, bool isReadOnly)
		{
			readOnly = isReadOnly;
			if (triggerConfig != config)
			{
				triggerConfig = config;
				if (triggerConfig == null)
				{
					pnlTrigger.Visible = false;
					return;
				}
				updating = true;
				tbName.Text = triggerConfig.Name;
				spIndex.BeginInit();
				spIndex.Minimum = triggerConfig.Id.SignalNr / 10u * 10u;
				spIndex.Maximum = spIndex.Minimum + new decimal(9);
				spIndex.Value = triggerConfig.Id.SignalNr;
				spIndex.EndInit();
				updating = false;
				// Setting the signal raises OnStartTriggerChanged, which rebuilds the type list
				// before the stored type index is selected.
				startTriggerCombo.SelectedSignal = triggerConfig.StartTrigger.TriggerSignal;
				cbStartType.SelectedIndex = (int)triggerConfig.StartTrigger.Type;
				spStartLevel.Value = new decimal(triggerConfig.StartTrigger.Level);
				spPre.Value = new decimal(triggerConfig.PreTriggerTime.TotalSeconds);
				// Dead time is raised to at least 0.01 s, the spinner's own minimum.
				spDead.Value = Math.Max(new decimal(1, 0, 0, false, 2), new decimal(triggerConfig.TriggerDeadTime.TotalSeconds));
				pnlTrigger.Visible = true;
				LoadFileConfig(triggerConfig.FileConfig);
				NumericUpDownHelper.SetIntValue(spMaxRetries, triggerConfig.MaxRetries);
			}
		}

		/// <summary>
		/// Keeps the module number and takes the signal number from spIndex. The level is written
		/// only when its spinner is visible, which happens for analog start signals.
		/// </summary>
		public void ApplyConfig()
		{
			if (!readOnly && triggerConfig != null)
			{
				triggerConfig.Name = tbName.Text;
				triggerConfig.Id = new SignalId((int)triggerConfig.Id.ModuleNr, Convert.ToInt32(spIndex.Value), true);
				triggerConfig.StartTrigger.TriggerSignal = startTriggerCombo.SelectedSignal;
				triggerConfig.StartTrigger.Type = (TriggerType)cbStartType.SelectedIndex;
				if (spStartLevel.Visible)
				{
					triggerConfig.StartTrigger.Level = Convert.ToDouble(spStartLevel.Value);
				}
				triggerConfig.PreTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPre.Value));
				triggerConfig.TriggerDeadTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spDead.Value));
				SaveFileConfig(triggerConfig.FileConfig);
				triggerConfig.MaxRetries = NumericUpDownHelper.GetIntValue(spMaxRetries);
			}
		}

		/// <summary>
		/// If the stored extension is not one of the combo's items, the first item is chosen and
		/// the config itself gets that extension and base name "Image". The stored next index is
		/// clamped to max minus one, and the example is rebuilt once at the end.
		/// </summary>
		private void LoadFileConfig(ArchiverFileConfiguration fileConfig)
		{
			updating = true;
			cbFileExtension.SelectedItem = fileConfig.FileExtension;
			if (cbFileExtension.SelectedItem == null || fileConfig.FileExtension.CompareTo(cbFileExtension.SelectedItem as string) != 0)
			{
				cbFileExtension.SelectedIndex = 0;
				fileConfig.FileExtension = cbFileExtension.SelectedItem as string;
				fileConfig.BaseFileName = "Image";
			}
			tbFile.Text = fileConfig.BaseFileName;
			spMaxFile.Value = fileConfig.MaxFileNumber;
			spNextNumber.Maximum = fileConfig.MaxFileNumber - 1;
			spNextNumber.Value = Math.Min(spNextNumber.Maximum, fileConfig.CurrentFileIndex);
			ckBaseFile.Checked = fileConfig.AddBase;
			ckFileNumber.Checked = fileConfig.AddIndex;
			ckDateTime.Checked = fileConfig.AddDate;
			ckTechno.Checked = fileConfig.AddTechno;
			ckReuseFileNameTechno.Checked = fileConfig.ReuseTechnoFileName;
			ckRemoveAllBlanks.Checked = fileConfig.TrimAll;
			ckTechno.Enabled = true;
			ckReuseFileNameTechno.Enabled = ckTechno.Checked;
			technoCombo.IoConfig = ioConfig;
			technoCombo.SelectedSignal = fileConfig.TechnoFileName;
			updating = false;
			UpdateExample();
		}

		/// <summary>
		/// resetFileIndex is set only when the next number differs from the stored index. A naming
		/// mode of 0 or 1 becomes 3, and the base and number boxes are checked on screen to match.
		/// </summary>
		private void SaveFileConfig(ArchiverFileConfiguration fileConfig)
		{
			if (triggerConfig != null)
			{
				fileConfig.BaseFileName = tbFile.Text;
				fileConfig.FileExtension = cbFileExtension.SelectedItem as string;
				fileConfig.MaxFileNumber = Convert.ToInt32(spMaxFile.Value);
				int num = Convert.ToInt32(spNextNumber.Value);
				if (num != fileConfig.CurrentFileIndex)
				{
					fileConfig.CurrentFileIndex = num;
					fileConfig.resetFileIndex = true;
				}
				fileConfig.AddBase = ckBaseFile.Checked;
				fileConfig.AddIndex = ckFileNumber.Checked;
				fileConfig.AddDate = ckDateTime.Checked;
				fileConfig.AddTechno = ckTechno.Checked;
				fileConfig.AddTrigger = false;
				if (fileConfig.FileNaming == (FileNamingEnum)0 || fileConfig.FileNaming == (FileNamingEnum)1)
				{
					fileConfig.FileNaming = (FileNamingEnum)3;
					ckBaseFile.Checked = true;
					ckFileNumber.Checked = true;
				}
				fileConfig.TrimAll = ckRemoveAllBlanks.Checked;
				fileConfig.ReuseTechnoFileName = ckReuseFileNameTechno.Checked;
				fileConfig.TechnoFileName = technoCombo.SelectedSignal;
			}
		}

		/// <summary>
		/// An analog signal shows the level spinner with its unit and the analog type labels. A
		/// digital or unknown signal hides them. ioConfig must already be set, because it is
		/// searched here.
		/// </summary>
		private void OnStartTriggerChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId signalId = startTriggerCombo.SelectedSignal;
			CSignal cSignal = ioConfig.Search(signalId);
			if (cSignal != null && !cSignal.Digital)
			{
				spStartLevel.Visible = true;
				lbStartUnit.Text = cSignal.Unit;
				lbStartUnit.Visible = true;
				FillTriggerTypes(cbStartType, true);
			}
			else
			{
				spStartLevel.Visible = false;
				lbStartUnit.Visible = false;
				FillTriggerTypes(cbStartType, false);
			}
		}

		/// <summary>
		/// Replacing DataSource resets the selection, so the previous index is saved and restored.
		/// </summary>
		private void FillTriggerTypes(ComboBox combo, bool analog)
		{
			int selectedIndex = combo.SelectedIndex;
			combo.DataSource = new TriggerTypeComboItem[4]
			{
				new TriggerTypeComboItem((TriggerType)0),
				new TriggerTypeComboItem((TriggerType)1),
				new TriggerTypeComboItem((TriggerType)2, analog ? "AboveLevel" : "AboveLevelDigital"),
				new TriggerTypeComboItem((TriggerType)3, analog ? "BelowLevel" : "BelowLevelDigital")
			};
			combo.SelectedIndex = selectedIndex;
		}

		/// <summary>
		/// Writes the name at once and shows it on the node as module, signal and name, e.g. "2.13:
		/// Cam".
		/// </summary>
		private void OnNameChanged(object sender, EventArgs e)
		{
			if (!readOnly && !updating && triggerConfig != null)
			{
				triggerConfig.Name = tbName.Text;
				owner.UpdateNodeText(string.Format("{0}.{1}: {2}", triggerConfig.Id.ModuleNr, triggerConfig.Id.SignalNr, triggerConfig.Name));
			}
		}

		/// <summary>
		/// Applies the whole configuration so Id carries the new signal number, then re-keys the
		/// tree node with it.
		/// </summary>
		private void OnIndexChanged(object sender, EventArgs e)
		{
			if (!readOnly && !updating && triggerConfig != null)
			{
				ApplyConfig();
				owner.UpdateNodeKey(triggerConfig.Id.ToString());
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

		/// <summary>
		/// Designer layout. The base-file, number, date, blanks and extension controls and tbFile
		/// route to OnFileNameChanged. ckReuseFileNameTechno has no handler, so toggling it does
		/// not refresh the example.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ImageTriggerCtrl));
			pnlTrigger = new System.Windows.Forms.Panel();
			spMaxRetries = new qualelia.View.Utility.ImmediateNumericUpDown();
			label11 = new System.Windows.Forms.Label();
			gbFileName = new System.Windows.Forms.GroupBox();
			cbFileExtension = new System.Windows.Forms.ComboBox();
			label8 = new System.Windows.Forms.Label();
			cbDummy = new System.Windows.Forms.ComboBox();
			ckRemoveAllBlanks = new System.Windows.Forms.CheckBox();
			ckBaseFile = new System.Windows.Forms.CheckBox();
			ckFileNumber = new System.Windows.Forms.CheckBox();
			spNextNumber = new qualelia.View.Utility.ImmediateNumericUpDown();
			spMaxFile = new qualelia.View.Utility.ImmediateNumericUpDown();
			lbExample = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			ckTechno = new System.Windows.Forms.CheckBox();
			label4 = new System.Windows.Forms.Label();
			tbFile = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			ckReuseFileNameTechno = new System.Windows.Forms.CheckBox();
			ckDateTime = new System.Windows.Forms.CheckBox();
			label6 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			spIndex = new System.Windows.Forms.NumericUpDown();
			tbName = new System.Windows.Forms.TextBox();
			groupBox1 = new System.Windows.Forms.GroupBox();
			spDead = new System.Windows.Forms.NumericUpDown();
			label13 = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			spPre = new System.Windows.Forms.NumericUpDown();
			label2 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			lbStartUnit = new System.Windows.Forms.Label();
			spStartLevel = new System.Windows.Forms.NumericUpDown();
			cbStartType = new System.Windows.Forms.ComboBox();
			lbStartTrig = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			pnlTrigger.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)spMaxRetries).BeginInit();
			gbFileName.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)spNextNumber).BeginInit();
			((System.ComponentModel.ISupportInitialize)spMaxFile).BeginInit();
			((System.ComponentModel.ISupportInitialize)spIndex).BeginInit();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)spDead).BeginInit();
			((System.ComponentModel.ISupportInitialize)spPre).BeginInit();
			((System.ComponentModel.ISupportInitialize)spStartLevel).BeginInit();
			SuspendLayout();
			componentResourceManager.ApplyResources(pnlTrigger, "pnlTrigger");
			pnlTrigger.Controls.Add(spMaxRetries);
			pnlTrigger.Controls.Add(label11);
			pnlTrigger.Controls.Add(gbFileName);
			pnlTrigger.Controls.Add(label6);
			pnlTrigger.Controls.Add(label5);
			pnlTrigger.Controls.Add(spIndex);
			pnlTrigger.Controls.Add(tbName);
			pnlTrigger.Controls.Add(groupBox1);
			pnlTrigger.Name = "pnlTrigger";
			componentResourceManager.ApplyResources(spMaxRetries, "spMaxRetries");
			spMaxRetries.Maximum = new System.Decimal(new int[4]
			{
				600,
				0,
				0,
				0
			});
			spMaxRetries.Name = "spMaxRetries";
			spMaxRetries.Value = new System.Decimal(new int[4]
			{
				3,
				0,
				0,
				0
			});
			componentResourceManager.ApplyResources(label11, "label11");
			label11.Name = "label11";
			componentResourceManager.ApplyResources(gbFileName, "gbFileName");
			gbFileName.Controls.Add(cbFileExtension);
			gbFileName.Controls.Add(label8);
			gbFileName.Controls.Add(cbDummy);
			gbFileName.Controls.Add(ckRemoveAllBlanks);
			gbFileName.Controls.Add(ckBaseFile);
			gbFileName.Controls.Add(ckFileNumber);
			gbFileName.Controls.Add(spNextNumber);
			gbFileName.Controls.Add(spMaxFile);
			gbFileName.Controls.Add(lbExample);
			gbFileName.Controls.Add(label3);
			gbFileName.Controls.Add(label9);
			gbFileName.Controls.Add(ckTechno);
			gbFileName.Controls.Add(label4);
			gbFileName.Controls.Add(tbFile);
			gbFileName.Controls.Add(label7);
			gbFileName.Controls.Add(ckReuseFileNameTechno);
			gbFileName.Controls.Add(ckDateTime);
			gbFileName.Name = "gbFileName";
			gbFileName.TabStop = false;
			cbFileExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbFileExtension.FormattingEnabled = true;
			cbFileExtension.Items.AddRange(new object[2]
			{
				componentResourceManager.GetString("cbFileExtension.Items"),
				componentResourceManager.GetString("cbFileExtension.Items1")
			});
			componentResourceManager.ApplyResources(cbFileExtension, "cbFileExtension");
			cbFileExtension.Name = "cbFileExtension";
			cbFileExtension.SelectedIndexChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(label8, "label8");
			label8.Name = "label8";
			cbDummy.FormattingEnabled = true;
			componentResourceManager.ApplyResources(cbDummy, "cbDummy");
			cbDummy.Name = "cbDummy";
			componentResourceManager.ApplyResources(ckRemoveAllBlanks, "ckRemoveAllBlanks");
			ckRemoveAllBlanks.Name = "ckRemoveAllBlanks";
			ckRemoveAllBlanks.CheckedChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(ckBaseFile, "ckBaseFile");
			ckBaseFile.Name = "ckBaseFile";
			ckBaseFile.CheckedChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(ckFileNumber, "ckFileNumber");
			ckFileNumber.Name = "ckFileNumber";
			ckFileNumber.CheckedChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(spNextNumber, "spNextNumber");
			spNextNumber.Maximum = new System.Decimal(new int[4]
			{
				10000000,
				0,
				0,
				0
			});
			spNextNumber.Name = "spNextNumber";
			spNextNumber.ValueChanged += new System.EventHandler(OnNextNumberChanged);
			componentResourceManager.ApplyResources(spMaxFile, "spMaxFile");
			spMaxFile.Maximum = new System.Decimal(new int[4]
			{
				1000000,
				0,
				0,
				0
			});
			spMaxFile.Minimum = new System.Decimal(new int[4]
			{
				10,
				0,
				0,
				0
			});
			spMaxFile.Name = "spMaxFile";
			spMaxFile.Value = new System.Decimal(new int[4]
			{
				10,
				0,
				0,
				0
			});
			spMaxFile.ValueChanged += new System.EventHandler(OnMaxFileChanged);
			componentResourceManager.ApplyResources(lbExample, "lbExample");
			lbExample.ForeColor = System.Drawing.Color.MediumBlue;
			lbExample.Name = "lbExample";
			componentResourceManager.ApplyResources(label3, "label3");
			label3.Name = "label3";
			componentResourceManager.ApplyResources(label9, "label9");
			label9.Name = "label9";
			componentResourceManager.ApplyResources(ckTechno, "ckTechno");
			ckTechno.Name = "ckTechno";
			ckTechno.CheckedChanged += new System.EventHandler(OnTechnoCheckedChanged);
			componentResourceManager.ApplyResources(label4, "label4");
			label4.Name = "label4";
			componentResourceManager.ApplyResources(tbFile, "tbFile");
			tbFile.Name = "tbFile";
			tbFile.TextChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(label7, "label7");
			label7.Name = "label7";
			componentResourceManager.ApplyResources(ckReuseFileNameTechno, "ckReuseFileNameTechno");
			ckReuseFileNameTechno.Name = "ckReuseFileNameTechno";
			componentResourceManager.ApplyResources(ckDateTime, "ckDateTime");
			ckDateTime.Name = "ckDateTime";
			ckDateTime.CheckedChanged += new System.EventHandler(OnFileNameChanged);
			componentResourceManager.ApplyResources(label6, "label6");
			label6.Name = "label6";
			componentResourceManager.ApplyResources(label5, "label5");
			label5.Name = "label5";
			componentResourceManager.ApplyResources(spIndex, "spIndex");
			spIndex.Maximum = new System.Decimal(new int[4]
			{
				9,
				0,
				0,
				0
			});
			spIndex.Name = "spIndex";
			spIndex.ValueChanged += new System.EventHandler(OnIndexChanged);
			componentResourceManager.ApplyResources(tbName, "tbName");
			tbName.Name = "tbName";
			tbName.TextChanged += new System.EventHandler(OnNameChanged);
			componentResourceManager.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(spDead);
			groupBox1.Controls.Add(label13);
			groupBox1.Controls.Add(label14);
			groupBox1.Controls.Add(spPre);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(label10);
			groupBox1.Controls.Add(lbStartUnit);
			groupBox1.Controls.Add(spStartLevel);
			groupBox1.Controls.Add(cbStartType);
			groupBox1.Controls.Add(lbStartTrig);
			groupBox1.Controls.Add(label1);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			spDead.DecimalPlaces = 3;
			componentResourceManager.ApplyResources(spDead, "spDead");
			spDead.Maximum = new System.Decimal(new int[4]
			{
				60,
				0,
				0,
				0
			});
			spDead.Minimum = new System.Decimal(new int[4]
			{
				1,
				0,
				0,
				131072
			});
			spDead.Name = "spDead";
			spDead.Value = new System.Decimal(new int[4]
			{
				100,
				0,
				0,
				131072
			});
			componentResourceManager.ApplyResources(label13, "label13");
			label13.Name = "label13";
			componentResourceManager.ApplyResources(label14, "label14");
			label14.Name = "label14";
			spPre.DecimalPlaces = 3;
			componentResourceManager.ApplyResources(spPre, "spPre");
			spPre.Maximum = new System.Decimal(new int[4]
			{
				900,
				0,
				0,
				0
			});
			spPre.Name = "spPre";
			componentResourceManager.ApplyResources(label2, "label2");
			label2.Name = "label2";
			componentResourceManager.ApplyResources(label10, "label10");
			label10.Name = "label10";
			componentResourceManager.ApplyResources(lbStartUnit, "lbStartUnit");
			lbStartUnit.Name = "lbStartUnit";
			componentResourceManager.ApplyResources(spStartLevel, "spStartLevel");
			spStartLevel.DecimalPlaces = 3;
			spStartLevel.Increment = new System.Decimal(new int[4]
			{
				1,
				0,
				0,
				65536
			});
			spStartLevel.Maximum = new System.Decimal(new int[4]
			{
				-727379968,
				232,
				0,
				0
			});
			spStartLevel.Minimum = new System.Decimal(new int[4]
			{
				-727379968,
				232,
				0,
				-2147483648
			});
			spStartLevel.Name = "spStartLevel";
			componentResourceManager.ApplyResources(cbStartType, "cbStartType");
			cbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbStartType.Name = "cbStartType";
			componentResourceManager.ApplyResources(lbStartTrig, "lbStartTrig");
			lbStartTrig.Name = "lbStartTrig";
			componentResourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(pnlTrigger);
			base.Name = "ImageTriggerCtrl";
			pnlTrigger.ResumeLayout(false);
			pnlTrigger.PerformLayout();
			((System.ComponentModel.ISupportInitialize)spMaxRetries).EndInit();
			gbFileName.ResumeLayout(false);
			gbFileName.PerformLayout();
			((System.ComponentModel.ISupportInitialize)spNextNumber).EndInit();
			((System.ComponentModel.ISupportInitialize)spMaxFile).EndInit();
			((System.ComponentModel.ISupportInitialize)spIndex).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)spDead).EndInit();
			((System.ComponentModel.ISupportInitialize)spPre).EndInit();
			((System.ComponentModel.ISupportInitialize)spStartLevel).EndInit();
			ResumeLayout(false);
		}
	}
}
