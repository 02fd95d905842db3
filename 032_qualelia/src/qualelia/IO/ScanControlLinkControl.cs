/*
 * Edits a scanCONTROL link configuration and can query scanners through the main form's diagnose
 * provider. SetConfig copies an IOLinkInfo cast to ScanControlLinkInfo into the widgets, and
 * SaveConfig writes them back unless the link is read-only. The two buttons call
 * OnDiagnoseCommand, which clears m_devices and starts a provider command. AddDevice collects the
 * devices that come back, OnReport streams text into the status box, and HandleCommand runs on the
 * UI thread to open the search dialog or apply and show the first device. The Resolution property
 * and the sample handlers share m_bResolutionChanging to keep first sample plus sample count
 * within the selected resolution width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.IO
{
    public partial class ScanControlLinkControl : UserControl
    {
        /// <summary>
        /// Status and device-info box that the constructor puts in place of the designer's
        /// pnlStatus.
        /// </summary>
        ScanControlTextBox m_textBox;
        /// <summary>
        /// Width last applied by the Resolution setter or by cbResolution_SelectedIndexChanged.
        /// </summary>
        uint currentTargetResolution = 0;
        /// <summary>
        /// Set while code moves the sample spinners itself, so their ValueChanged handlers and the
        /// resolution combo handler return at once instead of re-checking or showing the error box.
        /// </summary>
        bool m_bResolutionChanging;
        /// <summary>
        /// Configuration being edited; null until SetConfig. SaveConfig and the target-information
        /// command do nothing while it is null or read-only.
        /// </summary>
        ScanControlLinkInfo m_linkInfo;
        /// <summary>
        /// Cleared by SetConfig whenever a different link is passed in.
        /// </summary>
        string m_startMessage = String.Empty;
        /// <summary>
        /// When true, the next OnReport call clears it and throws, which ends that report with an
        /// exception.
        /// </summary>
        bool aborted = false;
        /// <summary>
        /// Devices found by the current command. OnDiagnoseCommand empties the list, AddDevice
        /// fills it, and HandleCommand and OpenSearchDlg read it.
        /// </summary>
        List<CScanControlTargetInformation> m_devices;
        /// <summary>
        /// True from the start of OnDiagnoseCommand until HandleCommand's finally block, so a
        /// second button press during a running command is ignored.
        /// </summary>
        private bool m_bReading;
        /// <summary>
        /// Marks a command that could not run or whose provider call returned false; HandleCommand
        /// then only blanks the status box and opens no dialog. It is reset in the same finally
        /// block as m_bReading.
        /// </summary>
        private bool m_bNoDevices;

        /// <summary>
        /// Lets OpenSearchDlg re-invoke itself on the UI thread with its boxed link id.
        /// </summary>
        private delegate void OpenSearchDlgDelegate(object startLinkId);

        public ScanControlLinkControl()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // The designer panel only marks the place: the text box takes its dock, location and
            // size, and the panel is then removed and disposed.
            m_textBox = new ScanControlTextBox();
            m_textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right; 
            m_textBox.Dock = pnlStatus.Dock;
            m_textBox.ReadOnly = true;
            m_textBox.BackColor = Color.White;
            m_textBox.Location = pnlStatus.Location;
            m_textBox.Size = pnlStatus.Size;
            Controls.Remove(pnlStatus);
            Controls.Add(m_textBox);
            m_textBox.BringToFront();
            pnlStatus.Dispose();

            ckFlipPosition.Checked = false;
            ckFlipDistance.Checked = false;

            // AdaptForScannerType is called directly so that the resolution and resample lists
            // exist before any configuration is loaded.
            cbScannerType.DataSource = Enum.GetValues(typeof(ScanControlTypes));
            cbScannerType.SelectedItem = ScanControlTypes.scanCONTROL2002;
            AdaptForScannerType(ScanControlTypes.scanCONTROL2002);
            // Each read of FilterTypes returns a new array, so the two filter combos get separate
            // data sources and keep separate selections.
            cbFilterMedian.DataSource = FilterTypes;
            cbFilterMedian.SelectedIndex = 0;
            cbFilterAverage.DataSource = FilterTypes;
            cbFilterAverage.SelectedIndex = 0;

            m_devices = new List<CScanControlTargetInformation>();

            cbLaserPower.DataSource = LaserPowerTypes;
            // Index 2 is the third entry of LaserPowerTypes, the full-power item.
            cbLaserPower.SelectedIndex = 2;
            ckPulsedLaser.Checked = false;

            // The handlers are called directly so that enabled states and the nrSamples minimum
            // match the initial checkbox states, even though no CheckedChanged event has fired
            // yet.
            ckEnableScanField_CheckedChanged(ckEnableScanField, null);
            ckEnableThreshold_CheckedChanged(ckEnableThreshold, null);
            ckSetLaserPower_CheckedChanged(ckSetLaserPower, null);
            ckRecordFullData_CheckedChanged(ckRecordFullData, null);

            m_bResolutionChanging = false;

            m_bReading = false;
            m_bNoDevices = false;
        }
       

        /// <summary>
        /// Display names for the filter combos. The position of each entry is the FilterModes value
        /// that SaveConfig casts from SelectedIndex, so the order must match that enum.
        /// </summary>
        string[] FilterTypes
        {
            get
            {
                return new string[] { Local.GetString("ScanControlFilterOff"), 
                                      Local.GetString("ScanControlFilterRange3"), 
                                      Local.GetString("ScanControlFilterRange5"),
                                      Local.GetString("ScanControlFilterRange7") };
            }
        }

        /// <summary>
        /// Display names for laser power. The position is the LaserModes value, which SaveConfig
        /// casts and DisplayDeviceInfo uses as an index.
        /// </summary>
        string[] LaserPowerTypes
        {
            get
            {
                return new string[] { Local.GetString("ScanControlLaserOff"), 
                                      Local.GetString("ScanControlLaserHalf"), 
                                      Local.GetString("ScanControlLaserFull") };
            }
        }


        /// <summary>
        /// Rebuilds the resolution items for the type, then binds the resample modes for the type's
        /// resolution index. The previous resample index is kept, starting at 0 when the combo was
        /// empty.
        /// </summary>
        void AdaptForScannerType(ScanControlTypes type)
        {
            List<uint> ress = ScanControlLinkInfo.GetResolutions(type);
            AdaptResolutions(ress, type);
            int resIndx = ScanControlLinkInfo.GetResolutionsIndex(type);
            int oldIndx = 0;
            if (cbResample.Items.Count > 0)
                oldIndx = cbResample.SelectedIndex;
            cbResample.DataSource = ScanControlLinkInfo.GetResampleModes(resIndx);
            cbResample.SelectedIndex = oldIndx;
        }

        /// <summary>
        /// Returns the control itself so that callers can place it in a container.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get
            {
                return this;
            }
        }

        

        /// <summary>
        /// Reads the current width before clearing the items, rebuilds one "width x Z" string per
        /// width, and writes the width back. If the old width is not in the new list, the
        /// Resolution setter falls back to the first item.
        /// </summary>
        private void AdaptResolutions(List<uint> newResolutions, ScanControlTypes device)
        {
            uint oldRes = Resolution;
            cbResolution.Items.Clear();
            foreach (uint res in newResolutions)
            {
                string item = String.Format("{0}x{1}", res, CScanControlTargetInformation.GetZResolution(res, device));
                cbResolution.Items.Add(item);
            }
            Resolution = oldRes;
        }

        /// <summary>
        /// Selected horizontal resolution, taken as the number before 'x' in the selected item
        /// string.
        /// </summary>
        private uint Resolution
        {
            get
            {
                // An empty list gives 0, which callers then use as the sample limit.
                if (cbResolution.Items.Count == 0)
                    return 0;

                string[] res = ((string)cbResolution.SelectedItem).Split('x');
                uint sel = 0;
                uint.TryParse(res[0], out sel);
                return sel;
            }
            set
            {
                // Builds the exact item text for the current scanner type, because the combo holds
                // formatted strings and not numbers.
                string correctRes = String.Format("{0}x{1}", value, CScanControlTargetInformation.GetZResolution(value, (ScanControlTypes)cbScannerType.SelectedItem));
                // Fallback path: the first item is selected. The width used for clamping comes
                // from the current selection when there is one, otherwise from that first item.
                if (!cbResolution.Items.Contains(correctRes))
                {
                    if (cbResolution.Items.Count == 0)
                        return;
                    correctRes = (string)cbResolution.Items[0];
                    if (cbResolution.SelectedItem != null)
                        uint.TryParse(((string)cbResolution.SelectedItem).Split('x')[0], out value);
                    else
                        uint.TryParse(correctRes.Split('x')[0], out value);
                }

                // The flag suppresses CheckResolutionChange while these values are lowered. Values
                // are changed before each Maximum is lowered.
                m_bResolutionChanging = true;
                // Example with value 640, first sample 700 and sample count 1280: first becomes 0
                // and its maximum 640; then 1280 + 0 > 640, so the count becomes 640 and its
                // maximum 640.
                if (nrSamplesFromFirst.Value > value)
                    nrSamplesFromFirst.Value = 0;
                nrSamplesFromFirst.Maximum = value;

                if (nrSamples.Value + nrSamplesFromFirst.Value > value)
                    nrSamples.Value = value - nrSamplesFromFirst.Value;
                nrSamples.Maximum = value;

                cbResolution.SelectedItem = correctRes;
                currentTargetResolution = value;
                m_bResolutionChanging = false;
            }

        }

        private void EnableScanFieldSpinControls(bool bEnable)
        {
            spWorkspaceMaxWidth.Enabled = bEnable;
            spWorkspaceMinWidth.Enabled = bEnable;
            spWorkspaceMaxHeight.Enabled = bEnable;
            spWorkspaceMinHeight.Enabled = bEnable;
        }


        /// <summary>
        /// Sets the lowest allowed sample count: 4 + 2 = 6 when full data is recorded, 4 + 4 = 8
        /// otherwise.
        /// </summary>
        private void AdaptFirstSample(bool a)
        {
            int lowVal = 4 + (a ? 2 : 4);
            nrSamples.Minimum = lowVal;
        }

        /// <summary>
        /// The four scan-field spinners are editable only while the scan field is enabled.
        /// </summary>
        private void ckEnableScanField_CheckedChanged(object sender, EventArgs e)
        {
            EnableScanFieldSpinControls(ckEnableScanField.Checked);
        }

        private void ckEnableThreshold_CheckedChanged(object sender, EventArgs e)
        {
            EnableThresholdControls(ckEnableThreshold.Checked);
        }

        /// <summary>
        /// The threshold value and the automatic-threshold box are editable only while the
        /// threshold is enabled.
        /// </summary>
        private void EnableThresholdControls(bool bEnable)
        {
            spThreshold.Enabled = bEnable;
            ckAutomaticThreshold.Enabled = bEnable;
        }

        private void ckSetLaserPower_CheckedChanged(object sender, EventArgs e)
        {
            EnableLaserPowerControls(ckSetLaserPower.Checked);
        }

        /// <summary>
        /// The power level and the pulsed option are editable only while setting laser power is
        /// enabled.
        /// </summary>
        private void EnableLaserPowerControls(bool bEnable)
        {
            cbLaserPower.Enabled = bEnable;
            ckPulsedLaser.Enabled = bEnable;
        }

        // Functions to support Diagnostics
        public void DoCommands(IDiagnoseProvider prov, List<DiagnoseRequest> reqs, ref int count)
        {
        }

        public void CommandsAreReady(object[] sender)
        {
           
        }

        /// <summary>
        /// Loads a link into the widgets. The text box and start message are cleared only when the
        /// incoming object differs from the one held, so reloading the same link keeps earlier
        /// output.
        /// </summary>
        public void SetConfig(IOLinkInfo lk)
        {
            if (m_linkInfo != lk)
            {
                m_startMessage = string.Empty;
                m_textBox.Clear();
            }

            m_linkInfo = lk as ScanControlLinkInfo;

            tbIPAddress.Text = m_linkInfo.Address;
            NumericUpDownHelper.SetIntValue(spConnectionTimeout, m_linkInfo.ConnectionTimeout);
            // The lists for the link's scanner type must exist before the type is selected and the
            // resolution is restored.
            AdaptForScannerType(m_linkInfo.ScannerType);
            cbScannerType.SelectedItem = m_linkInfo.ScannerType;
            // Setting the resolution before the sample spinners sets their maximums before their
            // stored values are loaded.
            Resolution = m_linkInfo.Resolution;
            NumericUpDownHelper.SetIntValue(spShutterOpen, (Int32)m_linkInfo.ShutterTime);
            NumericUpDownHelper.SetIntValue(spSampleTime, (Int32)m_linkInfo.UpdateTime);
            ckAutomaticTime.Checked = m_linkInfo.AutomaticTime;

            ckFlipDistance.Checked = m_linkInfo.FlipDistance;
            ckFlipPosition.Checked = m_linkInfo.FlipPosition;
            ckRecordFullData.Checked = m_linkInfo.RecordFullData;

            // Called explicitly because CheckedChanged fires only when the value actually changes,
            // and the nrSamples minimum must be right before the count is set.
            ckRecordFullData_CheckedChanged(ckRecordFullData, null);
            NumericUpDownHelper.SetIntValue(nrSamples, (Int32)m_linkInfo.SamplesToHandle);
            NumericUpDownHelper.SetIntValue(nrSamplesFromFirst, (Int32)m_linkInfo.StartSample);

            cbResample.SelectedIndex = (Int32)m_linkInfo.Resample;
            cbFilterAverage.SelectedIndex = (Int32)m_linkInfo.AverageFilter;
            cbFilterMedian.SelectedIndex = (Int32)m_linkInfo.MedianFilter;

            ckEnableScanField.Checked = m_linkInfo.WorkspaceActive;
            // Spinners hold edges, the link holds start and size. For example, X start 10 and size
            // 50 give minimum 10 and maximum 60.
            NumericUpDownHelper.SetDecimalValue(spWorkspaceMinWidth, (Decimal)m_linkInfo.WorkspaceXStart);
            NumericUpDownHelper.SetDecimalValue(spWorkspaceMaxWidth, (Decimal)(m_linkInfo.WorkspaceXStart + m_linkInfo.WorkspaceXSize));
            NumericUpDownHelper.SetDecimalValue(spWorkspaceMinHeight, (Decimal)m_linkInfo.WorkspaceZStart);
            NumericUpDownHelper.SetDecimalValue(spWorkspaceMaxHeight, (Decimal)(m_linkInfo.WorkspaceZStart + m_linkInfo.WorkspaceZSize));

            ckEnableThreshold.Checked = m_linkInfo.ThresholdActive;
            ckAutomaticThreshold.Checked = m_linkInfo.AutomaticThreshold;
            NumericUpDownHelper.SetIntValue(spThreshold, (Int32)m_linkInfo.Threshold);
            // Called explicitly so the enabled state follows the loaded value even when the
            // checkbox did not change.
            ckEnableThreshold_CheckedChanged(ckEnableThreshold, null);

            ckSetLaserPower.Checked = m_linkInfo.SetLaserPower;
            ckSetLaserPower_CheckedChanged(ckSetLaserPower, null);
            cbLaserPower.SelectedIndex = (Int32)m_linkInfo.LaserPower;
            ckPulsedLaser.Checked = m_linkInfo.LaserPulsed;
        }

        /// <summary>
        /// Writes the widgets back into the link; this is skipped when there is no link or the link
        /// is read-only.
        /// </summary>
        public void SaveConfig()
        {
            if (m_linkInfo == null || m_linkInfo.IsReadOnly)
                return;

            m_linkInfo.Address = tbIPAddress.Text;
            m_linkInfo.ConnectionTimeout = (Int32)spConnectionTimeout.Value;
            m_linkInfo.ScannerType = (ScanControlTypes)cbScannerType.SelectedItem;

            // Stores only the width parsed from the combo text.
            m_linkInfo.Resolution = Resolution;
            
            m_linkInfo.ShutterTime = (UInt32)spShutterOpen.Value;
            m_linkInfo.UpdateTime = (UInt32)spSampleTime.Value;
            m_linkInfo.AutomaticTime = ckAutomaticTime.Checked;

            m_linkInfo.FlipDistance = ckFlipDistance.Checked;
            m_linkInfo.FlipPosition = ckFlipPosition.Checked;
            m_linkInfo.RecordFullData = ckRecordFullData.Checked;

            m_linkInfo.StartSample = (UInt32)nrSamplesFromFirst.Value;
            m_linkInfo.SamplesToHandle = (UInt32)nrSamples.Value;
            // Combo indices become enum values, which relies on each list being in enum order.
            m_linkInfo.Resample = (ResampleModes)cbResample.SelectedIndex;
            m_linkInfo.AverageFilter = (FilterModes)cbFilterAverage.SelectedIndex;
            m_linkInfo.MedianFilter = (FilterModes)cbFilterMedian.SelectedIndex;
            
            m_linkInfo.WorkspaceActive = ckEnableScanField.Checked;
            m_linkInfo.WorkspaceXStart = (double)(double)spWorkspaceMinWidth.Value;
            // Size is maximum minus minimum. For example, 60 - 10 = 50, the reverse of SetConfig.
            m_linkInfo.WorkspaceXSize = (double)(double)(spWorkspaceMaxWidth.Value - spWorkspaceMinWidth.Value);
            m_linkInfo.WorkspaceZStart = (double)(double)spWorkspaceMinHeight.Value;
            m_linkInfo.WorkspaceZSize = (double)(double)(spWorkspaceMaxHeight.Value - spWorkspaceMinHeight.Value);

            m_linkInfo.ThresholdActive = ckEnableThreshold.Checked;
            m_linkInfo.Threshold = (UInt32)spThreshold.Value;
            m_linkInfo.AutomaticThreshold = ckAutomaticThreshold.Checked;

            m_linkInfo.SetLaserPower = ckSetLaserPower.Checked;
            m_linkInfo.LaserPower = (LaserModes)cbLaserPower.SelectedIndex;
            m_linkInfo.LaserPulsed = ckPulsedLaser.Checked;
        }

        /// <summary>
        /// Locks or unlocks every editor and both buttons. Leaving read-only enables the laser and
        /// threshold sub-controls whatever their enable checkboxes say.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            tbIPAddress.ReadOnly = readOnly;
            spConnectionTimeout.SetReadOnly(readOnly, 1);
            cbScannerType.Enabled = !readOnly;
            cbResolution.Enabled = !readOnly;
            spShutterOpen.SetReadOnly(readOnly, 10);
            spSampleTime.SetReadOnly(readOnly, 10);
            ckAutomaticTime.Enabled = !readOnly;
            ckRecordFullData.Enabled = !readOnly;
            ckFlipDistance.Enabled = !readOnly;
            ckFlipPosition.Enabled = !readOnly;
            
            nrSamples.SetReadOnly(readOnly, 4);
            nrSamplesFromFirst.SetReadOnly(readOnly, 4);
            cbResample.Enabled = !readOnly;
            cbFilterMedian.Enabled = !readOnly;
            cbFilterAverage.Enabled = !readOnly;
            ckEnableScanField.Enabled = !readOnly;
            spWorkspaceMinWidth.SetReadOnly(readOnly, 1);
            spWorkspaceMaxWidth.SetReadOnly(readOnly, 1);
            spWorkspaceMinHeight.SetReadOnly(readOnly, 1);
            spWorkspaceMaxHeight.SetReadOnly(readOnly, 1);

            ckEnableThreshold.Enabled = !readOnly;
            ckAutomaticThreshold.Enabled = !readOnly;
            spThreshold.SetReadOnly(readOnly, 1);

            ckSetLaserPower.Enabled = !readOnly;
            cbLaserPower.Enabled = !readOnly;
            ckPulsedLaser.Enabled = !readOnly;
            
            btReadProperties.Enabled = !readOnly;
            btSearch.Enabled = !readOnly;
        }


        /// <summary>
        /// Completes a command on the UI thread. When called from another thread it re-enters
        /// through Invoke and returns; if that Invoke throws, the exception is dropped and the
        /// method goes on in the calling thread.
        /// </summary>
        public void HandleCommand(DiagCommandType cmd)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action<DiagCommandType>(this.HandleCommand), cmd);
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Undoes the wait cursors that OnDiagnoseCommand sets for interactive commands.
                MainForm.Instance.Cursor = Cursors.Default;
                m_textBox.Cursor = Cursors.Default;
                if (m_bNoDevices)
                {
                    m_textBox.Text = String.Empty;
                }
                else if (m_devices.Count > 0)
                {
                    if (cmd == DiagCommandType.ScanControlSearchDevices)
                    {
                        // search done go to result dialog
                        uint started = 0;
                        if (m_linkInfo != null)
                        {
                            started = m_linkInfo.ScannerLinkId;
                        }
                        // Opening the dialog through the thread pool lets this method return and
                        // reset its flags first. OpenSearchDlg then invokes itself back onto the
                        // UI thread to show the modal dialog.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(OpenSearchDlg), started);
                    }
                    if (cmd == DiagCommandType.ScanControlTargetInformation)
                    {
                        if (m_devices.Count > 0)
                        {
                            // A target-information read fills one device; its settings go into the
                            // widgets and its details go into the status box.
                            AdaptScanControlSettings(m_devices[0]);
                            DisplayDeviceInfo(m_devices[0]);
                        }
                    }
                }
                else
                {
                    // No devices without a failure flag: the status box shows the message, and
                    // OpenSearchDlg then shows the warning box because the list is empty.
                    m_textBox.Text = Local.GetString("ScanControlNoDevices");
                    uint started = 0;
                    if (!m_bNoDevices)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(OpenSearchDlg), started);
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Reset on every path, including the early exit in catch, so the next command can
                // start.
                m_bReading = false;
                m_bNoDevices = false;
            }
        }

        /// <summary>
        /// Shows the device picker, started at the given link id, and applies the chosen device
        /// when the user confirms. With an empty list it shows a warning instead.
        /// </summary>
        private void OpenSearchDlg(object startLinkId)
        {
            if (InvokeRequired)
            {
                Invoke(new OpenSearchDlgDelegate(OpenSearchDlg), startLinkId);
                return;
            }

            if (m_devices.Count > 0)
            {
                // The cast needs a boxed uint, which both callers in HandleCommand supply.
                using (ScanControlSearchDlg sDlg = new ScanControlSearchDlg((uint)startLinkId))
                {
                    sDlg.DeviceInformation = m_devices;
                    if (sDlg.ShowDialog(this) == DialogResult.OK)
                        AdaptScanControlSettings(sDlg.SelectedDevice);
                }
            }
            else
                MessageBox.Show(this, Local.GetString("ScanControlNoDevices"), Local.GetString("ScanControlCapNoDevices"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }


        /// <summary>
        /// Copies a device's reported settings into the widgets; null is ignored.
        /// </summary>
        private void AdaptScanControlSettings(CScanControlTargetInformation info)
        {
            if (info == null)
                return;

            // The type comes first so that the resample list matches, then the device's own
            // resolution list replaces the type's list before its active resolution is selected.
            AdaptForScannerType(info.scanCONTROLType);

            cbScannerType.SelectedItem = info.scanCONTROLType;
            AdaptResolutions(info.Resolutions, info.scanCONTROLType);
            Resolution = info.ActiveResolution;

            ckFlipDistance.Checked = info.FlipDistance;
            ckFlipPosition.Checked = info.FlipPosition;

            // Values outside the spinners' 10 to 40000 range make NumericUpDown throw; the
            // exception is dropped, leaving both spinners as they were when the first assignment
            // fails.
            try
            {
                spShutterOpen.Value = (Decimal)info.ShutterTime;
                spSampleTime.Value = (Decimal)info.UpdateTime;
            }
            catch (Exception) { }
            ckAutomaticTime.Checked = info.AutomaticShutterTime;
            tbIPAddress.Text = info.TargetIp;

            cbLaserPower.SelectedIndex = (Int32)info.LaserPower;
            ckPulsedLaser.Checked = info.LaserPulsed;

            spWorkspaceMinWidth.Value = (Decimal)info.MeasuringFieldXStartPercent;
            spWorkspaceMaxWidth.Value = (Decimal)(info.MeasuringFieldXStartPercent + info.MeasuringFieldXSizePercent);
            spWorkspaceMinHeight.Value = (Decimal)info.MeasuringFieldZStartPercent;
            spWorkspaceMaxHeight.Value = (Decimal)(info.MeasuringFieldZStartPercent + info.MeasuringFieldZSizePercent);
            ckEnableScanField.Checked = info.MeasuringFieldActive;

            cbResample.SelectedIndex = (Int32)info.Resample;
            cbFilterMedian.SelectedIndex = (Int32)info.MedianFilter;
            cbFilterAverage.SelectedIndex = (Int32)info.AverageFilter;

            spThreshold.Value = (Decimal)info.Threshold;
            ckAutomaticThreshold.Checked = info.AutomaticThreshold;
        }

        /// <summary>
        /// Builds a small RTF document for the status box: \b and \b0 switch bold on and off, and
        /// \par ends each line.
        /// </summary>
        private void DisplayDeviceInfo(CScanControlTargetInformation info)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"{\rtf1\ansi");
            sb.Append(@"\b ");
            sb.Append(Local.GetString("ScanControlDevType", info.DeviceName, info.scanCONTROLType, info.TargetIp));
            sb.AppendLine(@"\par");
            sb.Append(@"\b0 ");
            sb.Append(Local.GetString("ScanControlDevInfo", info.SerialNumber, info.DspVersion, info.FpgaVersion1, info.FpgaVersion2));
            sb.AppendLine(@"\par");
            sb.AppendLine(@"\par");
            sb.Append(Local.GetString("ScanControlLaserMode", LaserPowerTypes[(int)info.LaserPower]));
            if (info.LaserPulsed) sb.Append(" (" + Local.GetString("ScanControlLaserPulsed") + ")");
            sb.AppendLine(@"\par");
            // The first value goes through unchanged, the second subtracts 273.15, the Kelvin to
            // Celsius offset. For example, 300 gives 26.85.
            sb.Append(Local.GetString("ScanControlTemperature", info.CurrentTemperature, info.CurrentTemperature - 273.15F));
            sb.AppendLine(@"\par");

            int resIndex = ScanControlLinkInfo.GetResolutionsIndex(info.scanCONTROLType);
            sb.Append(Local.GetString("ScanControlSampling", info.ActiveResolution));
            sb.AppendLine(@"\par");
            // The resample name is looked up in the list for the type's resolution index, using
            // the enum value as position.
            sb.Append(Local.GetString("ScanControlResampling", ScanControlLinkInfo.GetResampleModes(resIndex)[(int)info.Resample]));
            sb.AppendLine(@"\par");
            // Filter settings are listed only when resampling is on.
            if (info.Resample != ResampleModes.ResampleOff)
            {
                sb.Append(Local.GetString("ScanControlFilter", FilterTypes[(int)info.MedianFilter], FilterTypes[(int)info.AverageFilter]));
                sb.AppendLine(@"\par");
            }

            if (info.MeasuringFieldActive)
                sb.Append(Local.GetString("ScanControlMeasurementField", info.MeasuringFieldXStartPercent, info.MeasuringFieldXStartPercent + info.MeasuringFieldXSizePercent,
                                                            info.MeasuringFieldZStartPercent, info.MeasuringFieldZStartPercent + info.MeasuringFieldZSizePercent));
            else
                sb.Append(Local.GetString("ScanControlMeasurementFieldInactive"));
            sb.AppendLine(@"\par");
            sb.AppendLine("}");
            m_textBox.Rtf = sb.ToString();
        }

        /// <summary>
        /// Collects results during a command; any argument that is not a
        /// CScanControlTargetInformation is ignored.
        /// </summary>
        public void AddDevice(string sender, object args)
        {
            if (args is CScanControlTargetInformation)
            {
                m_devices.Add((CScanControlTargetInformation)args);
            }
        }

        /// <summary>
        /// Appends a report line to the status box. Off the UI thread it re-posts itself with
        /// BeginInvoke, so the caller does not wait for the UI.
        /// </summary>
        public void OnReport(qualeliaMessageType message, String report, bool newLine)
        {
            // The throw happens on the reporting thread, before any marshaling, and clearing the
            // flag first lets later reports through.
            if (aborted)
            {
                aborted = false;
                throw new Exception("Aborted by user");
            }
            if (!this.InvokeRequired)
            {
                m_textBox.AddItem(message, report, newLine);
                return;
            }
            this.BeginInvoke(new Action<qualeliaMessageType, string, bool>(OnReport), message, report, newLine);
            return;
        }

        /// <summary>
        /// Starts a search or target read. Only one command runs at a time, and m_devices is
        /// emptied so that only results from this command are seen.
        /// </summary>
        public void OnDiagnoseCommand(DiagCommandType commandType, bool needsSave, IQualeliaCallback2 callback = null)
        {
            if (m_bReading)
                return;

            m_bReading = true;

            m_devices.Clear();
            
            // With no callback given, the command is treated as interactive: a CallbackDialog is
            // built, and the cursors and text box are prepared.
            bool unresolved = callback == null;
            if (callback == null) callback = new CallbackDialog(this, commandType);

            IDiagnoseProvider3 prov = MainForm.Instance.GetDiagnoseProvider(needsSave) as IDiagnoseProvider3;
            // Every early exit calls callback.Finished(). When DoCommandEx returns true, this
            // method does not call Finished itself.
            if (prov == null)
            {
                m_bNoDevices = true;
                callback.Finished();
                return;
            }

            if (unresolved)
            {
                MainForm.Instance.Cursor = Cursors.WaitCursor;
                m_textBox.Cursor = Cursors.WaitCursor;
                m_textBox.Clear();
            }

            try
            {
                bool bRes = false;

                if (commandType == DiagCommandType.ScanControlSearchDevices)
                {
                    // The search uses link id -1, while the target read uses the link's
                    // ScannerLinkId.
                    CScanControlInformationRequestArgs args
                        = new CScanControlInformationRequestArgs((long)-1, callback);
                    // The provider's result is unboxed to bool; false marks the command as failed
                    // through bRes.
                    bRes = !(bool)(prov.DoCommandEx(commandType, args));
                }
                else if (commandType == DiagCommandType.ScanControlTargetInformation)
                {
                    // A missing or read-only link finishes without setting m_bNoDevices, so
                    // HandleCommand goes on to its device-count checks.
                    if ((m_linkInfo == null) || m_linkInfo.IsReadOnly)
                    {
                        callback.Finished();
                        return;
                    }
                    CScanControlInformationRequestArgs args
                        = new CScanControlInformationRequestArgs((long)m_linkInfo.ScannerLinkId, callback);
                    bRes = !(bool)(prov.DoCommandEx(commandType, args));
                }
                else
                {
                    m_bNoDevices = true;
                    callback.Finished();
                }

                if (bRes)
                {
                    m_bNoDevices = true;
                    callback.Finished();
                }
            }
            catch (Exception ex)
            {
                // Provider exceptions are shown through the callback as error text, and the
                // command is finished.
                callback.Report(qualeliaMessageType.Error, ex.Message, false);
                callback.Finished();
            }
        }

        private void btSearch_Click(object sender, EventArgs e)
        {
            OnDiagnoseCommand(DiagCommandType.ScanControlSearchDevices, true, null);
        }

        private void btReadProperties_Click(object sender, EventArgs e)
        {
            // Saving first puts the current edits into m_linkInfo before the target read uses its
            // ScannerLinkId.
            SaveConfig();
            OnDiagnoseCommand(DiagCommandType.ScanControlTargetInformation, true, null);
        }

        private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Resolution setter already clamps and sets maximums itself.
            if (m_bResolutionChanging)
                return;

            uint res = Resolution;
            // Computed before the maximums change. For example, with an old maximum of 640, first
            // 0 and count 640 the range is full; switching to 1280 stretches the count to 1280.
            bool atMaximum = nrSamples.Value + nrSamplesFromFirst.Value >= nrSamples.Maximum;
            if (nrSamplesFromFirst.Value > res)
                nrSamplesFromFirst.Value = 0;
            nrSamplesFromFirst.Maximum = res;
            // Unlike the setter, these value changes fire the sample handlers, and the check
            // passes because Resolution already returns the new width.
            if (nrSamples.Value + nrSamplesFromFirst.Value > res)
                nrSamples.Value = res - nrSamplesFromFirst.Value;
            nrSamples.Maximum = res;
            if (atMaximum)
                nrSamples.Value = res - nrSamplesFromFirst.Value;
            currentTargetResolution = res;
        }

        /// <summary>
        /// A new scanner type rebuilds the resolution and resample lists for that type.
        /// </summary>
        private void cbScannerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdaptForScannerType((ScanControlTypes)cbScannerType.SelectedItem);
        }

        /// <summary>
        /// Full-data recording changes the lowest allowed sample count.
        /// </summary>
        private void ckRecordFullData_CheckedChanged(object sender, EventArgs e)
        {
            AdaptFirstSample(ckRecordFullData.Checked);
        }

        /// <summary>
        /// Skipped while code adjusts the spinners; user edits are checked against the resolution.
        /// </summary>
        private void nrSamples_ValueChanged(object sender, EventArgs e)
        {
            if (m_bResolutionChanging)
                return;
            CheckResolutionChange();

        }

        private void nrSamplesFromFirst_ValueChanged(object sender, EventArgs e)
        {
            if (m_bResolutionChanging)
                return;
            CheckResolutionChange();
        }

        /// <summary>
        /// Enforces first sample + count &lt;= resolution by moving the first sample down. For
        /// example, resolution 640, count 600 and first 100 give 700 &gt; 640, so first becomes 40.
        /// </summary>
        private void CheckResolutionChange()
        {
            if (nrSamples.Value + nrSamplesFromFirst.Value > Resolution)
            {
                // The flag keeps the corrective value change from re-entering this check.
                m_bResolutionChanging = true;
                MessageBox.Show("Number of samples from first sample onwards must not exceed selected resolution",
                                "scanCONTROL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                nrSamplesFromFirst.Value = Resolution - nrSamples.Value;
                m_bResolutionChanging = false;
            }
        }
    }
}
