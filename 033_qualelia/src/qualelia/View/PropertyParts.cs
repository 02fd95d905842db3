using System;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.View
{
	/// <summary>Property page of a measuring location (ML) of the QDR level.</summary>
	internal interface IPropertiesControl
	{
		void init(GridObject gridObject, bool unit_m);
		void Save();
		Control Control { get; }
		TextBox TBName { get; }
		string Title { get; set; }
	}

	/// <summary>What a property page edits: the ML configuration, the archiver configuration it belongs to and the I/O configuration its signals come from.</summary>
	internal class GridObject
	{
		public object Configuration;
		public ArchiverConfiguration MainDataDefinition;
		public CIoConfig SignalTreeRoot;

		public GridObject(object configuration, ArchiverConfiguration mainDataDefinition, CIoConfig signalTreeRoot)
		{
			Configuration = configuration;
			MainDataDefinition = mainDataDefinition;
			SignalTreeRoot = signalTreeRoot;
		}
	}

	/// <summary>Signal box of the ML property pages: the signal tree of the I/O configuration, holding the chosen signal id.</summary>
	internal class IOMultiSelector : cytaRio.Gui.SignalComboBase
	{
		public static IOMultiSelector Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
		{
			return Replace(new IOMultiSelector(), placeholder, filter, addUnassigned, unassignedText, unassignedImageIndex);
		}

		public CIoConfig SignalTree
		{
			get { return CurrentConfig; }
			set { CurrentConfig = value; }
		}

		public SignalId SignalName
		{
			get { return CurrentId; }
			set { CurrentId = value; }
		}
	}

	/// <summary>
	/// Common part of the analog ML property pages: name, entry and exit length signals and the
	/// estimated elongation (%). Subclasses add their own fields and call init/Save of this class.
	/// </summary>
	internal class MLAnalogRTProperties : UserControl, IPropertiesControl
	{
		protected MLConfiguration m_ML_Config;
		protected TextBox tbName;
		protected Label lbModName, lbPath;
		protected Label label11, label12, label13, label14, label15, label16, label17, label18;
		protected NumericUpDown spElong;
		protected Label cbEntryLength, cbExitLength;
		protected IOMultiSelector SignalEntryLength, SignalExitLength;

		public MLAnalogRTProperties()
		{
			tbName = new TextBox { Left = 120, Top = 8, Width = 200 };
			lbModName = new Label { Text = "Name", Left = 8, Top = 10, AutoSize = true };
			label11 = new Label { Text = "Entry length", Left = 8, Top = 36, AutoSize = true };
			label12 = new Label { Text = "Exit length", Left = 8, Top = 62, AutoSize = true };
			label13 = new Label { Text = "Elongation", Left = 8, Top = 88, AutoSize = true };
			label14 = new Label { Text = "%", Left = 210, Top = 88, AutoSize = true };
			label15 = new Label { AutoSize = true };
			label16 = new Label { AutoSize = true };
			label17 = new Label { AutoSize = true };
			label18 = new Label { AutoSize = true };
			lbPath = new Label { Left = 8, Top = 114, AutoSize = true };
			cbEntryLength = new Label { Left = 120, Top = 34, Width = 200, Height = 21 };
			cbExitLength = new Label { Left = 120, Top = 60, Width = 200, Height = 21 };
			spElong = new NumericUpDown { Left = 120, Top = 86, Width = 80, Minimum = 0, Maximum = 10000 };
			Controls.AddRange(new Control[] { tbName, lbModName, label11, label12, label13, label14, label15, label16, label17, label18, lbPath, cbEntryLength, cbExitLength, spElong });
		}

		/// <summary>
		/// The signal boxes take the places of their labels once the page is loaded: a subclass's designer
		/// code still orders those labels among its children (SetChildIndex) after this constructor.
		/// </summary>
		void CreateSelectors()
		{
			if (SignalEntryLength != null)
				return;
			SignalEntryLength = IOMultiSelector.Create(cbEntryLength, SignalTreeFilter.GeneralDoubleOutput, true, null, 53);
			SignalExitLength = IOMultiSelector.Create(cbExitLength, SignalTreeFilter.GeneralDoubleOutput, true, null, 53);
		}

		public virtual void init(GridObject gridObject, bool unit_m)
		{
			CreateSelectors();
			m_ML_Config = gridObject.Configuration as MLConfiguration;
			SignalEntryLength.SignalTree = gridObject.SignalTreeRoot;
			SignalExitLength.SignalTree = gridObject.SignalTreeRoot;
			if (m_ML_Config == null)
				return;
			tbName.Text = m_ML_Config.Name;
			SignalEntryLength.SignalName = m_ML_Config.L_In;
			SignalExitLength.SignalName = m_ML_Config.L_Out;
			spElong.Value = Math.Max(spElong.Minimum, Math.Min(spElong.Maximum, m_ML_Config.EstimatedElongation));
			lbPath.Text = gridObject.MainDataDefinition == null ? "" : gridObject.MainDataDefinition.UnitOfLength;
		}

		public virtual void Save()
		{
			if (m_ML_Config == null)
				return;
			m_ML_Config.Name = tbName.Text;
			m_ML_Config.L_In = SignalEntryLength.SignalName;
			m_ML_Config.L_Out = SignalExitLength.SignalName;
			m_ML_Config.EstimatedElongation = (int)spElong.Value;
		}

		public Control Control { get { return this; } }
		public TextBox TBName { get { return tbName; } }

		public string Title
		{
			get { return m_ML_Config == null ? "" : m_ML_Config.Name; }
			set { if (m_ML_Config != null) m_ML_Config.Name = value; }
		}
	}
}
