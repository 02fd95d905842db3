/*
 * Provides a panel for editing one event trigger: an active flag, a source signal, an edge slope
 * encoded by two combo boxes, a level, and a dead time. The public setters wrap each assignment in
 * suppressNotify, so values loaded by code raise no PropertyChanged. Edits made by the user reach
 * OnPropertyChanged through the child controls' event handlers. LoadSignal fills the controls from
 * the config held in LocalEventData.Tag, and StoreSignal writes the control values back into it.
 * SetEnabled stores a level in enableLevel, and the level box and signal handling consult it
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.ComponentModel;

using qualelia.HD.Common;
using qualelia.Client.View;
using qualelia.Server.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.HD.Client.Interfaces;

namespace qualelia
{
	public class HDEventTriggerCtrl : UserControl, INotifyPropertyChanged, IEventTrigger
	{
		/// <summary>
		/// Wraps comboTemp and is built in the constructor; it supplies Signal and raises
		/// ValueChanged.
		/// </summary>
		private SignalComboBox signalCombo;
		/// <summary>
		/// While true, OnPropertyChanged raises nothing; setters raise it around control writes
		/// whose change handlers would otherwise notify.
		/// </summary>
		private bool suppressNotify;
		/// <summary>
		/// Last value passed to SetEnabled; the level box is only re-enabled when this is exactly
		/// 1.
		/// </summary>
		private int enableLevel;
		private PropertyChangedEventHandler propertyChanged;
		private IContainer components;
		private CheckBox ckActive;
		private ComboBox comboSlopeOut;
		private ComboBox comboTemp;
		private Label label1;
		private Label label5;
		private ComboBox comboSlopeIn;
		private Label label7;
		private NumericUpDown udTriggerValue;
		private Label label4;
		private NumericUpDown udHoldoff;
		private Label label6;
		private Label label3;

		public IoConfiguration.CIoConfig IoConfig
		{
			set { signalCombo.IoConfig = value; }
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Lock-free add: if another thread replaced the delegate between the read and the
			// exchange, CompareExchange returns the newer value and the loop retries with it.
			add
			{
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler assumed;
				do
				{
					assumed = handler;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, combined, assumed);
				}
				while (handler != assumed);
			}
			// Same retry loop as add, using Delegate.Remove.
			remove
			{
				PropertyChangedEventHandler handler = propertyChanged;
				PropertyChangedEventHandler assumed;
				do
				{
					assumed = handler;
					PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, reduced, assumed);
				}
				while (handler != assumed);
			}
		}

		[Browsable(false)]
		public bool Active
		{
			get { return ckActive.Checked; }
		}

		/// <summary>
		/// The checkbox's CheckedChanged handler runs while the flag is set, so no "Active"
		/// notification is raised.
		/// </summary>
		public void SetCheckState(CheckState state)
		{
			suppressNotify = true;
			ckActive.CheckState = state;
			suppressNotify = false;
		}

		public SignalId Signal
		{
			get { return signalCombo.Signal; }
			set
			{
				suppressNotify = true;
				signalCombo.Signal = value;
				suppressNotify = false;
			}
		}

		public EventSignalConfig.TriggerSlope Slope
		{
			get { return GetSlope(); }
			set { suppressNotify = true; SetSlope(value); suppressNotify = false; }
		}

		public float Level
		{
			get { return Decimal.ToSingle(udTriggerValue.Value); }
			set
			{
				suppressNotify = true;
				// A digital signal forces 0.5 regardless of the value passed. The result is
				// clamped to the box's range, so an out-of-range value lands on Minimum or Maximum
				// instead of throwing.
				udTriggerValue.Value = Math.Min(udTriggerValue.Maximum, Math.Max(udTriggerValue.Minimum, (Decimal)(Signal.Digital ? 0.5f : value)));
				// Editable only at enable level 1, and only for an analog or unassigned signal.
				udTriggerValue.Enabled = enableLevel == 1 && (!Signal.Digital || Signal == SignalId.Unassigned);
				suppressNotify = false;
			}
		}

		/// <summary>
		/// Exposed in milliseconds while udHoldoff shows seconds: setting 1500 stores 1.5, and
		/// reading 1.5 returns 1500.
		/// </summary>
		public int DeadTime
		{
			get { return Decimal.ToInt32(udHoldoff.Value * 1000); }
			set
			{
				suppressNotify = true;
				// Clamped to the holdoff range, so 0 becomes the box's Minimum.
				udHoldoff.Value = Math.Min(udHoldoff.Maximum, Math.Max(udHoldoff.Minimum, (Decimal)(value / 1000.0)));
				suppressNotify = false;
			}
		}

		public HDEventTriggerCtrl()
		{
			InitializeComponent();

			// Starting at 0 keeps signal changes from enabling the level box until SetEnabled(1)
			// is called.
			enableLevel = 0;

			signalCombo = SignalComboBox.Create(comboTemp, SignalTreeFilter.IOChannel, true, null, 53);

			signalCombo.ValueChanged += OnSignalValueChanged;

			comboSlopeIn.Items.AddRange(new string[] { LanguageStrings.GetString("HdRisingEdge"), LanguageStrings.GetString("HdFallingEdge") });
			comboSlopeOut.Items.AddRange(new string[] { LanguageStrings.GetString("HdNoEdge"), LanguageStrings.GetString("HdFallingEdge") });
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (!suppressNotify && propertyChanged != null)
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void OnSignalValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
		{
			// Assigned digital signals pin the level to 0.5 and lock it; otherwise the box is
			// re-enabled only at enable level 1.
			if (Signal != SignalId.Unassigned && Signal.Digital)
			{
				udTriggerValue.Value = 0.5M;
				udTriggerValue.Enabled = false;
			}
			else if (enableLevel == 1)
				udTriggerValue.Enabled = true;

			// Raised even when the change came from the Signal setter; suppressNotify then decides
			// whether anything is delivered.
			OnPropertyChanged("Signal");
		}

		private void ckActive_CheckedChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("Active");
		}

		private void udTriggerValue_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("Level");
		}

		private void udHoldoff_ValueChanged(object sender, System.EventArgs e)
		{
			OnPropertyChanged("DeadTime");
		}

		private void comboSlopeOut_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("Slope");
		}

		/// <summary>
		/// Maps the slope to a pair (in, out): Rising=(0,0), RisingOrFalling=(1,0),
		/// BothNoInterim=(0,1), All=(1,1). Any other value leaves both combos unchanged.
		/// </summary>
		private void SetSlope(EventSignalConfig.TriggerSlope slope)
		{
			if (slope == EventSignalConfig.TriggerSlope.Rising)
			{
				comboSlopeIn.SelectedIndex = 0;
				comboSlopeOut.SelectedIndex = 0;
			}
			else if (slope == EventSignalConfig.TriggerSlope.RisingOrFalling)
			{
				comboSlopeIn.SelectedIndex = 1;
				comboSlopeOut.SelectedIndex = 0;
			}
			else if (slope == EventSignalConfig.TriggerSlope.BothNoInterim)
			{
				comboSlopeIn.SelectedIndex = 0;
				comboSlopeOut.SelectedIndex = 1;
			}
			else if (slope == EventSignalConfig.TriggerSlope.All)
			{
				comboSlopeIn.SelectedIndex = 1;
				comboSlopeOut.SelectedIndex = 1;
			}
		}

		/// <summary>
		/// Inverse of SetSlope. Any pair not listed, including -1 for no selection, falls through
		/// to All.
		/// </summary>
		private EventSignalConfig.TriggerSlope GetSlope()
		{
			if (comboSlopeIn.SelectedIndex == 0 && comboSlopeOut.SelectedIndex == 0)
				return EventSignalConfig.TriggerSlope.Rising;

			if (comboSlopeIn.SelectedIndex == 0 && comboSlopeOut.SelectedIndex == 1)
				return EventSignalConfig.TriggerSlope.BothNoInterim;

			if (comboSlopeIn.SelectedIndex == 1 && comboSlopeOut.SelectedIndex == 0)
				return EventSignalConfig.TriggerSlope.RisingOrFalling;

			return EventSignalConfig.TriggerSlope.All;
		}

		private void comboSlopeIn_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Read before Clear, because clearing the items resets the selection.
			int previousIndex = comboSlopeOut.SelectedIndex;

			// The out combo's second entry is always the edge opposite the one chosen in the in
			// combo.
			if (comboSlopeIn.SelectedIndex == 0)
			{
				comboSlopeOut.Items.Clear();
				comboSlopeOut.Items.AddRange(new string[] { LanguageStrings.GetString("HdNoEdge"), LanguageStrings.GetString("HdFallingEdge") });
			}
			else
			{
				comboSlopeOut.Items.Clear();
				comboSlopeOut.Items.AddRange(new string[] { LanguageStrings.GetString("HdNoEdge"), LanguageStrings.GetString("HdRisingEdge") });
			}

			// Restores the previous flag instead of false, so a call made inside SetSlope stays
			// suppressed.
			bool previousSuppress = suppressNotify;
			suppressNotify = true;
			comboSlopeOut.SelectedIndex = Math.Max(0, previousIndex);
			suppressNotify = previousSuppress;

			// One "Slope" notification covers both combos, since the out combo's own handler was
			// muted.
			OnPropertyChanged("Slope");
		}

		/// <summary>
		/// A level of 0 or less disables the whole control. Level 1 enables every child. Any higher
		/// level enables only the Active checkbox.
		/// </summary>
		public void SetEnabled(int level)
		{
			enableLevel = level;

			if (level <= 0)
				Enabled = false;
			else if (level == 1)
			{
				Enabled = true;

				foreach (Control control in Controls)
					control.Enabled = true;
			}
			else
			{
				Enabled = true;

				foreach (Control control in Controls)
					control.Enabled = false;

				ckActive.Enabled = true;
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			// Only the first id of the dragged channels is examined.
			var dragObject = e.Data.GetData(typeof(ChannelDragObject)) as ChannelDragObject;

			if (dragObject != null)
			{
				string id = dragObject.Ids[0];
				var channelType = ChannelHelper.GetChannelType(dragObject.Ids[0]);

				// Accepts analog and digital channels with whatever effect the source allows; any
				// other type shows no drop.
				if (channelType == qualelia.Client.Data.ChannelType.Analog || channelType == qualelia.Client.Data.ChannelType.Digital)
					e.Effect = e.AllowedEffect;
				else
					e.Effect = DragDropEffects.None;

				base.OnDragOver(e);
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			var dragObject = e.Data.GetData(typeof(ChannelDragObject)) as ChannelDragObject;

			if (dragObject != null)
			{
				string id = dragObject.Ids[0];
				var channelType = ChannelHelper.GetChannelType(dragObject.Ids[0]);

				if (channelType == qualelia.Client.Data.ChannelType.Analog || channelType == qualelia.Client.Data.ChannelType.Digital)
				{
					// The Signal setter suppresses notification, so the next line raises it
					// explicitly.
					Signal = SignalId.Parse(id);
					OnPropertyChanged("Signal");
				}
			}
		}

		public override bool AllowDrop
		{
			// Always true, so drag events reach this control without the flag being set elsewhere.
			get { return true; }
		}

		public void SetActive(bool active)
		{
			SetCheckState(active ? CheckState.Checked : CheckState.Unchecked);
		}

		public void LoadSignal(LocalEventData data)
		{
			EventSignalConfig config = null;

			// A Tag that is an XmlNode is parsed once and replaced by the parsed config, so later
			// loads and StoreSignal reuse it. A Tag of any other type yields no config, and the
			// controls stay as they are.
			if (data != null && data.Tag != null)
			{
				var node = data.Tag as System.Xml.XmlNode;
				if (node != null)
				{
					config = EventSignalConfig.LoadFromXml(node, true);
					data.Tag = config;
				}
				else
				{
					var existing = data.Tag as EventSignalConfig;
					if (existing != null)
						config = existing;
				}
			}
			else
				config = new EventSignalConfig(-1, data != null ? data.Id : "");

			if (config != null)
			{
				// Signal is set before Level so the Level setter's digital check sees the new
				// signal.
				Slope = config.Slope;
				Signal = config.TriggerSignalId;
				Level = config.Level;
				DeadTime = config.HoldoffMs;
				SetCheckState(data != null && data.Active ? CheckState.Checked : CheckState.Unchecked);
			}
		}

		/// <summary>
		/// Expects a non-null data; its Tag must be an EventSignalConfig or null, and a new config
		/// is attached when it is null.
		/// </summary>
		public LocalEventData StoreSignal(LocalEventData data)
		{
			EventSignalConfig config;
			if (data.Tag != null)
				config = (EventSignalConfig)data.Tag;
			else
			{
				config = new EventSignalConfig(-1, data.Id);
				data.Tag = config;
			}

			config.Slope = Slope;
			config.TriggerSignalId = Signal;
			config.Level = Level;
			config.HoldoffMs = DeadTime;
			config.Active = Active;

			// Active is mirrored on both the config and the event data.
			data.Active = Active;

			return data;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(HDEventTriggerCtrl));
			ckActive = new CheckBox();
			comboSlopeOut = new ComboBox();
			comboTemp = new ComboBox();
			label1 = new Label();
			label5 = new Label();
			comboSlopeIn = new ComboBox();
			label7 = new Label();
			udTriggerValue = new NumericUpDown();
			label4 = new Label();
			udHoldoff = new NumericUpDown();
			label6 = new Label();
			label3 = new Label();
			((ISupportInitialize)udTriggerValue).BeginInit();
			((ISupportInitialize)udHoldoff).BeginInit();
			SuspendLayout();

			resources.ApplyResources(ckActive, "ckActive");
			ckActive.Name = "ckActive";
			ckActive.UseVisualStyleBackColor = true;
			ckActive.CheckedChanged += ckActive_CheckedChanged;

			resources.ApplyResources(comboSlopeOut, "comboSlopeOut");
			comboSlopeOut.DropDownStyle = ComboBoxStyle.DropDownList;
			comboSlopeOut.Name = "comboSlopeOut";
			comboSlopeOut.SelectedIndexChanged += comboSlopeOut_SelectedIndexChanged;

			resources.ApplyResources(comboTemp, "comboTemp");
			comboTemp.DropDownStyle = ComboBoxStyle.DropDownList;
			comboTemp.Name = "comboTemp";

			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";

			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";

			resources.ApplyResources(comboSlopeIn, "comboSlopeIn");
			comboSlopeIn.DropDownStyle = ComboBoxStyle.DropDownList;
			comboSlopeIn.Name = "comboSlopeIn";
			comboSlopeIn.SelectedIndexChanged += comboSlopeIn_SelectedIndexChanged;

			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";

			udTriggerValue.DecimalPlaces = 3;
			udTriggerValue.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			resources.ApplyResources(udTriggerValue, "udTriggerValue");
			udTriggerValue.Maximum = new decimal(new int[] { -727379968, 232, 0, 0 });
			udTriggerValue.Minimum = new decimal(new int[] { -727379968, 232, 0, int.MinValue });
			udTriggerValue.Name = "udTriggerValue";
			udTriggerValue.ValueChanged += udTriggerValue_ValueChanged;

			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";

			udHoldoff.DecimalPlaces = 3;
			udHoldoff.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			resources.ApplyResources(udHoldoff, "udHoldoff");
			udHoldoff.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
			udHoldoff.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
			udHoldoff.Name = "udHoldoff";
			udHoldoff.Value = new decimal(new int[] { 1, 0, 0, 0 });
			udHoldoff.ValueChanged += udHoldoff_ValueChanged;

			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";

			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";

			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(ckActive);
			Controls.Add(comboSlopeOut);
			Controls.Add(comboTemp);
			Controls.Add(label1);
			Controls.Add(label5);
			Controls.Add(comboSlopeIn);
			Controls.Add(label7);
			Controls.Add(udTriggerValue);
			Controls.Add(label4);
			Controls.Add(udHoldoff);
			Controls.Add(label6);
			Controls.Add(label3);
			Name = "HDEventTriggerCtrl";
			((ISupportInitialize)udTriggerValue).EndInit();
			((ISupportInitialize)udHoldoff).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
