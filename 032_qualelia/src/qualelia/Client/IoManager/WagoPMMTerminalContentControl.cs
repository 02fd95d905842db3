/*
 * Edits the measuring settings of one Wago power-measurement terminal module in a scrollable
 * WinForms panel and writes them back into the module's WagoMeasuringTerminalInfo.
 * fnSetExtraSettings binds a WagoModule and calls UpdatePanel, which rebuilds the choice lists,
 * copies each setting into its control, then lets setCC enable, caption and hide group boxes by
 * type number and firmware version. fnReadValuesFromPanel runs the reverse path into the same info
 * object and then refreshes the signal modules on the controller. The firmware button queries the
 * connected terminal, compares its base type with the configured one, may adopt the connected
 * type, and reloads the panel; the m_bTypeMismatch flag it sets widens which options stay
 * available.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Client;
using qualelia.View.Utility.TaskDialog;
using cytaRio.Shared;
using cytaRio.Shared.Wago;

namespace qualelia.Client.IOManager
{
	public class WagoPMMTerminalContentControl : UserControl, qualelia.Client.IOManager.IIOModulContentControl
	{
		#region V10127
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private NumericUpDown nudCTI1;
		private NumericUpDown nudCTI3;
		private NumericUpDown nudUndervoltageThresholdU1;
		private Label label2;
		private NumericUpDown nudCTI2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private Label label11;
		private Label label12;
		private NumericUpDown nudOvervoltageThresholdU1;
		private NumericUpDown nudOvercurrentThresholdI1;
		private NumericUpDown nudUndervoltageThresholdU2;
		private NumericUpDown nudOvervoltageThresholdU2;
		private NumericUpDown nudOvercurrentThresholdI2;
		private NumericUpDown nudUndervoltageThresholdU3;
		private NumericUpDown nudOvervoltageThresholdU3;
		private NumericUpDown nudOvercurrentThresholdI3;
		private Label label13;
		private ComboBox comboEnergyScaling;
		private Label label20;
		private NumericUpDown nudTamperDetectCurrent;
		private NumericUpDown nudCTIN;
		private Label label21;
		private ComboBox comboReferenceSignal;
		private ComboBox comboNominalFrequency;
		private ComboBox comboRogowskiType;
		private CheckBox cbUnderVoltageThresholdEnable;
		private CheckBox cbOverVoltageThresholdEnable;
		private CheckBox cbOverCurrentThresholdEnable;
		private Label label22;
		private Label label23;
		private Label label24;
		private Label label30;
		private Label label31;
		private Label label32;
		private ComboBox comboShuntCurrent;
		private ComboBox comboShuntVoltage;
		private Label label33;
		private Label label34;
		private Label lbUsefullDummyLabelForScrollbar;
		private ComboBox comboPowerScaling;
		private Label label38;
		private Label label39;
		private Label label40;
		private Label label41;
		private ComboBox comboMeasuringMethod;
		private CheckBox cbRotaryFieldDetection;
		private Label label42;
		private Label label44;
		private NumericUpDown nudPrimaryVoltage;
		private NumericUpDown nudSecondaryVoltage;
		private NumericUpDown nudInternalResistance;
		private Label label43;
		private Label label45;
		private NumericUpDown nudMutualInductance;
		private Label label46;
		private Label label47;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Label label50;
		private Label label48;
		private GroupBox groupBox3;
		private GroupBox groupBox4;
		private GroupBox groupBox5;
		private GroupBox groupBox6;
		private ComboBox comboIntervalPeak;
		private Label label14;
		private Label label15;
		private Label label16;
		private Label label25;
		private NumericUpDown nudMinMaxValueResetInterval;
		private ComboBox comboIntervalEnergy;
		private ComboBox comboIntervalArithmeticMean;
		private CheckBox cbMinMaxValueResetIntervalEnable;
		private Label label26;
		private Label label27;
		private Label label28;
		private Label label29;
		private GroupBox groupBox7;
		private GroupBox groupBox8;
		private GroupBox groupBox9;
		private GroupBox groupBox10;
		private TextBox tbFullType;
		private Label label51;
		private Button btnCheckFirmware;
		private TextBox tbHardwareVersion;
		private Label label52;
		private TextBox tbFirmwareVersion;
		private Label label49;
		private GroupBox groupBox11;
		private Label label17;
		private NumericUpDown nudNoLoadThresholdActivePower;
		private Label label18;
		private Label label37;
		private Label label19;
		private Label label36;
		private Label label35;
		private NumericUpDown nudNoLoadThresholdReactivePower;
		private CheckBox cbNoLoadThresholdApparentPowerEnable;
		private NumericUpDown nudNoLoadThresholdApparentPower;
		private CheckBox cbNoLoadThresholdReactivePowerEnable;
		private CheckBox cbNoLoadThresholdActivePowerEnable;
		#endregion


		/// <summary>
		/// Module whose ModuleType.TerminalInfo is shown and edited; null until fnSetExtraSettings
		/// receives a WagoModule, and fnReadValuesFromPanel does nothing while it is null.
		/// </summary>
		WagoModule m_module;
		/// <summary>
		/// True while the connected terminal's base type differs from the configured one and the
		/// configured type was kept; it keeps the extended Rogowski list and several group boxes
		/// available, and it stops the version text boxes from being read back.
		/// </summary>
		bool m_bTypeMismatch;
		/// <summary>
		/// UTC time of the last completed terminal query, used to ignore clicks less than 500 ms
		/// later; MinValue means no query has completed yet, so the first click always passes.
		/// </summary>
		DateTime m_LastDiagnoseTime = DateTime.MinValue;
		/// <summary>
		/// Re-entrancy guard for the reset-interval rounding handler.
		/// </summary>
		bool m_fnInternalUpdate;
		/// <summary>
		/// Set only while fnSetExtraSettings loads the panel, so Rogowski selection changes made
		/// during loading are ignored.
		/// </summary>
		bool m_bInitializing;
		/// <summary>
		/// Type flags recomputed by setCC on every UpdatePanel; SetDefaultPositions reads m_bIs495
		/// to decide which group boxes to hide.
		/// </summary>
		bool m_bIs494;
		bool m_bIs495;
		bool m_bIs494_005;
		bool m_bIs495_002;

		/// <summary>
		/// List item for the nominal frequency combo; any value other than Hz50 is shown as "60
		/// Hz".
		/// </summary>
		class NetFrequencyItem
		{
			public PMMNetFrequency Value;
			public override string ToString()
			{
				if (Value == PMMNetFrequency.Hz50)
					return "50 Hz";
				else
					return "60 Hz";
			}
		}

		/// <summary>
		/// List item for the power scaling combo; values outside the three listed cases fall back
		/// to the enum name as text.
		/// </summary>
		class PowerScalingItem
		{
			public PMMPowerScaling Value;
			public override string ToString()
			{
				switch (Value)
				{
					case PMMPowerScaling.mWColonVAr:
						return "mW - mvar - mVA";
					case PMMPowerScaling.WColonVAr:
						return "W - var - VA";
					case PMMPowerScaling.kWColonVAr:
						return "kW - kvar - kVA";
				}
				return Value.ToString();
			}
		}

		/// <summary>
		/// List item for the measuring method combo; a null text from EnumUtilityShared becomes an
		/// empty string so the list never shows "null".
		/// </summary>
		class MeasuringMethodItem
		{
			public WagoMeasurementMethod Value;
			public override string ToString()
			{
				return EnumUtilityShared.GetStringByEnum(Value) ?? string.Empty;
			}
		}

		/// <summary>
		/// The Validated handler is hooked here rather than in InitializeComponent.
		/// saveDefaultPositions must run after InitializeComponent has placed the group boxes and
		/// before any SetDefaultPositions call, because restoreDefaultPositions unboxes the Top
		/// values it stores in each Tag.
		/// </summary>
		public WagoPMMTerminalContentControl()
		{
			InitializeComponent();
			nudMinMaxValueResetInterval.Validated += nudMinMaxValueResetInterval_Validated;
			this.AutoScroll = true;
			saveDefaultPositions();
		}

		/// <summary>
		/// Called on every UpdatePanel: it clears and rebuilds all lists so that a different
		/// firmware version can change the Rogowski choices, and it sets numeric limits before
		/// UpdatePanel writes values, so setDoubleNumericUpDown clamps against these limits.
		/// </summary>
		private void fillComboBoxes(int firmwareVersion)
		{
			comboReferenceSignal.Items.Clear();
			comboNominalFrequency.Items.Clear();
			comboRogowskiType.Items.Clear();
			comboShuntCurrent.Items.Clear();
			comboShuntVoltage.Items.Clear();
			comboEnergyScaling.Items.Clear();
			comboPowerScaling.Items.Clear();
			comboIntervalArithmeticMean.Items.Clear();
			comboIntervalEnergy.Items.Clear();
			comboIntervalPeak.Items.Clear();
			comboMeasuringMethod.Items.Clear();

			// DropDownList forbids free text, so SelectedItem is always one of the objects added
			// below; the direct casts in fnReadValuesFromPanel depend on that.
			comboReferenceSignal.DropDownStyle = ComboBoxStyle.DropDownList;
			comboNominalFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
			comboRogowskiType.DropDownStyle = ComboBoxStyle.DropDownList;
			comboEnergyScaling.DropDownStyle = ComboBoxStyle.DropDownList;
			comboPowerScaling.DropDownStyle = ComboBoxStyle.DropDownList;
			comboIntervalArithmeticMean.DropDownStyle = ComboBoxStyle.DropDownList;
			comboIntervalPeak.DropDownStyle = ComboBoxStyle.DropDownList;
			comboIntervalEnergy.DropDownStyle = ComboBoxStyle.DropDownList;
			comboShuntVoltage.DropDownStyle = ComboBoxStyle.DropDownList;
			comboShuntCurrent.DropDownStyle = ComboBoxStyle.DropDownList;
			comboMeasuringMethod.DropDownStyle = ComboBoxStyle.DropDownList;

			fillRogowskiComboBox(firmwareVersion);

			// Enum values are added boxed; later Items.Contains and SelectedItem assignments match
			// them by value equality with the boxed info fields.
			comboReferenceSignal.Items.Add(PMMReferenceSignal.I1);
			comboReferenceSignal.Items.Add(PMMReferenceSignal.I2);
			comboReferenceSignal.Items.Add(PMMReferenceSignal.I3);

			comboNominalFrequency.Items.Add(new NetFrequencyItem { Value = PMMNetFrequency.Hz50 });
			comboNominalFrequency.Items.Add(new NetFrequencyItem { Value = PMMNetFrequency.Hz60 });

			comboMeasuringMethod.Items.Add(new MeasuringMethodItem { Value = WagoMeasurementMethod.Correlate });
			comboMeasuringMethod.Items.Add(new MeasuringMethodItem { Value = WagoMeasurementMethod.Continuous });
			comboMeasuringMethod.Items.Add(new MeasuringMethodItem { Value = WagoMeasurementMethod.DelayedStart1S });
			comboMeasuringMethod.Items.Add(new MeasuringMethodItem { Value = WagoMeasurementMethod.DelayedStart5S });
			comboMeasuringMethod.Items.Add(new MeasuringMethodItem { Value = WagoMeasurementMethod.DelayedStart2S });

			comboEnergyScaling.Items.Add(PMMEnergyScaling.mWsVarsVAs);
			comboEnergyScaling.Items.Add(PMMEnergyScaling.WsVarsVAs);
			comboEnergyScaling.Items.Add(PMMEnergyScaling.kWsKvarsKVAs);

			comboPowerScaling.Items.Add(new PowerScalingItem { Value = PMMPowerScaling.mWColonVAr });
			comboPowerScaling.Items.Add(new PowerScalingItem { Value = PMMPowerScaling.WColonVAr });
			comboPowerScaling.Items.Add(new PowerScalingItem { Value = PMMPowerScaling.kWColonVAr });

			// Boxed ints; UpdatePanel falls back to the first entry, 5, when the stored interval
			// is not in this list.
			comboIntervalArithmeticMean.Items.Add(5);
			comboIntervalArithmeticMean.Items.Add(10);
			comboIntervalArithmeticMean.Items.Add(15);
			comboIntervalArithmeticMean.Items.Add(30);
			comboIntervalArithmeticMean.Items.Add(60);
			comboIntervalArithmeticMean.Items.Add(300);
			comboIntervalArithmeticMean.Items.Add(480);
			comboIntervalArithmeticMean.Items.Add(600);
			comboIntervalArithmeticMean.Items.Add(900);

			comboShuntVoltage.Items.Add(50);
			comboShuntVoltage.Items.Add(60);
			comboShuntVoltage.Items.Add(75);
			comboShuntVoltage.Items.Add(100);
			comboShuntVoltage.Items.Add(150);
			comboShuntVoltage.Items.Add(200);
			comboShuntVoltage.Items.Add(300);

			// Mixed list: most entries box as int, 1.5 and 2.5 box as double, so a stored int
			// value only matches the integer entries.
			comboShuntCurrent.Items.AddRange(new object[]{
			1,
			1.5,
			2,
			2.5,
			3,
			4,
			5,
			6,
			8,
			10,
			12,
			15,
			20,
			25,
			30,
			40,
			50,
			60,
			80,
			100,
			150,
			200,
			250,
			300,
			400,
			500,
			600,
			800,
			1000,
			1200,
			1500,
			2000,
			2500,
			3000,
			4000,
			5000,
			6000,
			8000,
			10000,
			15000,
			20000});

			// Peak interval choices run from 6 to 254 (the bound is exclusive), 249 entries; the
			// fallback is 6.
			for (int i = 6; i < 255; ++i)
				comboIntervalPeak.Items.Add(i);


			// Energy interval choices run from 60 to 255 inclusive, 196 entries; the fallback is
			// 60.
			for (int i = 60; i <= 255; ++i)
				comboIntervalEnergy.Items.Add(i);

			// Current transformer ratios are limited to 1..65000, so a stored ratio of 0 is shown
			// and later saved as 1.
			nudCTI1.Minimum = 1;
			nudCTI2.Minimum = 1;
			nudCTI3.Minimum = 1;
			nudCTIN.Minimum = 1;
			nudCTI1.Maximum = 65000;
			nudCTI2.Maximum = 65000;
			nudCTI3.Maximum = 65000;
			nudCTIN.Maximum = 65000;

			nudUndervoltageThresholdU1.Minimum = Convert.ToDecimal(0.1);
			nudUndervoltageThresholdU2.Minimum = Convert.ToDecimal(0.1);
			nudUndervoltageThresholdU3.Minimum = Convert.ToDecimal(0.1);
			nudOvervoltageThresholdU1.Minimum = Convert.ToDecimal(0.1);
			nudOvervoltageThresholdU2.Minimum = Convert.ToDecimal(0.1);
			nudOvervoltageThresholdU3.Minimum = Convert.ToDecimal(0.1);
			nudOvercurrentThresholdI1.Minimum = Convert.ToDecimal(0.0001);
			nudOvercurrentThresholdI2.Minimum = Convert.ToDecimal(0.0001);
			nudOvercurrentThresholdI3.Minimum = Convert.ToDecimal(0.0001);
			nudUndervoltageThresholdU1.Maximum = 65000;
			nudUndervoltageThresholdU2.Maximum = 65000;
			nudUndervoltageThresholdU3.Maximum = 65000;
			nudOvervoltageThresholdU1.Maximum = 65000;
			nudOvervoltageThresholdU2.Maximum = 65000;
			nudOvervoltageThresholdU3.Maximum = 65000;
			nudOvercurrentThresholdI1.Maximum = 65000;
			nudOvercurrentThresholdI2.Maximum = 65000;
			nudOvercurrentThresholdI3.Maximum = 65000;
			nudTamperDetectCurrent.Minimum = 0;
			nudTamperDetectCurrent.Maximum = 65000;

			nudNoLoadThresholdActivePower.Minimum = 0;
			nudNoLoadThresholdActivePower.Maximum = 10000000000;
			nudNoLoadThresholdApparentPower.Minimum = 0;
			nudNoLoadThresholdApparentPower.Maximum = 10000000000;
			nudNoLoadThresholdReactivePower.Minimum = 0;
			nudNoLoadThresholdReactivePower.Maximum = 10000000000;

			// DecimalPlaces is 1 for this field, and the Validated handler snaps entries to
			// multiples of 0.2.
			nudMinMaxValueResetInterval.Minimum = Convert.ToDecimal(0.2);
			nudMinMaxValueResetInterval.Maximum = 13107;
		}

		/// <summary>
		/// Adds the three basic Rogowski types, then adds or removes the four extended types. The
		/// extended set is offered when the firmware version is unknown (0), on a type mismatch, or
		/// from firmware 5 on: version 4 gives three entries, version 5 gives seven. The Contains
		/// checks keep repeated calls from adding duplicates.
		/// </summary>
		private void fillRogowskiComboBox(int firmwareVersion)
		{
			bool bExtendedTypes = (firmwareVersion == 0 || m_bTypeMismatch || firmwareVersion >= 5);

			if (!comboRogowskiType.Items.Contains(PMMRogowskiType.NoRogowski))
			{
				comboRogowskiType.Items.Add(PMMRogowskiType.NoRogowski);
				comboRogowskiType.Items.Add(PMMRogowskiType.Rogowski_500As);
				comboRogowskiType.Items.Add(PMMRogowskiType.Rogowski_2kAs);
			}

			if (!bExtendedTypes)
			{
				if (comboRogowskiType.Items.Contains(PMMRogowskiType.MicamRogowski))
				{
					comboRogowskiType.Items.Remove(PMMRogowskiType.MicamRogowski);
					comboRogowskiType.Items.Remove(PMMRogowskiType.CsxRogowski);
					comboRogowskiType.Items.Remove(PMMRogowskiType.BhyRogowski);
					comboRogowskiType.Items.Remove(PMMRogowskiType.UserDefinedRogowski);
				}
			}
			else if (!comboRogowskiType.Items.Contains(PMMRogowskiType.MicamRogowski))
			{
				comboRogowskiType.Items.Add(PMMRogowskiType.MicamRogowski);
				comboRogowskiType.Items.Add(PMMRogowskiType.CsxRogowski);
				comboRogowskiType.Items.Add(PMMRogowskiType.BhyRogowski);
				comboRogowskiType.Items.Add(PMMRogowskiType.UserDefinedRogowski);
			}
		}

		/// <summary>
		/// Reads type and versions from the connected terminal through the diagnose provider and
		/// reconciles them with the configured module type. Each early return inside the try still
		/// reaches the finally block, so the button is always re-enabled.
		/// </summary>
		private void btnCheckFirmware_Click(object sender, EventArgs e)
		{
			// Without a diagnose provider of this interface the click does nothing, with no
			// message.
			IDiagnoseProvider3 diagnoseProvider = IOManagerMainForm.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
			if (diagnoseProvider == null)
				return;

			try
			{
				WagoController controller = m_module.Controller as WagoController;
				// A module whose controller is not a WagoController, or has no connection, also
				// ends the click silently.
				if (controller?.Connection == null)
					return;

				qualeliaLogger.DebugFormat("Wago: just before DoCommandEx: " + DateTime.Now.ToLongTimeString());
				btnCheckFirmware.Enabled = false;

				// Ticks are 100 ns, so dividing by 10000 gives milliseconds. A click 300 ms after
				// the last completed query gives 300, which is below 500 and ends the click; a
				// negative value, as after a clock change, is let through.
				long elapsedMs = (DateTime.UtcNow.Ticks - m_LastDiagnoseTime.Ticks) / 10000L;
				if (elapsedMs >= 0 && elapsedMs < 500)
					return;

				// The terminal is addressed by IP address, port, controller number and slot index;
				// any result that is not a PMMTerminalInfo becomes null.
				PMMTerminalInfo terminalInfo = diagnoseProvider.DoCommandEx(DiagCommandType.GetPMMTerminalInfo,
					new object[] { controller.Connection.IpAddress, controller.Connection.Port, controller.ControllerNumber, m_module.SlotIndex }) as PMMTerminalInfo;
				// Updated only after the query returns; a query that throws leaves the previous
				// time, so the next click is not throttled.
				m_LastDiagnoseTime = DateTime.UtcNow;
				qualeliaLogger.DebugFormat("Wago: just after DoCommandEx: " + DateTime.Now.ToLongTimeString());

				if (terminalInfo == null)
				{
					qualeliaLogger.DebugFormat("Wago: the result from DoCommandEx in the client is null");
				}
				else
				{
					qualeliaLogger.DebugFormat("Wago: the result from DoCommandEx in the client is OK");
					qualeliaLogger.DebugFormat("Wago: the result from DoCommandEx has the following type: " + terminalInfo.FullTypeNr);
					qualeliaLogger.DebugFormat("Wago: the result from DoCommandEx has the following firmware version: " + terminalInfo.FWVersion.ToString());
				}

				// Reconciliation needs a type string and a firmware version above 0; otherwise one
				// of the two messages below explains which part could not be read.
				if (terminalInfo != null && terminalInfo.FullTypeNr != null && terminalInfo.FWVersion > 0)
				{
					// Types are compared without the part after the first '/'. Configured
					// "750-495" and connected "750-495/000-002" both reduce to "750-495", so they
					// match and the configured number takes the connected full number.
					string connectedType = terminalInfo.FullTypeNr;
					string configuredType = m_module.ModuleType.TypeNumber;
					int slashIndex = configuredType.IndexOf('/');
					string configuredBaseType = slashIndex >= 0 ? configuredType.Remove(slashIndex) : configuredType;
					slashIndex = connectedType.IndexOf('/');
					string connectedBaseType = slashIndex >= 0 ? connectedType.Remove(slashIndex) : connectedType;
					bool bTypeReplaced = false;

					if (configuredBaseType == connectedBaseType)
					{
						m_bTypeMismatch = false;
						m_module.ModuleType.TypeNumber = connectedType;
					}
					else
					{
						// A base-type mismatch asks whether to adopt the connected type; a result
						// of 0 takes the adopting branch, any other result keeps the configured
						// type with the mismatch flag set.
						m_bTypeMismatch = true;
						if (cTaskDialog.ShowCommandBox(this, IOManagerResources.CheckFirmwareCaption,
							string.Format(IOManagerResources.TypeMismatchInstruction, connectedType),
							IOManagerResources.TypeMismatchContent, "", "", "",
							IOManagerResources.TypeMismatchAdoptType + " | " + IOManagerResources.TypeMismatchKeepType,
							true, eSysIcons.Question, eSysIcons.Question) == 0)
						{
							// The new type is built from the catalog entry for the connected base
							// type; if it is not valid, nothing is replaced and the mismatch flag
							// stays true.
							WagoModuleType newType = new WagoModuleType(WagoModuleTypeCatalog.GetModuleType(connectedBaseType, WagoModuleCategory.MeasuringTerminal), connectedType);
							if (newType.IsValid)
							{
								newType.TerminalInfo.HardwareVersion = terminalInfo.HWVersion;
								newType.TerminalInfo.FirmwareVersion = terminalInfo.FWVersion;
								m_bTypeMismatch = false;
								m_module.SetModuleType(newType);
								// The display name is the two-digit slot index plus the type
								// number, e.g. slot 3 gives "03: " followed by the type.
								m_module.DisplayName = m_module.SlotIndex.ToString("d2") + ": " + newType.TypeNumber;
								bTypeReplaced = true;
							}
						}
					}

					// The version boxes show the connected terminal's data before the panel is
					// reloaded.
					updateVersionTextboxes(terminalInfo.FWVersion, terminalInfo.HWVersion, connectedType);

					// After a replacement this is the new type's info, which already carries the
					// connected versions.
					WagoMeasuringTerminalInfo settings = m_module.ModuleType.TerminalInfo;
					if (settings != null)
					{
						if (!m_bTypeMismatch)
						{
							if (bTypeReplaced)
							{
								UpdatePanel();
							}
							else
							{
								// Panel values are read back first so unsaved edits survive;
								// ApplyTypeNumber then adapts the info to the connected type, and
								// its result decides whether the user is told about the
								// adaptation.
								fnReadValuesFromPanel();
								bool bAdapted = settings.ApplyTypeNumber(connectedType);
								UpdatePanel();
								if (bAdapted)
									MessageBox.Show(IOManagerMainForm.Instance, IOManagerResources.SettingsAdaptedToType, connectedType);
							}
						}
						else
						{
							// On a kept mismatch the settings are still adapted to the connected
							// type, with no message; the version fields are not read back because
							// m_bTypeMismatch is set.
							fnReadValuesFromPanel();
							settings.ApplyTypeNumber(connectedType);
							UpdatePanel();
						}
					}

					// The tree node is refreshed only when the module type object was replaced,
					// since only then did the display name change.
					if (bTypeReplaced)
						IOManagerMainForm.Instance.UpdateModuleNode(m_module);
				}
				else if (!string.IsNullOrEmpty(terminalInfo?.FullTypeNr))
				{
					MessageBox.Show(IOManagerMainForm.Instance, IOManagerResources.FirmwareVersionNotReadable, IOManagerResources.CheckFirmwareCaption);
				}
				else
				{
					MessageBox.Show(IOManagerMainForm.Instance, IOManagerResources.TerminalInfoNotReadable, IOManagerResources.CheckFirmwareCaption);
				}
			}
			catch (Exception ex)
			{
				// Any failure during the query or reconciliation is logged and shown to the user
				// instead of propagating out of the click handler.
				qualeliaLogger.DebugFormat("Wago: firmware check failed: {0}", ex);
				MessageBox.Show(IOManagerMainForm.Instance, ex.Message, IOManagerResources.CheckFirmwareCaption);
			}
			finally
			{
				btnCheckFirmware.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the versions stored in the info together with the module's configured type number.
		/// </summary>
		private void updateVersionTextboxes(WagoMeasuringTerminalInfo info)
		{
			updateVersionTextboxes(info.FirmwareVersion, info.HardwareVersion, m_module.ModuleType.TypeNumber);
		}

		/// <summary>
		/// Firmware version 0 means no terminal data. Without a mismatch all three boxes show the
		/// no-value placeholder, which readFirmwareVersionFromPanel maps back to 0. Otherwise
		/// numbers are shown with two digits, so 5 appears as "05".
		/// </summary>
		private void updateVersionTextboxes(int fwVersion, int hwVersion, string type)
		{
			if (fwVersion == 0)
			{
				if (m_bTypeMismatch)
				{
					this.tbFirmwareVersion.Text = fwVersion.ToString("d2");
					this.tbHardwareVersion.Text = hwVersion.ToString("d2");
					this.tbFullType.Text = type + " (" + IOManagerResources.NoTerminalConnection + ")";
				}
				else
				{
					this.tbFirmwareVersion.Text = IOManagerResources.NoValueFormFieldGeneral;
					this.tbHardwareVersion.Text = IOManagerResources.NoValueFormFieldGeneral;
					this.tbFullType.Text = IOManagerResources.NoValueFormFieldGeneral;
				}
			}
			else
			{
				this.tbFirmwareVersion.Text = fwVersion.ToString("d2");
				this.tbHardwareVersion.Text = hwVersion.ToString("d2");
				this.tbFullType.Text = type;
			}
		}

		/// <summary>
		/// Turns the shown firmware text back into the info: the placeholder gives 0, "05" parses
		/// to 5, and unparsable text leaves the stored value as it was. On a mismatch the stored
		/// value is kept, because the box then shows another terminal's data.
		/// </summary>
		private void readFirmwareVersionFromPanel(WagoMeasuringTerminalInfo info)
		{
			if (m_bTypeMismatch)
				return;

			if (this.tbFirmwareVersion.Text == IOManagerResources.NoValueFormFieldGeneral)
			{
				info.FirmwareVersion = 0;
				return;
			}
			int version;
			if (int.TryParse(this.tbFirmwareVersion.Text, out version))
				info.FirmwareVersion = version;
		}

		/// <summary>
		/// Same rules as for the firmware version, applied to the hardware version box.
		/// </summary>
		private void readHardwareVersionFromPanel(WagoMeasuringTerminalInfo info)
		{
			if (m_bTypeMismatch)
				return;

			if (this.tbHardwareVersion.Text == IOManagerResources.NoValueFormFieldGeneral)
			{
				info.HardwareVersion = 0;
				return;
			}
			int version;
			if (int.TryParse(this.tbHardwareVersion.Text, out version))
				info.HardwareVersion = version;
		}

		/// <summary>
		/// Snaps the entered interval to a multiple of 0.2 by dividing, rounding to whole steps and
		/// multiplying: 2.0 gives 10 steps and stays 2.0. The flag makes the handler ignore a
		/// nested call while it writes the value back.
		/// </summary>
		void nudMinMaxValueResetInterval_Validated(object sender, EventArgs e)
		{
			if (m_fnInternalUpdate)
				return;

			m_fnInternalUpdate = true;
			nudMinMaxValueResetInterval.Value = (decimal)(0.2 * System.Math.Round((double)nudMinMaxValueResetInterval.Value / 0.2));
			m_fnInternalUpdate = false;
		}

		/// <summary>
		/// The feature flags below test the configured type number by prefix, so they change as
		/// soon as the module type is replaced; two of them are constant true.
		/// </summary>
		public bool HasRogowskiSettings
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		public bool HasTamperDetection
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		public bool HasShuntSettings
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-494"); }
		}

		public bool HasRotaryFieldDetection
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		public bool HasVoltageTransformer
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		public bool HasMeasuringMethod
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		public bool HasNoLoadThresholds
		{
			get { return true; }
		}

		public bool HasCurrentTransformerRatios
		{
			get { return true; }
		}

		public bool HasNeutralCurrentTransformer
		{
			get { return m_module.ModuleType.TypeNumber.StartsWith("750-495"); }
		}

		/// <summary>
		/// Copies every control value into the module's terminal info. It relies on UpdatePanel
		/// having selected an item in each combo, because a null SelectedItem fails in the casts
		/// below. Decimal values are rounded to each control's DecimalPlaces before conversion to
		/// double.
		/// </summary>
		public void fnReadValuesFromPanel()
		{
			if (m_module == null)
				return;

			WagoMeasuringTerminalInfo info = m_module.ModuleType.TerminalInfo;
			if (info == null)
				return;

			readFirmwareVersionFromPanel(info);
			readHardwareVersionFromPanel(info);

			info.MinMaxResetIntervalEnable = cbMinMaxValueResetIntervalEnable.Checked;
			info.MinMaxResetInterval = (double)Math.Round(this.nudMinMaxValueResetInterval.Value, this.nudMinMaxValueResetInterval.DecimalPlaces);
			info.OverCurrentThresholdEnable = this.cbOverCurrentThresholdEnable.Checked;
			info.OverVoltageThresholdEnable = this.cbOverVoltageThresholdEnable.Checked;
			info.UnderVoltageThresholdEnable = this.cbUnderVoltageThresholdEnable.Checked;
			info.OvercurrentThresholdI1 = (double)Math.Round(this.nudOvercurrentThresholdI1.Value, this.nudOvercurrentThresholdI1.DecimalPlaces);
			info.OvercurrentThresholdI2 = (double)Math.Round(this.nudOvercurrentThresholdI2.Value, this.nudOvercurrentThresholdI2.DecimalPlaces);
			info.OvercurrentThresholdI3 = (double)Math.Round(this.nudOvercurrentThresholdI3.Value, this.nudOvercurrentThresholdI3.DecimalPlaces);
			info.OvervoltageThresholdU1 = (double)Math.Round(this.nudOvervoltageThresholdU1.Value, this.nudOvervoltageThresholdU1.DecimalPlaces);
			info.OvervoltageThresholdU2 = (double)Math.Round(this.nudOvervoltageThresholdU2.Value, this.nudOvervoltageThresholdU2.DecimalPlaces);
			info.OvervoltageThresholdU3 = (double)Math.Round(this.nudOvervoltageThresholdU3.Value, this.nudOvervoltageThresholdU3.DecimalPlaces);
			info.UndervoltageThresholdU1 = (double)Math.Round(this.nudUndervoltageThresholdU1.Value, this.nudUndervoltageThresholdU1.DecimalPlaces);
			info.UndervoltageThresholdU2 = (double)Math.Round(this.nudUndervoltageThresholdU2.Value, this.nudUndervoltageThresholdU2.DecimalPlaces);
			info.UndervoltageThresholdU3 = (double)Math.Round(this.nudUndervoltageThresholdU3.Value, this.nudUndervoltageThresholdU3.DecimalPlaces);
			info.EnergyScaling = (PMMEnergyScaling)this.comboEnergyScaling.SelectedItem;
			info.PowerScaling = ((PowerScalingItem)this.comboPowerScaling.SelectedItem).Value;
			info.IntervalArithmeticMean = (int)this.comboIntervalArithmeticMean.SelectedItem;
			info.IntervalEnergy = (int)this.comboIntervalEnergy.SelectedItem;
			info.IntervalPeak = (int)this.comboIntervalPeak.SelectedItem;
			info.NetFrequency = ((NetFrequencyItem)this.comboNominalFrequency.SelectedItem).Value;
			info.ReferenceSignals = (PMMReferenceSignal)this.comboReferenceSignal.SelectedItem;
			// Type-specific groups write only when their feature flag holds, so fields of absent
			// features keep their stored values.
			fnReadValuesFromPanelADC(info);
			fnReadValuesFromPanelSNS3(info);
			fnReadValuesFromPanelSNS4(info);
			fnReadValuesFromPanelPCM(info);
			fnReadValuesFromPanelKBus(info);
			fnReadValuesFromPanelSensor(info);
			fnReadValuesFromPanelNET(info);
			fnReadValuesFromPanelShunt(info);


			// Signal modules on the same controller are refreshed after the save, so they pick up
			// the changed terminal settings.
			var controller = m_module.Controller as WagoController;
			if (controller != null)
			{
				foreach (IOModuleBase module in controller.Modules)
				{
					(module as WagoSignalModule)?.RefreshSignals();
				}
			}
		}

		/// <summary>
		/// Binds the module given as obj1 and loads the panel; obj2 is not read. If obj1 is not a
		/// WagoModule, m_module becomes null and the controls keep their previous contents. The
		/// finally block clears m_bInitializing even when loading throws.
		/// </summary>
		public void fnSetExtraSettings(object obj1, object obj2)
		{
			m_bInitializing = true;
			try
			{
				m_module = obj1 as WagoModule;
				if (m_module != null)
				{
					UpdatePanel();
				}
			}
			finally
			{
				m_bInitializing = false;
			}
		}


		/// <summary>
		/// Loads all controls from the module's terminal info, in an order that matters: the lists
		/// and limits first, then values, then setCC for enabling, captions and layout, and the
		/// version boxes last. m_bTypeMismatch is cleared first, so every step here sees no
		/// mismatch.
		/// </summary>
		private void UpdatePanel()
		{
			WagoMeasuringTerminalInfo info = m_module.ModuleType.TerminalInfo;
			if (info == null)
				return;

			this.m_bTypeMismatch = false;
			fillComboBoxes(info.FirmwareVersion);
			setDoubleNumericUpDown(nudCTI1, info.CTRatioI1);
			setDoubleNumericUpDown(nudCTI2, info.CTRatioI2);
			setDoubleNumericUpDown(nudCTI3, info.CTRatioI3);
			setDoubleNumericUpDown(nudCTIN, info.CTRatioIN);
			cbMinMaxValueResetIntervalEnable.Checked = info.MinMaxResetIntervalEnable;
			setDoubleNumericUpDown(nudMinMaxValueResetInterval, info.MinMaxResetInterval);
			cbOverCurrentThresholdEnable.Checked = info.OverCurrentThresholdEnable;
			cbOverVoltageThresholdEnable.Checked = info.OverVoltageThresholdEnable;
			cbUnderVoltageThresholdEnable.Checked = info.UnderVoltageThresholdEnable;
			setDoubleNumericUpDown(nudOvercurrentThresholdI1, info.OvercurrentThresholdI1);
			setDoubleNumericUpDown(nudOvercurrentThresholdI2, info.OvercurrentThresholdI2);
			setDoubleNumericUpDown(nudOvercurrentThresholdI3, info.OvercurrentThresholdI3);
			setDoubleNumericUpDown(nudOvervoltageThresholdU1, info.OvervoltageThresholdU1);
			setDoubleNumericUpDown(nudOvervoltageThresholdU2, info.OvervoltageThresholdU2);
			setDoubleNumericUpDown(nudOvervoltageThresholdU3, info.OvervoltageThresholdU3);
			setDoubleNumericUpDown(nudUndervoltageThresholdU1, info.UndervoltageThresholdU1);
			setDoubleNumericUpDown(nudUndervoltageThresholdU2, info.UndervoltageThresholdU2);
			setDoubleNumericUpDown(nudUndervoltageThresholdU3, info.UndervoltageThresholdU3);

			// Each lookup below falls back to a fixed entry when the stored value is not offered:
			// the first energy scaling, the second power scaling ("W - var - VA"), 5 for the mean
			// interval, 60 for energy, 6 for peak, 50 Hz and I1.
			if (comboEnergyScaling.Items.Contains(info.EnergyScaling))
			{
				this.comboEnergyScaling.SelectedItem = info.EnergyScaling;
			}
			else
			{
				this.comboEnergyScaling.SelectedItem = this.comboEnergyScaling.Items[0];
			}

			for (int i = 0; i < comboPowerScaling.Items.Count; i++)
			{
				PowerScalingItem selectitem = comboPowerScaling.Items[i] as PowerScalingItem;
				if (selectitem != null && selectitem.Value == info.PowerScaling)
				{
					comboPowerScaling.SelectedItem = selectitem;
					break;
				}
			}
			// fillComboBoxes cleared the items, which also clears the selection, so a null
			// selection here means no item matched.
			if (comboPowerScaling.SelectedItem == null)
			{
				comboPowerScaling.SelectedItem = comboPowerScaling.Items[1];
			}

			if (comboIntervalArithmeticMean.Items.Contains(info.IntervalArithmeticMean))
			{
				comboIntervalArithmeticMean.SelectedItem = info.IntervalArithmeticMean;
			}
			else
			{
				comboIntervalArithmeticMean.SelectedItem = comboIntervalArithmeticMean.Items[0];
			}
			if (comboIntervalEnergy.Items.Contains(info.IntervalEnergy))
			{
				comboIntervalEnergy.SelectedItem = info.IntervalEnergy;
			}
			else
			{
				comboIntervalEnergy.SelectedItem = comboIntervalEnergy.Items[0];
			}
			if (comboIntervalPeak.Items.Contains(info.IntervalPeak))
			{
				comboIntervalPeak.SelectedItem = info.IntervalPeak;
			}
			else
			{
				comboIntervalPeak.SelectedItem = comboIntervalPeak.Items[0];
			}

			for (int i = 0; i < comboNominalFrequency.Items.Count; i++)
			{
				NetFrequencyItem selectitem = comboNominalFrequency.Items[i] as NetFrequencyItem;
				if (selectitem != null && selectitem.Value == info.NetFrequency)
				{
					comboNominalFrequency.SelectedItem = selectitem;
					break;
				}
			}
			if (comboNominalFrequency.SelectedItem == null)
			{
				comboNominalFrequency.SelectedItem = comboNominalFrequency.Items[0];
			}
			if (comboReferenceSignal.Items.Contains(info.ReferenceSignals))
			{
				comboReferenceSignal.SelectedItem = info.ReferenceSignals;
			}
			else
			{
				comboReferenceSignal.SelectedItem = comboReferenceSignal.Items[0];
			}

			setADC(info);
			setSNS3(info);
			setSNS4(info);
			setPCM(info);
			setKBus(info);
			setSensor(info);
			setNET(info);
			setShunt(info);
			setCC(m_module.ModuleType.TypeNumber, info.FirmwareVersion);
			updateVersionTextboxes(info);
		}

		/// <summary>
		/// Sets the type flags and enables or captions the groups by type and firmware. Since
		/// &amp;&amp; binds tighter than ||, groupBox2 is enabled for firmware 0, for a mismatch,
		/// or for a 750-495/000-002 type with firmware 5 or higher. For "750-494/000-005",
		/// m_bIs494_005 disables the ratio fields and groupBox3 while groupBox9 stays enabled.
		/// </summary>
		private void setCC(string type, int fwVersion)
		{
			m_bIs494 = type.StartsWith("750-494");
			m_bIs495 = type.StartsWith("750-495");

			m_bIs494_005 = m_bIs494 && type.EndsWith("005");
			m_bIs495_002 = m_bIs495 && type.EndsWith("002");

			groupBox3.Text = m_bIs494 ? string.Format(IOManagerResources.NotSupportedByTypeFormat, "750-494/000-005") : string.Empty;
			nudCTI1.Enabled = !m_bIs494_005;
			nudCTI2.Enabled = !m_bIs494_005;
			nudCTI3.Enabled = !m_bIs494_005;
			nudCTIN.Enabled = !m_bIs494_005;
			groupBox3.Enabled = !type.StartsWith("750-494/000-005");

			groupBox2.Text = m_bIs495 ? string.Format(IOManagerResources.OnlySupportedByTypeFormat, "750-495/000-002 FW05") : string.Empty;
			comboMeasuringMethod.Enabled = m_bIs495;
			nudPrimaryVoltage.Enabled = m_bIs495;
			nudSecondaryVoltage.Enabled = m_bIs495;
			cbRotaryFieldDetection.Enabled = m_bIs495;
			groupBox2.Enabled = fwVersion == 0 || m_bTypeMismatch || type.StartsWith("750-495/000-002") && fwVersion >= 5;

			groupBox11.Text = m_bIs494 ? string.Format(IOManagerResources.NotSupportedByTypeFormat, "750-494/000-005") : string.Empty;
			groupBox11.Enabled = !type.StartsWith("750-494/000-005") || m_bTypeMismatch;
			groupBox9.Text = m_bIs494 ? string.Format(IOManagerResources.OnlySupportedByTypeFormat, "750-494/000-005") : string.Empty;
			groupBox9.Enabled = fwVersion == 0 || m_bTypeMismatch || type.StartsWith("750-494/000-005");
			groupBox8.Text = m_bIs495 ? string.Format(IOManagerResources.OnlySupportedByTypeFormat, "750-495/000-002") : string.Empty;
			groupBox8.Enabled = fwVersion == 0 || m_bTypeMismatch || type.StartsWith("750-495/000-002");

			// Runs after setPCM has selected a Rogowski type, which the cast in
			// updateRogowskiDependentControls needs; the layout is rebuilt last.
			updateRogowskiDependentControls();
			SetDefaultPositions();
		}


		/// <summary>
		/// Each call starts from the saved default tops and then hides the groups that do not
		/// apply: for 750-495 types only groupBox9, otherwise groupBox8, groupBox2 and groupBox7.
		/// Calls therefore do not accumulate shifts.
		/// </summary>
		private void SetDefaultPositions()
		{
			this.AutoScroll = false;
			restoreDefaultPositions();

			if (m_bIs495)
			{
				MoveControllerOutAndLeaveHidden(groupBox9);
				groupBox8.Visible = true;
				groupBox2.Visible = true;
				groupBox7.Visible = true;
			}
			else
			{
				MoveControllerOutAndLeaveHidden(groupBox8);
				MoveControllerOutAndLeaveHidden(groupBox2);
				MoveControllerOutAndLeaveHidden(groupBox7);
				groupBox9.Visible = true;
			}
			this.AutoScroll = true;
		}

		/// <summary>
		/// Stores each direct GroupBox child's designer Top in its Tag; only group boxes are direct
		/// children of this control.
		/// </summary>
		void saveDefaultPositions()
		{
			foreach (var v in this.Controls)
			{
				GroupBox gb = v as GroupBox;
				if (gb != null)
				{
					gb.Tag = gb.Top;
				}
			}
		}

		/// <summary>
		/// Puts every direct GroupBox back at the Top stored in its Tag; a Tag that is not an int
		/// would fail the unboxing.
		/// </summary>
		void restoreDefaultPositions()
		{

			foreach (var v in this.Controls)
			{
				GroupBox gb = v as GroupBox;
				if (gb != null)
				{
					gb.Location = new System.Drawing.Point(gb.Left, (int)gb.Tag);
				}
			}

		}
		/// <summary>
		/// Hides one group box and moves every group box lying lower up by its height plus the
		/// designer gap between groupBox1 and groupBox3. With Height 100 and a gap of 6, each lower
		/// box rises by 106. When several boxes are hidden in turn, each call works from the
		/// positions left by the previous one.
		/// </summary>
		private void MoveControllerOutAndLeaveHidden(GroupBox groupBox)
		{
			int topPosition = groupBox.Top;
			int distance = this.groupBox3.Top - this.groupBox1.Bottom;
			int shift = groupBox.Height + distance;
			foreach (object ctrl in this.Controls)
			{
				GroupBox other = ctrl as GroupBox;
				if (other != null && other.Top > topPosition)
				{
					other.Location = new System.Drawing.Point(other.Left, other.Top - shift);
				}
			}
			groupBox.Visible = false;
			// The Tag keeps the top the box had before it was hidden, the restored default, so the
			// next restoreDefaultPositions places it correctly.
			groupBox.Tag = topPosition;
		}

		/// <summary>
		/// Only a user-defined Rogowski type enables internal resistance and mutual inductance. The
		/// cast assumes a Rogowski item is selected.
		/// </summary>
		void updateRogowskiDependentControls()
		{
			if (HasRogowskiSettings)
			{
				nudInternalResistance.Enabled = (PMMRogowskiType)comboRogowskiType.SelectedItem == PMMRogowskiType.UserDefinedRogowski;
				nudMutualInductance.Enabled = (PMMRogowskiType)comboRogowskiType.SelectedItem == PMMRogowskiType.UserDefinedRogowski;
			}
		}

		/// <summary>
		/// Ratios are written only when the feature applies, but the visibility of labels and
		/// fields is always set, so switching type hides or shows them.
		/// </summary>
		private void setADC(WagoMeasuringTerminalInfo info)
		{
			if (HasCurrentTransformerRatios)
			{
				setDoubleNumericUpDown(nudCTI1, info.CTRatioI1);
				setDoubleNumericUpDown(nudCTI2, info.CTRatioI2);
				setDoubleNumericUpDown(nudCTI3, info.CTRatioI3);
				if (HasNeutralCurrentTransformer)
					setDoubleNumericUpDown(this.nudCTIN, info.CTRatioIN);
			}

			this.label3.Visible = HasCurrentTransformerRatios;
			this.label4.Visible = HasCurrentTransformerRatios;
			this.label5.Visible = HasCurrentTransformerRatios;
			this.label21.Visible = HasNeutralCurrentTransformer;
			this.nudCTI1.Visible = HasCurrentTransformerRatios;
			this.nudCTI2.Visible = HasCurrentTransformerRatios;
			this.nudCTI3.Visible = HasCurrentTransformerRatios;
			this.nudCTIN.Visible = HasNeutralCurrentTransformer;
		}

		/// <summary>
		/// The ratio fields have no decimal places, so the int cast keeps the shown value.
		/// </summary>
		private void fnReadValuesFromPanelADC(WagoMeasuringTerminalInfo info)
		{
			if (HasCurrentTransformerRatios)
			{
				info.CTRatioI1 = (int)this.nudCTI1.Value;
				info.CTRatioI2 = (int)this.nudCTI2.Value;
				info.CTRatioI3 = (int)this.nudCTI3.Value;

				if (HasNeutralCurrentTransformer)
					info.CTRatioIN = (int)this.nudCTIN.Value;
			}
		}

		/// <summary>
		/// Selects the stored Rogowski type or the first entry, loads its two parameters, and shows
		/// the Rogowski controls only for types that have them.
		/// </summary>
		private void setPCM(WagoMeasuringTerminalInfo info)
		{
			if (HasRogowskiSettings)
			{
				if (comboRogowskiType.Items.Contains(info.RogowskiType))
				{
					comboRogowskiType.SelectedItem = info.RogowskiType;
				}
				else
				{
					comboRogowskiType.SelectedItem = comboRogowskiType.Items[0];
				}
				setDoubleNumericUpDown(this.nudInternalResistance, info.InternalResistance);
				setDoubleNumericUpDown(this.nudMutualInductance, info.MutualInductance);
			}
			this.comboRogowskiType.Visible = HasRogowskiSettings;
			this.label6.Visible = HasRogowskiSettings;
			this.label43.Visible = HasRogowskiSettings;
			this.label45.Visible = HasRogowskiSettings;
			this.nudMutualInductance.Visible = HasRogowskiSettings;
			this.nudInternalResistance.Visible = HasRogowskiSettings;
		}

		private void fnReadValuesFromPanelPCM(WagoMeasuringTerminalInfo info)
		{
			if (HasRogowskiSettings)
			{
				info.RogowskiType = (PMMRogowskiType)this.comboRogowskiType.SelectedItem;
				info.InternalResistance = (double)Math.Round(this.nudInternalResistance.Value, this.nudInternalResistance.DecimalPlaces);
				info.MutualInductance = (double)Math.Round(this.nudMutualInductance.Value, this.nudMutualInductance.DecimalPlaces);
			}
		}

		/// <summary>
		/// The checkbox mirrors DisableRotaryFieldDetection directly, so a ticked box stores true
		/// in that flag.
		/// </summary>
		private void setKBus(WagoMeasuringTerminalInfo info)
		{
			if (HasRotaryFieldDetection)
			{
				cbRotaryFieldDetection.Checked = info.DisableRotaryFieldDetection;
			}
		}

		private void fnReadValuesFromPanelKBus(WagoMeasuringTerminalInfo info)
		{
			if (HasRotaryFieldDetection)
			{
				info.DisableRotaryFieldDetection = cbRotaryFieldDetection.Checked;
			}
		}

		private void setSensor(WagoMeasuringTerminalInfo info)
		{
			if (HasVoltageTransformer)
			{
				setDoubleNumericUpDown(this.nudPrimaryVoltage, info.PrimaryVoltage);
				setDoubleNumericUpDown(this.nudSecondaryVoltage, info.SecondaryVoltage);
			}
		}

		private void fnReadValuesFromPanelSensor(WagoMeasuringTerminalInfo info)
		{
			if (HasVoltageTransformer)
			{
				info.PrimaryVoltage = (double)Math.Round(this.nudPrimaryVoltage.Value, this.nudPrimaryVoltage.DecimalPlaces);
				info.SecondaryVoltage = (double)Math.Round(this.nudSecondaryVoltage.Value, this.nudSecondaryVoltage.DecimalPlaces);
			}
		}

		/// <summary>
		/// Selects the item whose value equals the stored method; when none matches, the first item
		/// (Correlate) is selected.
		/// </summary>
		private void setNET(WagoMeasuringTerminalInfo info)
		{
			if (HasMeasuringMethod)
			{
				bool found_HarmonicsPeriodicity = false;
				for (int i = 0; i < this.comboMeasuringMethod.Items.Count; i++)
				{
					MeasuringMethodItem selectitem = this.comboMeasuringMethod.Items[i] as MeasuringMethodItem;
					if (selectitem != null && selectitem.Value == info.HarmonicsPeriodicityMethod)
					{
						this.comboMeasuringMethod.SelectedItem = selectitem;
						found_HarmonicsPeriodicity = true;
						break;
					}
				}
				if (!found_HarmonicsPeriodicity)
				{
					this.comboMeasuringMethod.SelectedItem = this.comboMeasuringMethod.Items[0];
				}
			}
		}

		/// <summary>
		/// Unlike the other readers, this one checks for a null selection and then keeps the stored
		/// method.
		/// </summary>
		private void fnReadValuesFromPanelNET(WagoMeasuringTerminalInfo info)
		{
			if (HasMeasuringMethod && (this.comboMeasuringMethod.SelectedItem != null))
			{
				info.HarmonicsPeriodicityMethod = ((MeasuringMethodItem)this.comboMeasuringMethod.SelectedItem).Value;
			}
		}

		private void setSNS4(WagoMeasuringTerminalInfo info)
		{
			if (HasTamperDetection)
			{
				setDoubleNumericUpDown(this.nudTamperDetectCurrent, info.TamperDetectCurrent);
			}
		}

		private void fnReadValuesFromPanelSNS4(WagoMeasuringTerminalInfo info)
		{
			if (HasTamperDetection)
			{
				info.TamperDetectCurrent = (double)this.nudTamperDetectCurrent.Value;
			}
		}

		/// <summary>
		/// Enable flags and limits for the three no-load thresholds; the limits are clamped to
		/// 0..10000000000 by setDoubleNumericUpDown.
		/// </summary>
		private void setSNS3(WagoMeasuringTerminalInfo info)
		{
			if (HasNoLoadThresholds)
			{
				this.cbNoLoadThresholdActivePowerEnable.Checked = info.ActivePowerLimiterEnabled;
				this.cbNoLoadThresholdReactivePowerEnable.Checked = info.ReactivePowerLimiterEnabled;
				this.cbNoLoadThresholdApparentPowerEnable.Checked = info.ApparentPowerLimiterEnabled;
				setDoubleNumericUpDown(this.nudNoLoadThresholdActivePower, info.ActivePowerLimiter);
				setDoubleNumericUpDown(this.nudNoLoadThresholdReactivePower, info.ReactivePowerLimiter);
				setDoubleNumericUpDown(this.nudNoLoadThresholdApparentPower, info.ApparentPowerLimiter);
			}
			this.cbNoLoadThresholdActivePowerEnable.Visible = HasNoLoadThresholds;
			this.cbNoLoadThresholdReactivePowerEnable.Visible = HasNoLoadThresholds;
			this.cbNoLoadThresholdApparentPowerEnable.Visible = HasNoLoadThresholds;
			this.label17.Visible = HasNoLoadThresholds;
			this.label18.Visible = HasNoLoadThresholds;
			this.label19.Visible = HasNoLoadThresholds;
			this.nudNoLoadThresholdActivePower.Visible = HasNoLoadThresholds;
			this.nudNoLoadThresholdReactivePower.Visible = HasNoLoadThresholds;
			this.nudNoLoadThresholdApparentPower.Visible = HasNoLoadThresholds;
		}

		private void fnReadValuesFromPanelSNS3(WagoMeasuringTerminalInfo info)
		{
			if (HasNoLoadThresholds)
			{
				info.ActivePowerLimiterEnabled = this.cbNoLoadThresholdActivePowerEnable.Checked;
				info.ReactivePowerLimiterEnabled = this.cbNoLoadThresholdReactivePowerEnable.Checked;
				info.ApparentPowerLimiterEnabled = this.cbNoLoadThresholdApparentPowerEnable.Checked;
				info.ActivePowerLimiter = (double)Math.Round(this.nudNoLoadThresholdActivePower.Value, this.nudNoLoadThresholdActivePower.DecimalPlaces);
				info.ReactivePowerLimiter = (double)Math.Round(this.nudNoLoadThresholdReactivePower.Value, this.nudNoLoadThresholdReactivePower.DecimalPlaces);
				info.ApparentPowerLimiter = (double)Math.Round(this.nudNoLoadThresholdApparentPower.Value, this.nudNoLoadThresholdApparentPower.DecimalPlaces);
			}
		}

		/// <summary>
		/// Selects the stored shunt current and voltage or the first entry of each list, and shows
		/// the shunt controls only for types that have shunt settings.
		/// </summary>
		private void setShunt(WagoMeasuringTerminalInfo info)
		{
			if (HasShuntSettings)
			{
				if (this.comboShuntCurrent.Items.Contains(info.ShuntCurrent))
				{
					this.comboShuntCurrent.SelectedItem = info.ShuntCurrent;
				}
				else
				{
					this.comboShuntCurrent.SelectedItem = this.comboShuntCurrent.Items[0];
				}
				if (this.comboShuntVoltage.Items.Contains(info.ShuntVoltage))
				{
					this.comboShuntVoltage.SelectedItem = info.ShuntVoltage;
				}
				else
				{
					this.comboShuntVoltage.SelectedItem = this.comboShuntVoltage.Items[0];
				}
			}
			comboShuntCurrent.Visible = HasShuntSettings;
			comboShuntVoltage.Visible = HasShuntSettings;
			this.label31.Visible = HasShuntSettings;
			this.label32.Visible = HasShuntSettings;
			this.label33.Visible = HasShuntSettings;
			this.label34.Visible = HasShuntSettings;
		}

		private void fnReadValuesFromPanelShunt(WagoMeasuringTerminalInfo info)
		{
			if (HasShuntSettings)
			{
				// The shunt current list contains the doubles 1.5 and 2.5. These are boxed as
				// double, so the entry is converted rather than unboxed.
				info.ShuntCurrent = Convert.ToInt32(this.comboShuntCurrent.SelectedItem);
				// The shunt voltage list holds only ints, so a direct unbox works here.
				info.ShuntVoltage = (int)this.comboShuntVoltage.SelectedItem;
			}
		}

		/// <summary>
		/// Clamps the value into the control's range before assigning, since assigning an
		/// out-of-range Value throws. A ratio of 70000 into nudCTI1 becomes 65000. A NaN or a value
		/// outside the decimal range already throws in the decimal cast.
		/// </summary>
		void setDoubleNumericUpDown(NumericUpDown nudIn, double value)
		{
			decimal nudvalue = Math.Min(Math.Max(nudIn.Minimum, (decimal)value), nudIn.Maximum);
			nudIn.Value = nudvalue;
		}

		/// <summary>
		/// Ignores the events raised while the list is being cleared or rebuilt (null selection)
		/// and those raised while fnSetExtraSettings loads the panel, since setCC updates the
		/// dependent controls once at the end.
		/// </summary>
		private void comboRogowskiType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.comboRogowskiType.SelectedItem == null)
				return;

			if (m_bInitializing)
				return;

			updateRogowskiDependentControls();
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
		/// Control layout, texts and sizes come from the resource file through ApplyResources. Only
		/// the group boxes are added directly to this control; the position helpers rely on that.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WagoPMMTerminalContentControl));
			this.label1 = new System.Windows.Forms.Label();
			this.nudCTI1 = new System.Windows.Forms.NumericUpDown();
			this.nudCTI3 = new System.Windows.Forms.NumericUpDown();
			this.nudUndervoltageThresholdU1 = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudCTI2 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.nudOvervoltageThresholdU1 = new System.Windows.Forms.NumericUpDown();
			this.nudOvercurrentThresholdI1 = new System.Windows.Forms.NumericUpDown();
			this.nudUndervoltageThresholdU2 = new System.Windows.Forms.NumericUpDown();
			this.nudOvervoltageThresholdU2 = new System.Windows.Forms.NumericUpDown();
			this.nudOvercurrentThresholdI2 = new System.Windows.Forms.NumericUpDown();
			this.nudUndervoltageThresholdU3 = new System.Windows.Forms.NumericUpDown();
			this.nudOvervoltageThresholdU3 = new System.Windows.Forms.NumericUpDown();
			this.nudOvercurrentThresholdI3 = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.comboEnergyScaling = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.nudTamperDetectCurrent = new System.Windows.Forms.NumericUpDown();
			this.nudCTIN = new System.Windows.Forms.NumericUpDown();
			this.label21 = new System.Windows.Forms.Label();
			this.comboReferenceSignal = new System.Windows.Forms.ComboBox();
			this.comboNominalFrequency = new System.Windows.Forms.ComboBox();
			this.comboRogowskiType = new System.Windows.Forms.ComboBox();
			this.cbUnderVoltageThresholdEnable = new System.Windows.Forms.CheckBox();
			this.cbOverVoltageThresholdEnable = new System.Windows.Forms.CheckBox();
			this.cbOverCurrentThresholdEnable = new System.Windows.Forms.CheckBox();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.comboShuntCurrent = new System.Windows.Forms.ComboBox();
			this.comboShuntVoltage = new System.Windows.Forms.ComboBox();
			this.label33 = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.lbUsefullDummyLabelForScrollbar = new System.Windows.Forms.Label();
			this.comboPowerScaling = new System.Windows.Forms.ComboBox();
			this.label38 = new System.Windows.Forms.Label();
			this.label39 = new System.Windows.Forms.Label();
			this.label40 = new System.Windows.Forms.Label();
			this.label41 = new System.Windows.Forms.Label();
			this.comboMeasuringMethod = new System.Windows.Forms.ComboBox();
			this.cbRotaryFieldDetection = new System.Windows.Forms.CheckBox();
			this.label42 = new System.Windows.Forms.Label();
			this.label44 = new System.Windows.Forms.Label();
			this.nudPrimaryVoltage = new System.Windows.Forms.NumericUpDown();
			this.nudSecondaryVoltage = new System.Windows.Forms.NumericUpDown();
			this.nudInternalResistance = new System.Windows.Forms.NumericUpDown();
			this.label43 = new System.Windows.Forms.Label();
			this.label45 = new System.Windows.Forms.Label();
			this.nudMutualInductance = new System.Windows.Forms.NumericUpDown();
			this.label46 = new System.Windows.Forms.Label();
			this.label47 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label50 = new System.Windows.Forms.Label();
			this.label48 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.comboIntervalPeak = new System.Windows.Forms.ComboBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.nudMinMaxValueResetInterval = new System.Windows.Forms.NumericUpDown();
			this.comboIntervalEnergy = new System.Windows.Forms.ComboBox();
			this.comboIntervalArithmeticMean = new System.Windows.Forms.ComboBox();
			this.cbMinMaxValueResetIntervalEnable = new System.Windows.Forms.CheckBox();
			this.label26 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.tbFullType = new System.Windows.Forms.TextBox();
			this.label51 = new System.Windows.Forms.Label();
			this.btnCheckFirmware = new System.Windows.Forms.Button();
			this.tbHardwareVersion = new System.Windows.Forms.TextBox();
			this.label52 = new System.Windows.Forms.Label();
			this.tbFirmwareVersion = new System.Windows.Forms.TextBox();
			this.label49 = new System.Windows.Forms.Label();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.label17 = new System.Windows.Forms.Label();
			this.nudNoLoadThresholdActivePower = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.label37 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label36 = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.nudNoLoadThresholdReactivePower = new System.Windows.Forms.NumericUpDown();
			this.cbNoLoadThresholdApparentPowerEnable = new System.Windows.Forms.CheckBox();
			this.nudNoLoadThresholdApparentPower = new System.Windows.Forms.NumericUpDown();
			this.cbNoLoadThresholdReactivePowerEnable = new System.Windows.Forms.CheckBox();
			this.cbNoLoadThresholdActivePowerEnable = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.nudCTI1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTI3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTI2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTamperDetectCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTIN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPrimaryVoltage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSecondaryVoltage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudInternalResistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMutualInductance)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMaxValueResetInterval)).BeginInit();
			this.groupBox7.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.groupBox11.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdActivePower)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdReactivePower)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdApparentPower)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// nudCTI1
			// 
			resources.ApplyResources(this.nudCTI1, "nudCTI1");
			this.nudCTI1.Name = "nudCTI1";
			// 
			// nudCTI3
			// 
			resources.ApplyResources(this.nudCTI3, "nudCTI3");
			this.nudCTI3.Name = "nudCTI3";
			// 
			// nudUndervoltageThresholdU1
			// 
			this.nudUndervoltageThresholdU1.DecimalPlaces = 3;
			resources.ApplyResources(this.nudUndervoltageThresholdU1, "nudUndervoltageThresholdU1");
			this.nudUndervoltageThresholdU1.Name = "nudUndervoltageThresholdU1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// nudCTI2
			// 
			resources.ApplyResources(this.nudCTI2, "nudCTI2");
			this.nudCTI2.Name = "nudCTI2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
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
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// nudOvervoltageThresholdU1
			// 
			this.nudOvervoltageThresholdU1.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvervoltageThresholdU1, "nudOvervoltageThresholdU1");
			this.nudOvervoltageThresholdU1.Name = "nudOvervoltageThresholdU1";
			// 
			// nudOvercurrentThresholdI1
			// 
			this.nudOvercurrentThresholdI1.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvercurrentThresholdI1, "nudOvercurrentThresholdI1");
			this.nudOvercurrentThresholdI1.Name = "nudOvercurrentThresholdI1";
			// 
			// nudUndervoltageThresholdU2
			// 
			this.nudUndervoltageThresholdU2.DecimalPlaces = 3;
			resources.ApplyResources(this.nudUndervoltageThresholdU2, "nudUndervoltageThresholdU2");
			this.nudUndervoltageThresholdU2.Name = "nudUndervoltageThresholdU2";
			// 
			// nudOvervoltageThresholdU2
			// 
			this.nudOvervoltageThresholdU2.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvervoltageThresholdU2, "nudOvervoltageThresholdU2");
			this.nudOvervoltageThresholdU2.Name = "nudOvervoltageThresholdU2";
			// 
			// nudOvercurrentThresholdI2
			// 
			this.nudOvercurrentThresholdI2.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvercurrentThresholdI2, "nudOvercurrentThresholdI2");
			this.nudOvercurrentThresholdI2.Name = "nudOvercurrentThresholdI2";
			// 
			// nudUndervoltageThresholdU3
			// 
			this.nudUndervoltageThresholdU3.DecimalPlaces = 3;
			resources.ApplyResources(this.nudUndervoltageThresholdU3, "nudUndervoltageThresholdU3");
			this.nudUndervoltageThresholdU3.Name = "nudUndervoltageThresholdU3";
			// 
			// nudOvervoltageThresholdU3
			// 
			this.nudOvervoltageThresholdU3.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvervoltageThresholdU3, "nudOvervoltageThresholdU3");
			this.nudOvervoltageThresholdU3.Name = "nudOvervoltageThresholdU3";
			// 
			// nudOvercurrentThresholdI3
			// 
			this.nudOvercurrentThresholdI3.DecimalPlaces = 3;
			resources.ApplyResources(this.nudOvercurrentThresholdI3, "nudOvercurrentThresholdI3");
			this.nudOvercurrentThresholdI3.Name = "nudOvercurrentThresholdI3";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// comboEnergyScaling
			// 
			this.comboEnergyScaling.FormattingEnabled = true;
			resources.ApplyResources(this.comboEnergyScaling, "comboEnergyScaling");
			this.comboEnergyScaling.Name = "comboEnergyScaling";
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// nudTamperDetectCurrent
			// 
			this.nudTamperDetectCurrent.DecimalPlaces = 4;
			resources.ApplyResources(this.nudTamperDetectCurrent, "nudTamperDetectCurrent");
			this.nudTamperDetectCurrent.Name = "nudTamperDetectCurrent";
			// 
			// nudCTIN
			// 
			resources.ApplyResources(this.nudCTIN, "nudCTIN");
			this.nudCTIN.Name = "nudCTIN";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// comboReferenceSignal
			// 
			this.comboReferenceSignal.FormattingEnabled = true;
			resources.ApplyResources(this.comboReferenceSignal, "comboReferenceSignal");
			this.comboReferenceSignal.Name = "comboReferenceSignal";
			// 
			// comboNominalFrequency
			// 
			this.comboNominalFrequency.FormattingEnabled = true;
			resources.ApplyResources(this.comboNominalFrequency, "comboNominalFrequency");
			this.comboNominalFrequency.Name = "comboNominalFrequency";
			// 
			// comboRogowskiType
			// 
			this.comboRogowskiType.FormattingEnabled = true;
			resources.ApplyResources(this.comboRogowskiType, "comboRogowskiType");
			this.comboRogowskiType.Name = "comboRogowskiType";
			this.comboRogowskiType.SelectedIndexChanged += new System.EventHandler(this.comboRogowskiType_SelectedIndexChanged);
			// 
			// cbUnderVoltageThresholdEnable
			// 
			resources.ApplyResources(this.cbUnderVoltageThresholdEnable, "cbUnderVoltageThresholdEnable");
			this.cbUnderVoltageThresholdEnable.Name = "cbUnderVoltageThresholdEnable";
			this.cbUnderVoltageThresholdEnable.UseVisualStyleBackColor = true;
			// 
			// cbOverVoltageThresholdEnable
			// 
			resources.ApplyResources(this.cbOverVoltageThresholdEnable, "cbOverVoltageThresholdEnable");
			this.cbOverVoltageThresholdEnable.Name = "cbOverVoltageThresholdEnable";
			this.cbOverVoltageThresholdEnable.UseVisualStyleBackColor = true;
			// 
			// cbOverCurrentThresholdEnable
			// 
			resources.ApplyResources(this.cbOverCurrentThresholdEnable, "cbOverCurrentThresholdEnable");
			this.cbOverCurrentThresholdEnable.Name = "cbOverCurrentThresholdEnable";
			this.cbOverCurrentThresholdEnable.UseVisualStyleBackColor = true;
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			// 
			// label32
			// 
			resources.ApplyResources(this.label32, "label32");
			this.label32.Name = "label32";
			// 
			// comboShuntCurrent
			// 
			this.comboShuntCurrent.FormattingEnabled = true;
			resources.ApplyResources(this.comboShuntCurrent, "comboShuntCurrent");
			this.comboShuntCurrent.Name = "comboShuntCurrent";
			// 
			// comboShuntVoltage
			// 
			this.comboShuntVoltage.FormattingEnabled = true;
			resources.ApplyResources(this.comboShuntVoltage, "comboShuntVoltage");
			this.comboShuntVoltage.Name = "comboShuntVoltage";
			// 
			// label33
			// 
			resources.ApplyResources(this.label33, "label33");
			this.label33.Name = "label33";
			// 
			// label34
			// 
			resources.ApplyResources(this.label34, "label34");
			this.label34.Name = "label34";
			// 
			// lbUsefullDummyLabelForScrollbar
			// 
			resources.ApplyResources(this.lbUsefullDummyLabelForScrollbar, "lbUsefullDummyLabelForScrollbar");
			this.lbUsefullDummyLabelForScrollbar.Name = "lbUsefullDummyLabelForScrollbar";
			// 
			// comboPowerScaling
			// 
			this.comboPowerScaling.FormattingEnabled = true;
			resources.ApplyResources(this.comboPowerScaling, "comboPowerScaling");
			this.comboPowerScaling.Name = "comboPowerScaling";
			// 
			// label38
			// 
			resources.ApplyResources(this.label38, "label38");
			this.label38.Name = "label38";
			// 
			// label39
			// 
			resources.ApplyResources(this.label39, "label39");
			this.label39.Name = "label39";
			// 
			// label40
			// 
			resources.ApplyResources(this.label40, "label40");
			this.label40.Name = "label40";
			// 
			// label41
			// 
			resources.ApplyResources(this.label41, "label41");
			this.label41.Name = "label41";
			// 
			// comboMeasuringMethod
			// 
			this.comboMeasuringMethod.FormattingEnabled = true;
			resources.ApplyResources(this.comboMeasuringMethod, "comboMeasuringMethod");
			this.comboMeasuringMethod.Name = "comboMeasuringMethod";
			// 
			// cbRotaryFieldDetection
			// 
			resources.ApplyResources(this.cbRotaryFieldDetection, "cbRotaryFieldDetection");
			this.cbRotaryFieldDetection.Name = "cbRotaryFieldDetection";
			this.cbRotaryFieldDetection.UseVisualStyleBackColor = true;
			// 
			// label42
			// 
			resources.ApplyResources(this.label42, "label42");
			this.label42.Name = "label42";
			// 
			// label44
			// 
			resources.ApplyResources(this.label44, "label44");
			this.label44.Name = "label44";
			// 
			// nudPrimaryVoltage
			// 
			resources.ApplyResources(this.nudPrimaryVoltage, "nudPrimaryVoltage");
			this.nudPrimaryVoltage.Maximum = new decimal(new int[] {
			100000,
			0,
			0,
			0});
			this.nudPrimaryVoltage.Name = "nudPrimaryVoltage";
			// 
			// nudSecondaryVoltage
			// 
			resources.ApplyResources(this.nudSecondaryVoltage, "nudSecondaryVoltage");
			this.nudSecondaryVoltage.Maximum = new decimal(new int[] {
			100000,
			0,
			0,
			0});
			this.nudSecondaryVoltage.Name = "nudSecondaryVoltage";
			// 
			// nudInternalResistance
			// 
			this.nudInternalResistance.DecimalPlaces = 2;
			resources.ApplyResources(this.nudInternalResistance, "nudInternalResistance");
			this.nudInternalResistance.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			131072});
			this.nudInternalResistance.Name = "nudInternalResistance";
			// 
			// label43
			// 
			resources.ApplyResources(this.label43, "label43");
			this.label43.Name = "label43";
			// 
			// label45
			// 
			resources.ApplyResources(this.label45, "label45");
			this.label45.Name = "label45";
			// 
			// nudMutualInductance
			// 
			this.nudMutualInductance.DecimalPlaces = 2;
			resources.ApplyResources(this.nudMutualInductance, "nudMutualInductance");
			this.nudMutualInductance.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			131072});
			this.nudMutualInductance.Name = "nudMutualInductance";
			// 
			// label46
			// 
			resources.ApplyResources(this.label46, "label46");
			this.label46.Name = "label46";
			// 
			// label47
			// 
			resources.ApplyResources(this.label47, "label47");
			this.label47.Name = "label47";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.comboReferenceSignal);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.comboNominalFrequency);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label50);
			this.groupBox2.Controls.Add(this.label48);
			this.groupBox2.Controls.Add(this.label39);
			this.groupBox2.Controls.Add(this.label40);
			this.groupBox2.Controls.Add(this.label41);
			this.groupBox2.Controls.Add(this.comboMeasuringMethod);
			this.groupBox2.Controls.Add(this.cbRotaryFieldDetection);
			this.groupBox2.Controls.Add(this.label42);
			this.groupBox2.Controls.Add(this.label44);
			this.groupBox2.Controls.Add(this.nudPrimaryVoltage);
			this.groupBox2.Controls.Add(this.nudSecondaryVoltage);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label50
			// 
			resources.ApplyResources(this.label50, "label50");
			this.label50.Name = "label50";
			// 
			// label48
			// 
			resources.ApplyResources(this.label48, "label48");
			this.label48.Name = "label48";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.nudCTI1);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.label21);
			this.groupBox3.Controls.Add(this.nudCTI2);
			this.groupBox3.Controls.Add(this.nudCTI3);
			this.groupBox3.Controls.Add(this.nudCTIN);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.comboEnergyScaling);
			this.groupBox4.Controls.Add(this.label13);
			this.groupBox4.Controls.Add(this.label38);
			this.groupBox4.Controls.Add(this.comboPowerScaling);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.nudUndervoltageThresholdU1);
			this.groupBox5.Controls.Add(this.label7);
			this.groupBox5.Controls.Add(this.label8);
			this.groupBox5.Controls.Add(this.label9);
			this.groupBox5.Controls.Add(this.nudOvervoltageThresholdU1);
			this.groupBox5.Controls.Add(this.nudOvercurrentThresholdI1);
			this.groupBox5.Controls.Add(this.nudUndervoltageThresholdU2);
			this.groupBox5.Controls.Add(this.nudOvervoltageThresholdU2);
			this.groupBox5.Controls.Add(this.nudOvercurrentThresholdI2);
			this.groupBox5.Controls.Add(this.nudUndervoltageThresholdU3);
			this.groupBox5.Controls.Add(this.nudOvervoltageThresholdU3);
			this.groupBox5.Controls.Add(this.label12);
			this.groupBox5.Controls.Add(this.label11);
			this.groupBox5.Controls.Add(this.nudOvercurrentThresholdI3);
			this.groupBox5.Controls.Add(this.label10);
			this.groupBox5.Controls.Add(this.cbUnderVoltageThresholdEnable);
			this.groupBox5.Controls.Add(this.cbOverVoltageThresholdEnable);
			this.groupBox5.Controls.Add(this.cbOverCurrentThresholdEnable);
			this.groupBox5.Controls.Add(this.label22);
			this.groupBox5.Controls.Add(this.label23);
			this.groupBox5.Controls.Add(this.label24);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.comboIntervalPeak);
			this.groupBox6.Controls.Add(this.label14);
			this.groupBox6.Controls.Add(this.label15);
			this.groupBox6.Controls.Add(this.label16);
			this.groupBox6.Controls.Add(this.label25);
			this.groupBox6.Controls.Add(this.nudMinMaxValueResetInterval);
			this.groupBox6.Controls.Add(this.comboIntervalEnergy);
			this.groupBox6.Controls.Add(this.comboIntervalArithmeticMean);
			this.groupBox6.Controls.Add(this.cbMinMaxValueResetIntervalEnable);
			this.groupBox6.Controls.Add(this.label26);
			this.groupBox6.Controls.Add(this.label27);
			this.groupBox6.Controls.Add(this.label28);
			this.groupBox6.Controls.Add(this.label29);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// comboIntervalPeak
			// 
			this.comboIntervalPeak.FormattingEnabled = true;
			resources.ApplyResources(this.comboIntervalPeak, "comboIntervalPeak");
			this.comboIntervalPeak.Name = "comboIntervalPeak";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// nudMinMaxValueResetInterval
			// 
			this.nudMinMaxValueResetInterval.DecimalPlaces = 1;
			resources.ApplyResources(this.nudMinMaxValueResetInterval, "nudMinMaxValueResetInterval");
			this.nudMinMaxValueResetInterval.Name = "nudMinMaxValueResetInterval";
			// 
			// comboIntervalEnergy
			// 
			this.comboIntervalEnergy.FormattingEnabled = true;
			resources.ApplyResources(this.comboIntervalEnergy, "comboIntervalEnergy");
			this.comboIntervalEnergy.Name = "comboIntervalEnergy";
			// 
			// comboIntervalArithmeticMean
			// 
			this.comboIntervalArithmeticMean.FormattingEnabled = true;
			resources.ApplyResources(this.comboIntervalArithmeticMean, "comboIntervalArithmeticMean");
			this.comboIntervalArithmeticMean.Name = "comboIntervalArithmeticMean";
			// 
			// cbMinMaxValueResetIntervalEnable
			// 
			resources.ApplyResources(this.cbMinMaxValueResetIntervalEnable, "cbMinMaxValueResetIntervalEnable");
			this.cbMinMaxValueResetIntervalEnable.Name = "cbMinMaxValueResetIntervalEnable";
			this.cbMinMaxValueResetIntervalEnable.UseVisualStyleBackColor = true;
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.label26.Name = "label26";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.label28.Name = "label28";
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.nudTamperDetectCurrent);
			this.groupBox7.Controls.Add(this.label20);
			this.groupBox7.Controls.Add(this.label30);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.comboRogowskiType);
			this.groupBox8.Controls.Add(this.label6);
			this.groupBox8.Controls.Add(this.nudInternalResistance);
			this.groupBox8.Controls.Add(this.nudMutualInductance);
			this.groupBox8.Controls.Add(this.label43);
			this.groupBox8.Controls.Add(this.label45);
			this.groupBox8.Controls.Add(this.label47);
			this.groupBox8.Controls.Add(this.label46);
			resources.ApplyResources(this.groupBox8, "groupBox8");
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.TabStop = false;
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.label31);
			this.groupBox9.Controls.Add(this.label32);
			this.groupBox9.Controls.Add(this.lbUsefullDummyLabelForScrollbar);
			this.groupBox9.Controls.Add(this.comboShuntCurrent);
			this.groupBox9.Controls.Add(this.comboShuntVoltage);
			this.groupBox9.Controls.Add(this.label33);
			this.groupBox9.Controls.Add(this.label34);
			resources.ApplyResources(this.groupBox9, "groupBox9");
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.TabStop = false;
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.tbFullType);
			this.groupBox10.Controls.Add(this.label51);
			this.groupBox10.Controls.Add(this.btnCheckFirmware);
			this.groupBox10.Controls.Add(this.tbHardwareVersion);
			this.groupBox10.Controls.Add(this.label52);
			this.groupBox10.Controls.Add(this.tbFirmwareVersion);
			this.groupBox10.Controls.Add(this.label49);
			resources.ApplyResources(this.groupBox10, "groupBox10");
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.TabStop = false;
			// 
			// tbFullType
			// 
			resources.ApplyResources(this.tbFullType, "tbFullType");
			this.tbFullType.Name = "tbFullType";
			// 
			// label51
			// 
			resources.ApplyResources(this.label51, "label51");
			this.label51.Name = "label51";
			// 
			// btnCheckFirmware
			// 
			resources.ApplyResources(this.btnCheckFirmware, "btnCheckFirmware");
			this.btnCheckFirmware.Name = "btnCheckFirmware";
			this.btnCheckFirmware.UseVisualStyleBackColor = true;
			this.btnCheckFirmware.Click += new System.EventHandler(this.btnCheckFirmware_Click);
			// 
			// tbHardwareVersion
			// 
			resources.ApplyResources(this.tbHardwareVersion, "tbHardwareVersion");
			this.tbHardwareVersion.Name = "tbHardwareVersion";
			// 
			// label52
			// 
			resources.ApplyResources(this.label52, "label52");
			this.label52.Name = "label52";
			// 
			// tbFirmwareVersion
			// 
			resources.ApplyResources(this.tbFirmwareVersion, "tbFirmwareVersion");
			this.tbFirmwareVersion.Name = "tbFirmwareVersion";
			// 
			// label49
			// 
			resources.ApplyResources(this.label49, "label49");
			this.label49.Name = "label49";
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.label17);
			this.groupBox11.Controls.Add(this.nudNoLoadThresholdActivePower);
			this.groupBox11.Controls.Add(this.label18);
			this.groupBox11.Controls.Add(this.label37);
			this.groupBox11.Controls.Add(this.label19);
			this.groupBox11.Controls.Add(this.label36);
			this.groupBox11.Controls.Add(this.label35);
			this.groupBox11.Controls.Add(this.nudNoLoadThresholdReactivePower);
			this.groupBox11.Controls.Add(this.cbNoLoadThresholdApparentPowerEnable);
			this.groupBox11.Controls.Add(this.nudNoLoadThresholdApparentPower);
			this.groupBox11.Controls.Add(this.cbNoLoadThresholdReactivePowerEnable);
			this.groupBox11.Controls.Add(this.cbNoLoadThresholdActivePowerEnable);
			resources.ApplyResources(this.groupBox11, "groupBox11");
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.TabStop = false;
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// nudNoLoadThresholdActivePower
			// 
			this.nudNoLoadThresholdActivePower.DecimalPlaces = 3;
			resources.ApplyResources(this.nudNoLoadThresholdActivePower, "nudNoLoadThresholdActivePower");
			this.nudNoLoadThresholdActivePower.Name = "nudNoLoadThresholdActivePower";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// label37
			// 
			resources.ApplyResources(this.label37, "label37");
			this.label37.Name = "label37";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// label36
			// 
			resources.ApplyResources(this.label36, "label36");
			this.label36.Name = "label36";
			// 
			// label35
			// 
			resources.ApplyResources(this.label35, "label35");
			this.label35.Name = "label35";
			// 
			// nudNoLoadThresholdReactivePower
			// 
			this.nudNoLoadThresholdReactivePower.DecimalPlaces = 3;
			resources.ApplyResources(this.nudNoLoadThresholdReactivePower, "nudNoLoadThresholdReactivePower");
			this.nudNoLoadThresholdReactivePower.Name = "nudNoLoadThresholdReactivePower";
			// 
			// cbNoLoadThresholdApparentPowerEnable
			// 
			resources.ApplyResources(this.cbNoLoadThresholdApparentPowerEnable, "cbNoLoadThresholdApparentPowerEnable");
			this.cbNoLoadThresholdApparentPowerEnable.Name = "cbNoLoadThresholdApparentPowerEnable";
			this.cbNoLoadThresholdApparentPowerEnable.UseVisualStyleBackColor = true;
			// 
			// nudNoLoadThresholdApparentPower
			// 
			this.nudNoLoadThresholdApparentPower.DecimalPlaces = 3;
			resources.ApplyResources(this.nudNoLoadThresholdApparentPower, "nudNoLoadThresholdApparentPower");
			this.nudNoLoadThresholdApparentPower.Name = "nudNoLoadThresholdApparentPower";
			// 
			// cbNoLoadThresholdReactivePowerEnable
			// 
			resources.ApplyResources(this.cbNoLoadThresholdReactivePowerEnable, "cbNoLoadThresholdReactivePowerEnable");
			this.cbNoLoadThresholdReactivePowerEnable.Name = "cbNoLoadThresholdReactivePowerEnable";
			this.cbNoLoadThresholdReactivePowerEnable.UseVisualStyleBackColor = true;
			// 
			// cbNoLoadThresholdActivePowerEnable
			// 
			resources.ApplyResources(this.cbNoLoadThresholdActivePowerEnable, "cbNoLoadThresholdActivePowerEnable");
			this.cbNoLoadThresholdActivePowerEnable.Name = "cbNoLoadThresholdActivePowerEnable";
			this.cbNoLoadThresholdActivePowerEnable.UseVisualStyleBackColor = true;
			// 
			// WagoPMMTerminalContentControl
			// 
			this.Controls.Add(this.groupBox11);
			this.Controls.Add(this.groupBox10);
			this.Controls.Add(this.groupBox9);
			this.Controls.Add(this.groupBox8);
			this.Controls.Add(this.groupBox7);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "WagoPMMTerminalContentControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.nudCTI1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTI3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTI2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudUndervoltageThresholdU3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvervoltageThresholdU3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOvercurrentThresholdI3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTamperDetectCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCTIN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPrimaryVoltage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSecondaryVoltage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudInternalResistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMutualInductance)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMaxValueResetInterval)).EndInit();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.groupBox9.ResumeLayout(false);
			this.groupBox9.PerformLayout();
			this.groupBox10.ResumeLayout(false);
			this.groupBox10.PerformLayout();
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdActivePower)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdReactivePower)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNoLoadThresholdApparentPower)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
