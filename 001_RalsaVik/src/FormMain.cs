using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RalsaVik
{
    public class FormMain : Form
    {
        private readonly RalsaVik _ucoefpe = new RalsaVik();

        private string _focusPicName;
        private string _mousePicName;

        private int _userInputSuspendDepth;
        private bool _unsavedChangesExist;
        private string _originalFileVersion;
        private readonly bool _startedByPda;
        private string _savedEncoderFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMain"/> class
        /// </summary>
        /// <param name="bStartedByPda">started by pda flag</param>
        public FormMain(bool bStartedByPda)
        {
            _startedByPda = bStartedByPda;

            InitializeComponent();
            this.Icon = Properties.Resources.EPFE;
        }

        /// <summary>
        /// Handles the Load event of the FormMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void FormMain_Load(object sender, System.EventArgs e)
        {
            Properties.Resources.ResourceManager.IgnoreCase = true;
            SuspendUserInput();
            InitializeDataAndLayout();
            for (int i = 1; i <= 32; i++)
                cmbMode6Resolution.Items.Add($"{i} bit{(i == 1 ? "" : "s")}");
            for (int i = 1; i <= 32; i++)
                cmbMode5Break.Items.Add($"{5.12 * i:F02} µs");
            for (int i = 1; i <= 34; i++)
                cmbMode6Clock.Items.Add($"{2.56 * i:F02} µs");

            cmbIncExpertDetectionLevel.Items.Add("1.0 V");
            cmbIncExpertDetectionLevel.Items.Add("1.2 V");
            cmbIncExpertDetectionLevel.Items.Add("2.4 V");
            cmbIncExpertDetectionLevel.Items.Add("5.0 V");

            cmbIncExpertDebounceFilterMode.Items.Add("Off");
            cmbIncExpertDebounceFilterMode.Items.Add("Stretch rising edge");
            cmbIncExpertDebounceFilterMode.Items.Add("Stretch falling edge");
            cmbIncExpertDebounceFilterMode.Items.Add("Stretch both edges");
            cmbIncExpertDebounceFilterMode.Items.Add("Delay both edges");

            labelHelp.BackColor = Color.Transparent;
            labelHelp.Parent = pictureBoxHelp;
            labelHelp.Dock = DockStyle.Bottom;
            RestoreUserInput();

            // edit file from PDA with help of commandline argument
            if (!string.IsNullOrEmpty(FileToLoad))
                OpenFile(FileToLoad, FilePath);
            else if (!string.IsNullOrEmpty(FilePath))
            {
                _ucoefpe.FilePath = FilePath;
            }
        }

        /// <summary>
        /// Initializes the data and layout.
        /// </summary>
        private void InitializeDataAndLayout()
        {
            _ucoefpe.Uninitialize();
            _ucoefpe.Initialize();
            statusLabel.Text = "";
            ResetHelpPicture();
            buttonSave.Enabled = false;
            buttonSave.Visible = true;

            // step 2: Device common parameters
            rbEncoderIncremental.Checked = true;
            buttonNext2.Visible = true;
            buttonNext3.Visible = true;
            buttonNextAbs4.Visible = true;
            ChangeActivePanel(null, buttonNext2, null, panelDeviceCommon);
            ReadGeneralInfo();

            panelVendorAndDeviceName.Enabled = true;

            // step 3: Encoder Type
            panelEncoderType.Visible = false;

            // step 4: Parameters of Incremental or Absolute
            panelInc.Visible = false;
            panelAbs.Visible = false;
            ChangeActivePanel(null, null, null, panelIncWizard);
            cbExpertMode.Enabled = true;
            cbExpertMode.Checked = false;

            ChangeActivePanel(null, null, null, panelAbsMasterSlave3);
            panelAbsDetails4.Visible = false;
            rbAbsMaster.Checked = true;

            tbVendorName.Focus();
            UnsavedChangesExist = false;
        }

        /// <summary>
        /// Path to file when a file was saved. Filled by pda class through FormMain class.
        /// </summary>
        /// <value>The saved encoder file.</value>
        public string SavedEncoderFile
        {
            get { return _savedEncoderFile; }
        }

        /// <summary>
        /// Gets or sets the file to load.
        /// When pda is used here is filename including path
        /// </summary>
        /// <value>The file to load.</value>
        public string FileToLoad { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Sets the help picture defined by picture name, typically from Funcbutton tag property
        /// </summary>
        /// <param name="control"></param>
        private void SetFocusHelpPicture(Control control)
        {
            if (!(control?.Tag is string picName))
                return;

            _focusPicName = picName;
            SetHelpPicture();
        }

        /// <summary>
        /// Sets the help picture defined by picture name, typically from Funcbutton tag property
        /// </summary>
        /// <param name="control"></param>
        private void SetMouseHelpPicture(Control control)
        {
            if (!(control?.Tag is string picName))
                return;

            _mousePicName = picName;
            SetHelpPicture();
        }

        private void ResetMouseHelpPicture(Control control)
        {
            if (!(control?.Tag is string))
                return;

            _mousePicName = null;
            SetHelpPicture();
        }

        private void SetHelpPicture()
        {
            string newPicName = null;
            if (!string.IsNullOrWhiteSpace(_mousePicName))
                newPicName = _mousePicName;
            else if (!string.IsNullOrWhiteSpace(_focusPicName))
                newPicName = _focusPicName;

            if (newPicName == null)
            {
                ResetHelpPicture();
                return;
            }

            if (pictureBoxHelp.Tag?.ToString() == newPicName)
                // already loaded
                return;
            if (Properties.Resources.ResourceManager.GetObject(newPicName) is Bitmap myImage)
            {
                pictureBoxHelp.Image = myImage;
                pictureBoxHelp.Tag = newPicName;
                labelHelp.Text = "";
            }
            else
                SetDefaultHelpPicture($"Cannot load resource \r\n'{newPicName}'");
        }

        private void ResetHelpPicture()
        {
            _mousePicName = null;
            _focusPicName = null;
            SetDefaultHelpPicture();
        }

        private void SetDefaultHelpPicture(string caption = "")
        {
            pictureBoxHelp.Tag = null;
            pictureBoxHelp.Image = Properties.Resources.Default;
            labelHelp.Text = caption;
        }

        private void ControlHelpPicture_MouseEnter(object sender, System.EventArgs e)
        {
            SetMouseHelpPicture(sender as Control);
        }

        private void ControlHelpPicture_Enter(object sender, System.EventArgs e)
        {
            SetFocusHelpPicture(sender as Control);
        }

        private void ControlHelpPicture_MouseLeave(object sender, System.EventArgs e)
        {
            ResetMouseHelpPicture(sender as Control);
        }

        #region User input protection

        /// <summary>
        /// Gets or sets a value indicating whether [unsaved changes exist].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [unsaved changes exist]; otherwise, <c>false</c>.
        /// </value>
        private bool UnsavedChangesExist
        {
            get { return _unsavedChangesExist; }
            set
            {
                _unsavedChangesExist = value;
                statusLabel.Text = _unsavedChangesExist ? "There are unsaved changes" : "";
            }
        }

        /// <summary>
        /// Gets  the state of the user input.
        /// </summary>
        /// <value>
        /// The state of the user input.
        /// </value>
        private bool IsUserInputActive
        {
            get { return _userInputSuspendDepth == 0; }
        }

        /// <summary>
        /// Suspends the user input.
        /// </summary>
        private void SuspendUserInput()
        {
            _userInputSuspendDepth++;
        }

        /// <summary>
        /// Restores the user input.
        /// </summary>
        private void RestoreUserInput( bool forceFullRestore = false )
        {
            if ( forceFullRestore )
            {
                _userInputSuspendDepth = 0;
                return;
            }

            _userInputSuspendDepth--;
            if ( _userInputSuspendDepth < 0 )
                _userInputSuspendDepth = 0;
        }

        #endregion

        /// <summary>
        /// Handles the Click event of the buttonSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonSave_Click( object sender, System.EventArgs e )
        {
            // initialize save dlg path to current path
            saveFileDialog.FileName = _ucoefpe.DestinationFileName;
            if ( Directory.Exists( _ucoefpe.FilePath ) )
                saveFileDialog.InitialDirectory = _ucoefpe.FilePath;

            if ( _originalFileVersion != null && _originalFileVersion == _ucoefpe.FileVersion )
            {
                MessageBox.Show(this, $"You should set a different file version in order to be able to save the file.", "Please, change a file version", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                statusLabel.Text = "File was not saved";
                return;
            }

            var result = saveFileDialog.ShowDialog();

            if ( result != DialogResult.OK )
            {
                statusLabel.Text = "File was not saved";
                return;
            }

            if ( string.IsNullOrWhiteSpace( saveFileDialog.FileName ) )
            {
                statusLabel.Text = "File was not saved";
                return;
            }

            try
            {
                _ucoefpe.FilePath = Path.GetDirectoryName( saveFileDialog.FileName);
                if ( File.Exists( _ucoefpe.DestinationFullFileName ) )
                {
                    if ( MessageBox.Show( this, $"File with the name '{_ucoefpe.DestinationFileName}' already exists. Overwrite?",
                                     "Overwrite?", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                    {
                        statusLabel.Text = "File was not saved";
                        return;
                    }
                }
                var retVal = _ucoefpe.SaveToFile( true );
                if ( retVal )
                {
                    UnsavedChangesExist = false;
                    statusLabel.Text = "File was successfully saved";
                    var outFile = _ucoefpe.DestinationFullFileName;

                    if ( _startedByPda )
                    {
                        _savedEncoderFile = outFile;
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // Combine the arguments together
                        // It doesn't matter if there is a space after ','
                        string argument = "/select, \"" + outFile + "\"";
                        Process.Start( "explorer.exe", argument );
                    }
                }
                else
                {
                    MessageBox.Show(this, "Error. File was not saved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
            catch ( System.Exception ex )
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void saveFileDialog_FileOk( object sender, CancelEventArgs e )
        {
            if ( Path.GetFileName( saveFileDialog.FileName ) != _ucoefpe.DestinationFileName )
            {
                DialogResult result = MessageBox.Show( this,
                               "Please, do not edit a filename directly, just select a directory. " +
                               "Change 'vendor name', 'device name' or 'file version' in the main " +
                               $"window if necessary. Click 'Yes' to save the file now to the default filename '{_ucoefpe.DestinationFileName}'. " +
                               "Click 'No' to cancel saving.",
                               "Save to a default filename?", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
                e.Cancel = result == DialogResult.No;
            }
        }

        private void tmp_buttonForceSave_Click( object sender, System.EventArgs e )
        {
            try
            {
                _ucoefpe.SaveToFile( true );
                Process.Start( _ucoefpe.DestinationFullFileName );
            }
            catch ( System.Exception ex )
            {
                MessageBox.Show( ex.ToString() );
            }
        }

        private void buttonOpen_Click(object sender, System.EventArgs e)
        {
            // Check if it exists to give user proper warning messages.
            openFileDialog.CheckFileExists = true;
            if ( UnsavedChangesExist )
            {
                if ( MessageBox.Show( this,
                             "You have unsaved changes. If you open a file now, all your changes will be lost. " +
                             "Are you sure you want to proceed with opening?",
                             "Proceed?", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    statusLabel.Text = "File was not opened";
                    return;
                }

            }

            if ( Directory.Exists( _ucoefpe.FilePath ) )
                openFileDialog.InitialDirectory = _ucoefpe.FilePath;


            var result = openFileDialog.ShowDialog();

            if ( result != DialogResult.OK )
                return;

            OpenFile( openFileDialog.FileName, null );
        }

        private void OpenFile( string fileName, string filePath )
        {
            SuspendUserInput();
            InitializeDataAndLayout();
            try
            {
                // set file path of ucoepfe file in case of backup and comments
                // current directory is not being changed unless saveAs is used
                if ( !string.IsNullOrEmpty( filePath ) )
                    _ucoefpe.FilePath = filePath;
                else
                    _ucoefpe.FilePath = Path.GetDirectoryName( fileName );

                _ucoefpe.OpenFromFile( fileName );
                ReadGeneralInfo();
                _originalFileVersion = _ucoefpe.FileVersion;

                buttonNext2.PerformClick();
                switch ( _ucoefpe.EncoderType )
                {
                    case QualeliaUcoEncoderType.Incremental:
                        rbEncoderIncremental.Checked = true;
                        buttonNext3.PerformClick();
                        cbExpertMode.Checked = _ucoefpe.ExpertModeUsed;
                        break;
                    case QualeliaUcoEncoderType.Absolute:
                        rbEncoderAbsolute.Checked = true;
                        buttonNext3.PerformClick();
                        switch ( _ucoefpe.SsiMode )
                        {
                            case QualeliaUcoSsiMode.Master:
                                rbAbsMaster.Checked = true;
                                break;
                            case QualeliaUcoSsiMode.Slave:
                                rbAbsSlave.Checked = true;
                                break;
                            default:
                                throw new System.Exception( "Cannot detect SSI mode" );
                        }
                        buttonNextAbs4.PerformClick();
                        break;
                    default:
                        throw new System.Exception( "Cannot detect encoder type");
                }
                panelDeviceCommon.Enabled = true;
                panelVendorAndDeviceName.Enabled = false;
                UnsavedChangesExist = false;
                buttonSave.Visible = true;
            }
            catch ( KeyNotFoundException ex )
            {
                MessageBox.Show( this, "The following item is missing: " + ex.Message,
                                 "Error opening file", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                InitializeDataAndLayout();
            }
            catch ( System.Exception ex )
            {
                MessageBox.Show( this, ex.Message,
                                 "Error opening file", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                InitializeDataAndLayout();
            }
            finally
            {
                RestoreUserInput(true);
            }
        }

        /// <summary>
        /// Reads the general information, includes vendor name, device name, filename and version
        /// </summary>
        public void ReadGeneralInfo()
        {
            tbVendorName.Text = _ucoefpe.VendorName;
            tbDeviceName.Text = _ucoefpe.DeviceName;
            tbFileVersion.Text = _ucoefpe.FileVersion;
            _originalFileVersion = null;
            RefreshFilename();
            ReadComment();
        }

        /// <summary>
        /// Handles the Click event of the revert button. Triggers a full reset of the configuration.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonRevert_Click( object sender, System.EventArgs e )
        {
            if (UnsavedChangesExist && MessageBox.Show( this, "Cancel all the changes and start configuration from the beginning?",
                             "Restart?", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes)
            {
                return;
            }
            // reset all fields
            InitializeDataAndLayout();
        }

        /// <summary>
        /// Changes the active panel.
        /// </summary>
        /// <param name="oldButton">The old button.</param>
        /// <param name="newButton">The new button.</param>
        /// <param name="oldPanel">The old panel.</param>
        /// <param name="newPanel">The new panel.</param>
        private void ChangeActivePanel(Button oldButton, Button newButton, Panel oldPanel, Panel newPanel)
        {
            UnsavedChangesExist = true;

            if (newPanel != null)
            {
                newPanel.AutoSize = true;
                newPanel.Visible = true;
                newPanel.Enabled = true;
                newPanel.BringToFront();
            }

            if (oldButton != null)
            {
                oldButton.Visible = false;
            }

            if (newButton != null)
            {
                newButton.Visible = true;
                newButton.Enabled = true;
                AcceptButton = newButton;
            }

            if (oldPanel != null)
            {
                oldPanel.AutoSize = true;
                oldPanel.Enabled = false;
            }
        }

        /// <summary>
        /// Checks for unsaved changes and asks for confirmation before closing.
        /// </summary>
        private void FormMain_FormClosing( object sender, FormClosingEventArgs e )
        {
            if ( UnsavedChangesExist )
            {
                // All changes within the GUI are directly written back to the UCO class, therefor we do not use file name strings here
                if ( MessageBox.Show( this, "You have unsaved changes. Are you sure you want to exit?",
                                 "Exit?", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the tbVendorName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tbVendorName_TextChanged(object sender = null, System.EventArgs e = null)
        {
            var tb = tbVendorName;
            try
            {
                _ucoefpe.VendorName = tb.Text;
                errorProviderVendor.Clear();
            }
            catch ( System.FormatException )
            {
                errorProviderVendor.SetError(tb, $"Only numbers and the letters A to Z are allowed.");
            }

            if ( IsUserInputActive )
                RefreshFilename();
        }

        /// <summary>
        /// Handles the TextChanged event of the tbDeviceName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tbDeviceName_TextChanged( object sender = null, System.EventArgs e = null )
        {
            var tb = tbDeviceName;
            try
            {
                _ucoefpe.DeviceName = tb.Text;
                errorProviderDevice.Clear();
            }
            catch ( System.FormatException )
            {
                errorProviderDevice.SetError(tb, $"Only numbers, the letters A to Z and '-' are allowed.");
            }

            if ( IsUserInputActive )
                RefreshFilename();
        }

        /// <summary>
        /// Handles the TextChanged event of the tbFileVersion control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tbFileVersion_TextChanged( object sender = null, System.EventArgs e = null )
        {
            var tb = tbFileVersion;
            try
            {
                _ucoefpe.FileVersion = tb.Text;
                errorProviderFileversion.Clear();
            }
            catch ( System.FormatException )
            {
                errorProviderFileversion.SetError(tb, "Should have format 'x.xx'");
            }

            if ( IsUserInputActive )
                RefreshFilename();
        }

        private void RefreshFilename()
        {
            if ( IsUserInputActive )
                UnsavedChangesExist = true;
            string sFileName;
            try
            {
                sFileName = _ucoefpe.CalculateFilename();
                buttonNext2.Enabled = true;
                errorProviderFilename.Clear();
            }
            catch ( System.Exception ex )
            {
                sFileName = $"<error:{ex.Message}>";
                errorProviderFilename.SetError( tbFilename, "Please check vendor name, device name and file version" );
                buttonNext2.Enabled = false;
            }
            tbFilename.Text = sFileName;
        }

        private void tbComment_Leave( object sender, System.EventArgs e )
        {
            if ( !IsUserInputActive )
                return;

            UnsavedChangesExist = true;
            string sNoValidComment = tbComment.Text;
            bool bReplaced = false;
            while ( sNoValidComment.Contains( "--" ) )
            {
                sNoValidComment = sNoValidComment.Replace( "--", "- -" );
                bReplaced = true;
            }
            _ucoefpe.Comment = sNoValidComment;

            if ( bReplaced )
            {
                MessageBox.Show(this, "Comment cannot contain '--'. So, all occurrence were replaced by '- -'.", "Comment text was automatically corrected", MessageBoxButtons.OK, MessageBoxIcon.Information );
            }
        }

        /// <summary>
        /// Read comment string from _ucoepfe and write it to textbox
        /// </summary>
        private void ReadComment()
        {
            tbComment.Text = _ucoefpe.Comment;
        }

        /// <summary>
        /// Handles Click event of Button 2 'Next (2)'
        /// This event shows the encoder type selection panel
        /// </summary>
        private void buttonNext2_Click(object sender = null, System.EventArgs e = null)
        {
            ChangeActivePanel(buttonNext2, buttonNext3, panelDeviceCommon, panelEncoderType);
        }

        private void buttonNext3_Click(object sender = null, System.EventArgs e = null)
        {
            // step 4
            if  (rbEncoderAbsolute.Checked)
            {
                // absolute encoder
                ChangeActivePanel(buttonNext3, buttonNextAbs4, panelEncoderType, panelAbs);
                if ( IsUserInputActive )
                    _ucoefpe.EncoderType = QualeliaUcoEncoderType.Absolute;
            }
            else
            {
                // incremental encoder
                ChangeActivePanel( buttonNext3, buttonSave, panelEncoderType, panelInc );
                cbExpertMode_CheckedChanged();
                // Resize wizard to match input circuit and signal level
                panelIncWizard.AutoSize = true;

                if ( IsUserInputActive )
                    _ucoefpe.EncoderType = QualeliaUcoEncoderType.Incremental;

                ReadValuesForIncrementalWizard();
            }
        }

        /// <summary>
        /// Reads the currently selected absolute setting from the _ucoepfe and writes it to the current HMI
        /// </summary>
        private void ReadValuesForAbsolute()
        {
            SuspendUserInput();
            // show parameters only when of the two options is chosen
            if ( _ucoefpe.SsiMode == QualeliaUcoSsiMode.Slave )
            {
                cmbMode5Break.SelectedIndex = _ucoefpe.Mode5SsiClockTime - 1;
                cbMode5SkipParity.Checked = _ucoefpe.Mode5SkipParity;
                cbMode5Gray.Checked = _ucoefpe.Mode5GrayDecode;
                cbMode5TerminationClock.Checked = _ucoefpe.EnableTerminationA;
                cbMode5TerminationData.Checked = _ucoefpe.EnableTerminationB;
            }
            if ( _ucoefpe.SsiMode == QualeliaUcoSsiMode.Master )
            {
                cmbMode6Resolution.SelectedIndex = _ucoefpe.Mode6SsiClockNumber - 1;
                cmbMode6Clock.SelectedIndex = _ucoefpe.Mode6SsiClockPeriod - 1;
                cbMode6SkipParity.Checked = _ucoefpe.Mode6SkipParity;
                cbMode6Gray.Checked = _ucoefpe.Mode6GrayDecode;
                cbMode6TerminationClock.Checked = _ucoefpe.EnableTerminationA;
                cbMode6TerminationData.Checked = _ucoefpe.EnableTerminationB;
            }
            RestoreUserInput();

        }

        private void buttonNextAbs4_Click(object sender = null, System.EventArgs e = null)
        {
            if ( rbAbsMaster.Checked )
            {
                gbAbsMasterDetails.Visible = true;
                gbAbsSlaveDetails.Visible = false;
                if ( IsUserInputActive )
                    _ucoefpe.SsiMode = QualeliaUcoSsiMode.Master;
            }
            else
            {
                gbAbsMasterDetails.Visible = false;
                gbAbsSlaveDetails.Visible = true;
                if ( IsUserInputActive )
                    _ucoefpe.SsiMode = QualeliaUcoSsiMode.Slave;
            }
            ReadValuesForAbsolute();
            ChangeActivePanel( buttonNextAbs4, buttonSave, panelAbsMasterSlave3, panelAbsDetails4 );
            buttonSave.Enabled = true;
        }

        private void cmbMode5Break_SelectedIndexChanged( object sender, System.EventArgs e )
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode5SsiClockTime = cb.SelectedIndex + 1;
        }

        private void cbMode5SkipParity_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode5SkipParity = cbMode5SkipParity.Checked;
        }

        private void cbMode5Gray_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode5GrayDecode = cbMode5Gray.Checked;
        }

        private void cbMode5TerminationClock_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.EnableTerminationA = cbMode5TerminationClock.Checked;
        }

        private void cbMode5TerminationData_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.EnableTerminationB = cbMode5TerminationData.Checked;
        }

        private void cmbMode6Resolution_SelectedIndexChanged( object sender, System.EventArgs e )
        {
            var cb = sender as ComboBox;
            if  (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode6SsiClockNumber = cb.SelectedIndex + 1;
        }

        private void cmbMode6Clock_SelectedIndexChanged( object sender, System.EventArgs e )
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode6SsiClockPeriod = cb.SelectedIndex + 1;
        }

        private void cbMode6SkipParity_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode6SkipParity = cbMode6SkipParity.Checked;
        }

        private void cbMode6Gray_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.Mode6GrayDecode = cbMode6Gray.Checked;
        }

        private void cbMode6TerminationClock_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.EnableTerminationA = cbMode6TerminationClock.Checked;
        }

        private void cbMode6TerminationData_CheckedChanged( object sender, System.EventArgs e )
        {
            if (!IsUserInputActive)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.EnableTerminationB = cbMode6TerminationData.Checked;
        }

        private void ReadValuesForIncrementalWizard()
        {
            SuspendUserInput();
            cbIncResetOnN.Checked = _ucoefpe.IncResetOnN;
            // 0: Single ended, 1: Differential
            cmbIncInputCircuit.SelectedIndex = _ucoefpe.IncInputCircuitSingleEnded ? 0 : 1;
            cmbIncInputSignalLevel.SelectedIndex = _ucoefpe.IncInputSignalLevel;
            SetPictureNameForCmbIncInputSignalLevel();

            if ( string.IsNullOrWhiteSpace( tbComment.Text ) )
                _ucoefpe.Comment = tbComment.Text = _ucoefpe.DefaultCommentForIncrementalWizard;

            RestoreUserInput();

        }

        private void ReadValuesForIncrementalExpert()
        {
            SuspendUserInput();

            cbIncExpertResetOnN.Checked = _ucoefpe.IncResetOnN;
            cbIncExpertResetOnN_CheckedChanged();

            // Is a complicated one: in quadrature mode, A as forward step, B as backward step
            // in direct mode A as increment, B as qualifier
            // In expert mode program decides which option is used in which mode
            cbIncExpertQuadrature.Checked = _ucoefpe.IncQuadratureMode;
            cbIncExpertQuadrature_CheckedChanged();


            cbIncExpertBAsQualifier.Checked = !_ucoefpe.IncQuadratureMode && _ucoefpe.IncUseEdgeRb;

            bool isSingleEnded = _ucoefpe.IncInputCircuitSingleEnded;
            // 0: Single ended, 1: Differential
            cmbIncExpertInputCircuit.SelectedIndex = isSingleEnded ? 0 : 1;

            cbIncExpertTerminationDif.Enabled = !isSingleEnded;
            cbIncExpertTerminationDif.Checked = _ucoefpe.EnableTermination;

            var singleEndedIsUsed = cbIncExpertEnablePullUpInt.Enabled = labelIncExpertEnablePullUp.Enabled = isSingleEnded;

            cbIncExpertEnablePullUpExt.Enabled =
            cbIncExpertAnalogFilter.Enabled =
            labelIncExpertDetectionLevel.Enabled =
            cmbIncExpertDetectionLevel.Enabled =
            singleEndedIsUsed;

            cmbIncExpertDebounceFilterMode.SelectedIndex = _ucoefpe.IncDebounceFilterMode;
            tbIncExpertDebounceFilterTime.Text = _ucoefpe.IncDebounceFilterTime.ToString();
            cmbIncExpertInputSignalLevel.SelectedIndex = _ucoefpe.IncInputSignalLevel;
            cmbIncExpertDetectionLevel.SelectedIndex = _ucoefpe.IncTtlThreshold;
            SetPictureNameForCmbIncInputSignalLevel();
            RefreshPullUpAnd5VOutput();
            cbIncExpertInvertPolarity.Checked = _ucoefpe.IncInvertPolarity;
            cbIncExpertAnalogFilter.Checked = _ucoefpe.IncEnableAnalogFilter;
            cmbIncExpertDebounceFilterMode.SelectedIndex = _ucoefpe.IncDebounceFilterMode;
            cmbIncExpertDebounceFilterMode_SelectedIndexChanged();

            if ( tbComment.Text == _ucoefpe.DefaultCommentForIncrementalWizard )
                _ucoefpe.Comment = tbComment.Text = "";

            RestoreUserInput();
        }

        private void cbExpertMode_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            if ( cbExpertMode.Checked )
            {
                panelIncWizard.Visible = false;
                panelIncExpert.Visible = true;

                cbExpertMode.Enabled = false;

                ReadValuesForIncrementalExpert();
                buttonSave.Enabled = true;
                AcceptButton = buttonSave;
            }
            else
            {
                panelIncExpert.Visible = false;
                panelIncWizard.Visible = true;
            }
            if ( !IsUserInputActive )
                return;
            _ucoefpe.ExpertModeUsed = cbExpertMode.Checked;
        }

        private void cbIncResetOnN_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncResetOnN = cb.Checked;
        }

        private void cbIncExpertDetectRisingEdge_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncDetectRisingEdge = cb.Checked;
        }

        private void cbIncExpertResetOnN_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = cbIncExpertResetOnN;
            if ( IsUserInputActive )
            {
                UnsavedChangesExist = true;
                _ucoefpe.IncResetOnN = cb.Checked;
            }

            SuspendUserInput();
            cbIncExpertDetectRisingEdge.Checked = _ucoefpe.IncDetectRisingEdge;
            cbIncExpertDetectRisingEdge.Enabled = _ucoefpe.IncResetOnN;
            RestoreUserInput();
        }

        private void cbIncExpertQuadrature_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = cbIncExpertQuadrature;
            if ( IsUserInputActive )
            {
                UnsavedChangesExist = true;
                _ucoefpe.IncQuadratureMode = cb.Checked;
            }

            bool quadratureIsUsed = _ucoefpe.IncQuadratureMode;
            SuspendUserInput();
            cbIncExpertEdgeFa.Checked = _ucoefpe.IncUseEdgeFa;
            cbIncExpertEdgeRb.Checked = _ucoefpe.IncUseEdgeRb;
            cbIncExpertEdgeFb.Checked = _ucoefpe.IncUseEdgeFb;
            cbIncExpertEdgeFa.Enabled = !quadratureIsUsed;
            cbIncExpertBAsQualifier.Checked = false;
            cbIncExpertBAsQualifier.Enabled = !quadratureIsUsed;
            cbIncExpertDivideBy4.Checked = _ucoefpe.IncDivideCounterBy4;
            cbIncExpertDivideBy4.Enabled = _ucoefpe.IncQuadratureMode;
            RestoreUserInput();
        }

        private void cbIncExpertBAsQualifier_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = cbIncExpertBAsQualifier;
            if ( IsUserInputActive )
            {
                UnsavedChangesExist = true;
                cbIncExpertEdgeRb.Checked = cb.Checked;
            }
        }
        
        private void cbIncExpertEdgeRa_CheckedChanged( object sender, System.EventArgs e )
        {
        }

        private void cbIncExpertEdgeRb_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncUseEdgeRb = cb.Checked;
        }

        private void cbIncExpertEdgeFa_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncUseEdgeFa = cb.Checked;
        }

        private void cbIncExpertEdgeFb_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncUseEdgeFb = cb.Checked;
        }

        private void cbIncExpertDivideBy4_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = sender as CheckBox;
            if ( !IsUserInputActive || cb == null )
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncDivideCounterBy4 = cb.Checked;
        }

        private void SetPictureNameForCmbIncInputSignalLevel()
        {
            var cmbWizard = cmbIncInputSignalLevel;
            var cmbExpert = cmbIncExpertInputSignalLevel;

            var pictureName = _ucoefpe.IncInputCircuitSingleEnded
                ? "UcoInputLevel_SE"
                : _ucoefpe.IncInputSignalLevel == 0
                    ? "UcoInputLevel_DIF_TTL"
                    : "UcoInputLevel_DIF_HTL";

            cmbWizard.Tag = cmbExpert.Tag = pictureName;
        }

        private void cmbIncInputCicuit_SelectedIndexChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            // 0: Single ended
            // 1: Differential

            int newInputCircuit = cb.SelectedIndex;
            _ucoefpe.IncInputCircuitSingleEnded = newInputCircuit == 0;
            SetPictureNameForCmbIncInputSignalLevel();
        }

        private void cmbIncExpertInputCircuit_SelectedIndexChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = cmbIncExpertInputCircuit;
            // 0: Single ended
            // 1: Differential

            bool newInputCircuit = cb.SelectedIndex == 0;
            if ( IsUserInputActive && cb.SelectedIndex >= 0 )
            {
                UnsavedChangesExist = true;
                _ucoefpe.IncInputCircuitSingleEnded = newInputCircuit;
            }

            ReadValuesForIncrementalExpert();
        }

        private void cbIncExpertTerminationDif_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if (!IsUserInputActive || cb == null)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.EnableTermination = cb.Checked;
        }

        private void cmbIncInputSignalLevel_SelectedIndexChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            // 0: TTL 5 V
            // 1: HTL 24 V

            _ucoefpe.IncInputSignalLevel = cb.SelectedIndex;
            SetPictureNameForCmbIncInputSignalLevel();
            ResetHelpPicture();
            SetFocusHelpPicture(sender as Control);
        }

        private void cmbIncExpertInputSignalLevel_SelectedIndexChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            // 0: TTL 5 V
            // 1: HTL 24 V
            _ucoefpe.IncInputSignalLevel = cb.SelectedIndex;
            SuspendUserInput();
            cmbIncExpertDetectionLevel.SelectedIndex = _ucoefpe.IncTtlThreshold;
            RestoreUserInput();

            SetPictureNameForCmbIncInputSignalLevel();
            ResetHelpPicture();
            SetFocusHelpPicture(sender as Control);
       }

        private void cmbIncExpertDetectionLevel_SelectedIndexChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as ComboBox;
            if (!IsUserInputActive || cb == null || cb.SelectedIndex < 0)
                return;

            UnsavedChangesExist = true;
            // 0: 1.0 V
            // 1: 1.2 V
            // 2: 2.4 V
            // 3: 5.0 V
            _ucoefpe.IncTtlThreshold = cb.SelectedIndex;
        }

        private void cbIncEnable5v_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if (!IsUserInputActive || cb == null)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncEnable5VOutput = cb.Checked;
        }

        private void cbIncExpertEnablePullUpInt_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if (!IsUserInputActive || cb == null)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncEnablePullUpInt = cb.Checked;
            RefreshPullUpAnd5VOutput();
        }

        private void cbIncExpertEnablePullUpExt_CheckedChanged( object sender = null, System.EventArgs e = null )
        {
            var cb = sender as CheckBox;
            if (!IsUserInputActive || cb == null)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncEnablePullUpExt = cb.Checked;
            RefreshPullUpAnd5VOutput();
        }

        private void RefreshPullUpAnd5VOutput()
        {
            SuspendUserInput();
            bool pullUpIsUsed = _ucoefpe.IncEnablePullUpInt;
            bool externalPullUpIsUsed = _ucoefpe.IncEnablePullUpExt;
            // Next block needed if Ext PU but no Int PU expert mode was selected
            // Then display wrong
            cbIncExpertEnablePullUpInt.Checked = pullUpIsUsed;
            cbIncExpertEnablePullUpExt.Checked = externalPullUpIsUsed;
            cbIncExpertEnable5VOut.Checked = _ucoefpe.IncEnable5VOutput;

            cbIncExpertEnable5VOut.Enabled = !(pullUpIsUsed || externalPullUpIsUsed);

            RestoreUserInput();

        }

        private void cbIncExpertInvertPolarity_CheckedChanged(object sender = null, System.EventArgs e = null)
        {
            var cb = sender as CheckBox;
            if (!IsUserInputActive || cb == null)
                return;

            UnsavedChangesExist = true;
            _ucoefpe.IncInvertPolarity = cb.Checked;
        }

        private void cmbIncExpertDebounceFilterMode_SelectedIndexChanged(object sender = null, System.EventArgs e = null)
        {
            // Event Handler for filter mode selectedindexchange
            var cb = sender as ComboBox;
            if (IsUserInputActive && cb != null && cb.SelectedIndex >= 0)
            {
                UnsavedChangesExist = true;
                _ucoefpe.IncDebounceFilterMode = cb.SelectedIndex;
                var filterIsUsed = _ucoefpe.IncEnableAnalogFilter;
            }

            SuspendUserInput();
            tbIncExpertDebounceFilterTime.Enabled =
            labelIncExpertFilterTime.Enabled =
                _ucoefpe.IncIsDebounceFilterOn;
            tbIncExpertDebounceFilterTime.Text = _ucoefpe.IncDebounceFilterTime.ToString();

            RestoreUserInput();
        }

        private void tbIncExpertFilterTime_TextChanged(object sender = null, System.EventArgs e = null)
        {
            var tb = tbIncExpertDebounceFilterTime;
            if (!IsUserInputActive || tb == null)
                return;

            UnsavedChangesExist = true;
            try
            {
                _ucoefpe.IncDebounceFilterTime = int.Parse( tb.Text );
                errorProviderFilterTime.Clear();
            }
            catch (System.Exception )
            {
                errorProviderFilterTime.SetError(tb, $"Should be an integer 1...65535");
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbEncoderParameters = new System.Windows.Forms.GroupBox();
            this.panelAbs = new System.Windows.Forms.Panel();
            this.panelAbsDetails4 = new System.Windows.Forms.Panel();
            this.gbAbsSlaveDetails = new System.Windows.Forms.GroupBox();
            this.cbMode5TerminationData = new System.Windows.Forms.CheckBox();
            this.cbMode5TerminationClock = new System.Windows.Forms.CheckBox();
            this.cbMode5Gray = new System.Windows.Forms.CheckBox();
            this.labelMode5Termination = new System.Windows.Forms.Label();
            this.cbMode5SkipParity = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbMode5Break = new System.Windows.Forms.ComboBox();
            this.gbAbsMasterDetails = new System.Windows.Forms.GroupBox();
            this.cbMode6TerminationData = new System.Windows.Forms.CheckBox();
            this.cbMode6Gray = new System.Windows.Forms.CheckBox();
            this.cbMode6TerminationClock = new System.Windows.Forms.CheckBox();
            this.cbMode6SkipParity = new System.Windows.Forms.CheckBox();
            this.Label15 = new System.Windows.Forms.Label();
            this.labelMode6Termination = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbMode6Resolution = new System.Windows.Forms.ComboBox();
            this.cmbMode6Clock = new System.Windows.Forms.ComboBox();
            this.panelAbsMasterSlave3 = new System.Windows.Forms.Panel();
            this.rbAbsSlave = new System.Windows.Forms.RadioButton();
            this.rbAbsMaster = new System.Windows.Forms.RadioButton();
            this.buttonNextAbs4 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.panelInc = new System.Windows.Forms.Panel();
            this.panelIncExpert = new System.Windows.Forms.Panel();
            this.gbIncExpSignal = new System.Windows.Forms.GroupBox();
            this.labelIncExpertFilterMode = new System.Windows.Forms.Label();
            this.cmbIncExpertDebounceFilterMode = new System.Windows.Forms.ComboBox();
            this.labelIncExpertFilterTime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbIncExpertDebounceFilterTime = new System.Windows.Forms.TextBox();
            this.cmbIncExpertInputCircuit = new System.Windows.Forms.ComboBox();
            this.cbIncExpertEnablePullUpInt = new System.Windows.Forms.CheckBox();
            this.cbIncExpertAnalogFilter = new System.Windows.Forms.CheckBox();
            this.cbIncExpertInvertPolarity = new System.Windows.Forms.CheckBox();
            this.cbIncExpertTerminationDif = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEnable5VOut = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEnablePullUpExt = new System.Windows.Forms.CheckBox();
            this.labelIncExpertDetectionLevel = new System.Windows.Forms.Label();
            this.labelIncExpertInputSignalLevel = new System.Windows.Forms.Label();
            this.labelIncExpertEnablePullUp = new System.Windows.Forms.Label();
            this.cmbIncExpertDetectionLevel = new System.Windows.Forms.ComboBox();
            this.cmbIncExpertInputSignalLevel = new System.Windows.Forms.ComboBox();
            this.gbIncExpModes = new System.Windows.Forms.GroupBox();
            this.cbIncExpertDetectRisingEdge = new System.Windows.Forms.CheckBox();
            this.cbIncExpertResetOnN = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEdgeFb = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEdgeRa = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEdgeRb = new System.Windows.Forms.CheckBox();
            this.cbIncExpertEdgeFa = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbIncExpertDivideBy4 = new System.Windows.Forms.CheckBox();
            this.cbIncExpertBAsQualifier = new System.Windows.Forms.CheckBox();
            this.cbIncExpertQuadrature = new System.Windows.Forms.CheckBox();
            this.panelIncWizard = new System.Windows.Forms.Panel();
            this.cmbIncInputCircuit = new System.Windows.Forms.ComboBox();
            this.cmbIncInputSignalLevel = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbIncResetOnN = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.panelIncSelectWizardOrExpert = new System.Windows.Forms.Panel();
            this.cbExpertMode = new System.Windows.Forms.CheckBox();
            this.panelEncoderType = new System.Windows.Forms.Panel();
            this.rbEncoderIncremental = new System.Windows.Forms.RadioButton();
            this.rbEncoderAbsolute = new System.Windows.Forms.RadioButton();
            this.buttonNext3 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.panelDeviceCommon = new System.Windows.Forms.Panel();
            this.panelVendorAndDeviceName = new System.Windows.Forms.Panel();
            this.labelVendorName = new System.Windows.Forms.Label();
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.tbDeviceName = new System.Windows.Forms.TextBox();
            this.tbVendorName = new System.Windows.Forms.TextBox();
            this.buttonNext2 = new System.Windows.Forms.Button();
            this.tbFileVersion = new System.Windows.Forms.TextBox();
            this.tbFilename = new System.Windows.Forms.TextBox();
            this.labelFileVersion = new System.Windows.Forms.Label();
            this.labelFilename = new System.Windows.Forms.Label();
            this.gbComments = new System.Windows.Forms.GroupBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonForceSave = new System.Windows.Forms.Button();
            this.buttonRevert = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.gbHelpPictures = new System.Windows.Forms.GroupBox();
            this.labelHelp = new System.Windows.Forms.Label();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.errorProviderVendor = new System.Windows.Forms.ErrorProvider( this.components );
            this.errorProviderDevice = new System.Windows.Forms.ErrorProvider( this.components );
            this.errorProviderFileversion = new System.Windows.Forms.ErrorProvider( this.components );
            this.errorProviderFilename = new System.Windows.Forms.ErrorProvider( this.components );
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.errorProviderFilterTime = new System.Windows.Forms.ErrorProvider( this.components );
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.gbEncoderParameters.SuspendLayout();
            this.panelAbs.SuspendLayout();
            this.panelAbsDetails4.SuspendLayout();
            this.gbAbsSlaveDetails.SuspendLayout();
            this.gbAbsMasterDetails.SuspendLayout();
            this.panelAbsMasterSlave3.SuspendLayout();
            this.panelInc.SuspendLayout();
            this.panelIncExpert.SuspendLayout();
            this.gbIncExpSignal.SuspendLayout();
            this.gbIncExpModes.SuspendLayout();
            this.panelIncWizard.SuspendLayout();
            this.panelIncSelectWizardOrExpert.SuspendLayout();
            this.panelEncoderType.SuspendLayout();
            this.panelDeviceCommon.SuspendLayout();
            this.panelVendorAndDeviceName.SuspendLayout();
            this.gbComments.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gbHelpPictures.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxHelp ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderVendor ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderDevice ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFileversion ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFilename ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFilterTime ) ).BeginInit();
            this.SuspendLayout();
            // 
            // gbEncoderParameters
            // 
            this.gbEncoderParameters.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.gbEncoderParameters.Controls.Add( this.panelAbs );
            this.gbEncoderParameters.Controls.Add( this.panelInc );
            this.gbEncoderParameters.Controls.Add( this.panelEncoderType );
            this.gbEncoderParameters.Controls.Add( this.panelDeviceCommon );
            this.gbEncoderParameters.Location = new System.Drawing.Point( 12, 12 );
            this.gbEncoderParameters.Name = "gbEncoderParameters";
            this.gbEncoderParameters.Size = new System.Drawing.Size( 398, 746 );
            this.gbEncoderParameters.TabIndex = 0;
            this.gbEncoderParameters.TabStop = false;
            this.gbEncoderParameters.Text = "Encoder parameters";
            // 
            // panelAbs
            // 
            this.panelAbs.Controls.Add( this.panelAbsDetails4 );
            this.panelAbs.Controls.Add( this.panelAbsMasterSlave3 );
            this.panelAbs.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAbs.Location = new System.Drawing.Point( 3, 875 );
            this.panelAbs.Name = "panelAbs";
            this.panelAbs.Size = new System.Drawing.Size( 392, 38 );
            this.panelAbs.TabIndex = 2;
            this.panelAbs.Visible = false;
            // 
            // panelAbsDetails4
            // 
            this.panelAbsDetails4.Controls.Add( this.gbAbsSlaveDetails );
            this.panelAbsDetails4.Controls.Add( this.gbAbsMasterDetails );
            this.panelAbsDetails4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAbsDetails4.Location = new System.Drawing.Point( 0, 53 );
            this.panelAbsDetails4.Name = "panelAbsDetails4";
            this.panelAbsDetails4.Size = new System.Drawing.Size( 392, 266 );
            this.panelAbsDetails4.TabIndex = 1;
            this.panelAbsDetails4.Visible = false;
            // 
            // gbAbsSlaveDetails
            // 
            this.gbAbsSlaveDetails.Controls.Add( this.cbMode5TerminationData );
            this.gbAbsSlaveDetails.Controls.Add( this.cbMode5TerminationClock );
            this.gbAbsSlaveDetails.Controls.Add( this.cbMode5Gray );
            this.gbAbsSlaveDetails.Controls.Add( this.labelMode5Termination );
            this.gbAbsSlaveDetails.Controls.Add( this.cbMode5SkipParity );
            this.gbAbsSlaveDetails.Controls.Add( this.label7 );
            this.gbAbsSlaveDetails.Controls.Add( this.cmbMode5Break );
            this.gbAbsSlaveDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbAbsSlaveDetails.Location = new System.Drawing.Point( 0, 163 );
            this.gbAbsSlaveDetails.Name = "gbAbsSlaveDetails";
            this.gbAbsSlaveDetails.Size = new System.Drawing.Size( 392, 132 );
            this.gbAbsSlaveDetails.TabIndex = 1;
            this.gbAbsSlaveDetails.TabStop = false;
            this.gbAbsSlaveDetails.Text = "Slave Receiver";
            // 
            // cbMode5TerminationData
            // 
            this.cbMode5TerminationData.AutoSize = true;
            this.cbMode5TerminationData.Location = new System.Drawing.Point( 135, 111 );
            this.cbMode5TerminationData.Name = "cbMode5TerminationData";
            this.cbMode5TerminationData.Size = new System.Drawing.Size( 49, 17 );
            this.cbMode5TerminationData.TabIndex = 4;
            this.cbMode5TerminationData.Tag = "SsiSlaveTermination";
            this.cbMode5TerminationData.Text = "Data";
            this.cbMode5TerminationData.UseVisualStyleBackColor = true;
            this.cbMode5TerminationData.CheckedChanged += new System.EventHandler( this.cbMode5TerminationData_CheckedChanged );
            this.cbMode5TerminationData.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode5TerminationData.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode5TerminationData.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode5TerminationClock
            // 
            this.cbMode5TerminationClock.AutoSize = true;
            this.cbMode5TerminationClock.Location = new System.Drawing.Point( 135, 88 );
            this.cbMode5TerminationClock.Name = "cbMode5TerminationClock";
            this.cbMode5TerminationClock.Size = new System.Drawing.Size( 53, 17 );
            this.cbMode5TerminationClock.TabIndex = 3;
            this.cbMode5TerminationClock.Tag = "SsiSlaveTermination";
            this.cbMode5TerminationClock.Text = "Clock";
            this.cbMode5TerminationClock.UseVisualStyleBackColor = true;
            this.cbMode5TerminationClock.CheckedChanged += new System.EventHandler( this.cbMode5TerminationClock_CheckedChanged );
            this.cbMode5TerminationClock.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode5TerminationClock.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode5TerminationClock.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode5Gray
            // 
            this.cbMode5Gray.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbMode5Gray.Location = new System.Drawing.Point( 6, 65 );
            this.cbMode5Gray.Name = "cbMode5Gray";
            this.cbMode5Gray.Size = new System.Drawing.Size( 143, 17 );
            this.cbMode5Gray.TabIndex = 2;
            this.cbMode5Gray.Tag = "UcoSsiGrayCode";
            this.cbMode5Gray.Text = "Decode with Gray";
            this.cbMode5Gray.UseVisualStyleBackColor = true;
            this.cbMode5Gray.CheckedChanged += new System.EventHandler( this.cbMode5Gray_CheckedChanged );
            this.cbMode5Gray.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode5Gray.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode5Gray.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // labelMode5Termination
            // 
            this.labelMode5Termination.AutoSize = true;
            this.labelMode5Termination.Location = new System.Drawing.Point( 3, 89 );
            this.labelMode5Termination.Name = "labelMode5Termination";
            this.labelMode5Termination.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelMode5Termination.Size = new System.Drawing.Size( 66, 13 );
            this.labelMode5Termination.TabIndex = 0;
            this.labelMode5Termination.Tag = "SsiSlaveTermination";
            this.labelMode5Termination.Text = "Termination";
            this.labelMode5Termination.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelMode5Termination.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode5SkipParity
            // 
            this.cbMode5SkipParity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbMode5SkipParity.Location = new System.Drawing.Point( 6, 42 );
            this.cbMode5SkipParity.Name = "cbMode5SkipParity";
            this.cbMode5SkipParity.Size = new System.Drawing.Size( 143, 17 );
            this.cbMode5SkipParity.TabIndex = 1;
            this.cbMode5SkipParity.Tag = "UcoSsiSkipParity";
            this.cbMode5SkipParity.Text = "Skip parity bit";
            this.cbMode5SkipParity.UseVisualStyleBackColor = true;
            this.cbMode5SkipParity.CheckedChanged += new System.EventHandler( this.cbMode5SkipParity_CheckedChanged );
            this.cbMode5SkipParity.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode5SkipParity.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode5SkipParity.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 3, 22 );
            this.label7.Name = "label7";
            this.label7.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label7.Size = new System.Drawing.Size( 86, 13 );
            this.label7.TabIndex = 0;
            this.label7.Text = "Break detection";
            // 
            // cmbMode5Break
            // 
            this.cmbMode5Break.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode5Break.FormattingEnabled = true;
            this.cmbMode5Break.IntegralHeight = false;
            this.cmbMode5Break.Location = new System.Drawing.Point( 135, 19 );
            this.cmbMode5Break.MaxDropDownItems = 5;
            this.cmbMode5Break.Name = "cmbMode5Break";
            this.cmbMode5Break.Size = new System.Drawing.Size( 118, 21 );
            this.cmbMode5Break.TabIndex = 0;
            this.cmbMode5Break.Tag = "UcoSsiSlaveBreak";
            this.cmbMode5Break.SelectedIndexChanged += new System.EventHandler( this.cmbMode5Break_SelectedIndexChanged );
            this.cmbMode5Break.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbMode5Break.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbMode5Break.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // gbAbsMasterDetails
            // 
            this.gbAbsMasterDetails.Controls.Add( this.cbMode6TerminationData );
            this.gbAbsMasterDetails.Controls.Add( this.cbMode6Gray );
            this.gbAbsMasterDetails.Controls.Add( this.cbMode6TerminationClock );
            this.gbAbsMasterDetails.Controls.Add( this.cbMode6SkipParity );
            this.gbAbsMasterDetails.Controls.Add( this.Label15 );
            this.gbAbsMasterDetails.Controls.Add( this.labelMode6Termination );
            this.gbAbsMasterDetails.Controls.Add( this.label11 );
            this.gbAbsMasterDetails.Controls.Add( this.cmbMode6Resolution );
            this.gbAbsMasterDetails.Controls.Add( this.cmbMode6Clock );
            this.gbAbsMasterDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbAbsMasterDetails.Location = new System.Drawing.Point( 0, 0 );
            this.gbAbsMasterDetails.Name = "gbAbsMasterDetails";
            this.gbAbsMasterDetails.Size = new System.Drawing.Size( 392, 163 );
            this.gbAbsMasterDetails.TabIndex = 0;
            this.gbAbsMasterDetails.TabStop = false;
            this.gbAbsMasterDetails.Text = "Master Receiver";
            // 
            // cbMode6TerminationData
            // 
            this.cbMode6TerminationData.AutoSize = true;
            this.cbMode6TerminationData.Location = new System.Drawing.Point( 135, 141 );
            this.cbMode6TerminationData.Name = "cbMode6TerminationData";
            this.cbMode6TerminationData.Size = new System.Drawing.Size( 49, 17 );
            this.cbMode6TerminationData.TabIndex = 4;
            this.cbMode6TerminationData.Tag = "SsiMasterTermination";
            this.cbMode6TerminationData.Text = "Data";
            this.cbMode6TerminationData.UseVisualStyleBackColor = true;
            this.cbMode6TerminationData.CheckedChanged += new System.EventHandler( this.cbMode6TerminationData_CheckedChanged );
            this.cbMode6TerminationData.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode6TerminationData.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode6TerminationData.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode6Gray
            // 
            this.cbMode6Gray.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbMode6Gray.Location = new System.Drawing.Point( 6, 95 );
            this.cbMode6Gray.Name = "cbMode6Gray";
            this.cbMode6Gray.Size = new System.Drawing.Size( 143, 17 );
            this.cbMode6Gray.TabIndex = 3;
            this.cbMode6Gray.Tag = "UcoSsiGrayCode";
            this.cbMode6Gray.Text = "Decode with Gray";
            this.cbMode6Gray.UseVisualStyleBackColor = true;
            this.cbMode6Gray.CheckedChanged += new System.EventHandler( this.cbMode6Gray_CheckedChanged );
            this.cbMode6Gray.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode6Gray.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode6Gray.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode6TerminationClock
            // 
            this.cbMode6TerminationClock.AutoSize = true;
            this.cbMode6TerminationClock.Location = new System.Drawing.Point( 135, 118 );
            this.cbMode6TerminationClock.Name = "cbMode6TerminationClock";
            this.cbMode6TerminationClock.Size = new System.Drawing.Size( 53, 17 );
            this.cbMode6TerminationClock.TabIndex = 3;
            this.cbMode6TerminationClock.Tag = "SsiMasterTermination";
            this.cbMode6TerminationClock.Text = "Clock";
            this.cbMode6TerminationClock.UseVisualStyleBackColor = true;
            this.cbMode6TerminationClock.CheckedChanged += new System.EventHandler( this.cbMode6TerminationClock_CheckedChanged );
            this.cbMode6TerminationClock.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode6TerminationClock.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode6TerminationClock.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbMode6SkipParity
            // 
            this.cbMode6SkipParity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbMode6SkipParity.Location = new System.Drawing.Point( 6, 72 );
            this.cbMode6SkipParity.Name = "cbMode6SkipParity";
            this.cbMode6SkipParity.Size = new System.Drawing.Size( 143, 17 );
            this.cbMode6SkipParity.TabIndex = 2;
            this.cbMode6SkipParity.Tag = "UcoSsiSkipParity";
            this.cbMode6SkipParity.Text = "Skip parity bit";
            this.cbMode6SkipParity.UseVisualStyleBackColor = true;
            this.cbMode6SkipParity.CheckedChanged += new System.EventHandler( this.cbMode6SkipParity_CheckedChanged );
            this.cbMode6SkipParity.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbMode6SkipParity.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbMode6SkipParity.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // Label15
            // 
            this.Label15.AutoSize = true;
            this.Label15.Location = new System.Drawing.Point( 3, 22 );
            this.Label15.Name = "Label15";
            this.Label15.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.Label15.Size = new System.Drawing.Size( 61, 13 );
            this.Label15.TabIndex = 0;
            this.Label15.Text = "Resolution";
            // 
            // labelMode6Termination
            // 
            this.labelMode6Termination.AutoSize = true;
            this.labelMode6Termination.Location = new System.Drawing.Point( 3, 119 );
            this.labelMode6Termination.Name = "labelMode6Termination";
            this.labelMode6Termination.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelMode6Termination.Size = new System.Drawing.Size( 66, 13 );
            this.labelMode6Termination.TabIndex = 0;
            this.labelMode6Termination.Tag = "SsiMasterTermination";
            this.labelMode6Termination.Text = "Termination";
            this.labelMode6Termination.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelMode6Termination.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point( 3, 48 );
            this.label11.Name = "label11";
            this.label11.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label11.Size = new System.Drawing.Size( 38, 13 );
            this.label11.TabIndex = 0;
            this.label11.Text = "Clock";
            // 
            // cmbMode6Resolution
            // 
            this.cmbMode6Resolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode6Resolution.FormattingEnabled = true;
            this.cmbMode6Resolution.IntegralHeight = false;
            this.cmbMode6Resolution.Location = new System.Drawing.Point( 135, 19 );
            this.cmbMode6Resolution.MaxDropDownItems = 5;
            this.cmbMode6Resolution.Name = "cmbMode6Resolution";
            this.cmbMode6Resolution.Size = new System.Drawing.Size( 118, 21 );
            this.cmbMode6Resolution.TabIndex = 0;
            this.cmbMode6Resolution.Tag = "UcoSsiMasterResolution";
            this.cmbMode6Resolution.SelectedIndexChanged += new System.EventHandler( this.cmbMode6Resolution_SelectedIndexChanged );
            this.cmbMode6Resolution.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbMode6Resolution.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbMode6Resolution.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbMode6Clock
            // 
            this.cmbMode6Clock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode6Clock.FormattingEnabled = true;
            this.cmbMode6Clock.IntegralHeight = false;
            this.cmbMode6Clock.Location = new System.Drawing.Point( 135, 45 );
            this.cmbMode6Clock.MaxDropDownItems = 5;
            this.cmbMode6Clock.Name = "cmbMode6Clock";
            this.cmbMode6Clock.Size = new System.Drawing.Size( 118, 21 );
            this.cmbMode6Clock.TabIndex = 1;
            this.cmbMode6Clock.Tag = "UcoSsiMasterClock";
            this.cmbMode6Clock.SelectedIndexChanged += new System.EventHandler( this.cmbMode6Clock_SelectedIndexChanged );
            this.cmbMode6Clock.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbMode6Clock.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbMode6Clock.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // panelAbsMasterSlave3
            // 
            this.panelAbsMasterSlave3.Controls.Add( this.rbAbsSlave );
            this.panelAbsMasterSlave3.Controls.Add( this.rbAbsMaster );
            this.panelAbsMasterSlave3.Controls.Add( this.buttonNextAbs4 );
            this.panelAbsMasterSlave3.Controls.Add( this.label9 );
            this.panelAbsMasterSlave3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAbsMasterSlave3.Location = new System.Drawing.Point( 0, 0 );
            this.panelAbsMasterSlave3.Name = "panelAbsMasterSlave3";
            this.panelAbsMasterSlave3.Size = new System.Drawing.Size( 392, 53 );
            this.panelAbsMasterSlave3.TabIndex = 0;
            // 
            // rbAbsSlave
            // 
            this.rbAbsSlave.AutoSize = true;
            this.rbAbsSlave.Location = new System.Drawing.Point( 135, 29 );
            this.rbAbsSlave.Name = "rbAbsSlave";
            this.rbAbsSlave.Size = new System.Drawing.Size( 52, 17 );
            this.rbAbsSlave.TabIndex = 1;
            this.rbAbsSlave.Tag = "SsiSlave";
            this.rbAbsSlave.Text = "Slave";
            this.rbAbsSlave.UseVisualStyleBackColor = true;
            this.rbAbsSlave.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.rbAbsSlave.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.rbAbsSlave.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // rbAbsMaster
            // 
            this.rbAbsMaster.AutoSize = true;
            this.rbAbsMaster.Checked = true;
            this.rbAbsMaster.Location = new System.Drawing.Point( 135, 6 );
            this.rbAbsMaster.Name = "rbAbsMaster";
            this.rbAbsMaster.Size = new System.Drawing.Size( 57, 17 );
            this.rbAbsMaster.TabIndex = 0;
            this.rbAbsMaster.TabStop = true;
            this.rbAbsMaster.Tag = "SsiMaster";
            this.rbAbsMaster.Text = "Master";
            this.rbAbsMaster.UseVisualStyleBackColor = true;
            this.rbAbsMaster.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.rbAbsMaster.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.rbAbsMaster.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // buttonNextAbs4
            // 
            this.buttonNextAbs4.Location = new System.Drawing.Point( 314, 26 );
            this.buttonNextAbs4.Name = "buttonNextAbs4";
            this.buttonNextAbs4.Size = new System.Drawing.Size( 75, 23 );
            this.buttonNextAbs4.TabIndex = 3;
            this.buttonNextAbs4.Text = "&Next (4)";
            this.buttonNextAbs4.UseVisualStyleBackColor = true;
            this.buttonNextAbs4.Click += new System.EventHandler( this.buttonNextAbs4_Click );
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point( 3, 8 );
            this.label9.Name = "label9";
            this.label9.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label9.Size = new System.Drawing.Size( 77, 13 );
            this.label9.TabIndex = 4;
            this.label9.Text = "SSI Operation";
            // 
            // panelInc
            // 
            this.panelInc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelInc.Controls.Add( this.panelIncExpert );
            this.panelInc.Controls.Add( this.panelIncWizard );
            this.panelInc.Controls.Add( this.panelIncSelectWizardOrExpert );
            this.panelInc.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInc.Location = new System.Drawing.Point( 3, 200 );
            this.panelInc.Margin = new System.Windows.Forms.Padding( 3, 30, 3, 3 );
            this.panelInc.Name = "panelInc";
            this.panelInc.Size = new System.Drawing.Size( 392, 675 );
            this.panelInc.TabIndex = 3;
            this.panelInc.Tag = "";
            this.panelInc.Visible = false;
            // 
            // panelIncExpert
            // 
            this.panelIncExpert.AutoSize = true;
            this.panelIncExpert.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelIncExpert.Controls.Add( this.gbIncExpSignal );
            this.panelIncExpert.Controls.Add( this.gbIncExpModes );
            this.panelIncExpert.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelIncExpert.Location = new System.Drawing.Point( 0, 89 );
            this.panelIncExpert.Name = "panelIncExpert";
            this.panelIncExpert.Size = new System.Drawing.Size( 392, 449 );
            this.panelIncExpert.TabIndex = 2;
            // 
            // gbIncExpSignal
            // 
            this.gbIncExpSignal.Controls.Add( this.labelIncExpertFilterMode );
            this.gbIncExpSignal.Controls.Add( this.cmbIncExpertDebounceFilterMode );
            this.gbIncExpSignal.Controls.Add( this.labelIncExpertFilterTime );
            this.gbIncExpSignal.Controls.Add( this.label4 );
            this.gbIncExpSignal.Controls.Add( this.tbIncExpertDebounceFilterTime );
            this.gbIncExpSignal.Controls.Add( this.cmbIncExpertInputCircuit );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertEnablePullUpInt );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertAnalogFilter );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertInvertPolarity );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertTerminationDif );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertEnable5VOut );
            this.gbIncExpSignal.Controls.Add( this.cbIncExpertEnablePullUpExt );
            this.gbIncExpSignal.Controls.Add( this.labelIncExpertDetectionLevel );
            this.gbIncExpSignal.Controls.Add( this.labelIncExpertInputSignalLevel );
            this.gbIncExpSignal.Controls.Add( this.labelIncExpertEnablePullUp );
            this.gbIncExpSignal.Controls.Add( this.cmbIncExpertDetectionLevel );
            this.gbIncExpSignal.Controls.Add( this.cmbIncExpertInputSignalLevel );
            this.gbIncExpSignal.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbIncExpSignal.Location = new System.Drawing.Point( 0, 180 );
            this.gbIncExpSignal.Margin = new System.Windows.Forms.Padding( 0 );
            this.gbIncExpSignal.Name = "gbIncExpSignal";
            this.gbIncExpSignal.Size = new System.Drawing.Size( 392, 269 );
            this.gbIncExpSignal.TabIndex = 1;
            this.gbIncExpSignal.TabStop = false;
            this.gbIncExpSignal.Text = "Signal settings";
            // 
            // labelIncExpertFilterMode
            // 
            this.labelIncExpertFilterMode.AutoSize = true;
            this.labelIncExpertFilterMode.Location = new System.Drawing.Point( 3, 217 );
            this.labelIncExpertFilterMode.Name = "labelIncExpertFilterMode";
            this.labelIncExpertFilterMode.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelIncExpertFilterMode.Size = new System.Drawing.Size( 83, 13 );
            this.labelIncExpertFilterMode.TabIndex = 2;
            this.labelIncExpertFilterMode.Tag = "DebounceFilter";
            this.labelIncExpertFilterMode.Text = "Debounce filter";
            this.labelIncExpertFilterMode.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelIncExpertFilterMode.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbIncExpertDebounceFilterMode
            // 
            this.cmbIncExpertDebounceFilterMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncExpertDebounceFilterMode.FormattingEnabled = true;
            this.cmbIncExpertDebounceFilterMode.Location = new System.Drawing.Point( 135, 214 );
            this.cmbIncExpertDebounceFilterMode.Name = "cmbIncExpertDebounceFilterMode";
            this.cmbIncExpertDebounceFilterMode.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncExpertDebounceFilterMode.TabIndex = 9;
            this.cmbIncExpertDebounceFilterMode.Tag = "DebounceFilter";
            this.cmbIncExpertDebounceFilterMode.SelectedIndexChanged += new System.EventHandler( this.cmbIncExpertDebounceFilterMode_SelectedIndexChanged );
            this.cmbIncExpertDebounceFilterMode.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncExpertDebounceFilterMode.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncExpertDebounceFilterMode.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // labelIncExpertFilterTime
            // 
            this.labelIncExpertFilterTime.AutoSize = true;
            this.labelIncExpertFilterTime.Location = new System.Drawing.Point( 3, 244 );
            this.labelIncExpertFilterTime.Name = "labelIncExpertFilterTime";
            this.labelIncExpertFilterTime.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelIncExpertFilterTime.Size = new System.Drawing.Size( 103, 13 );
            this.labelIncExpertFilterTime.TabIndex = 2;
            this.labelIncExpertFilterTime.Tag = "DebounceFilter";
            this.labelIncExpertFilterTime.Text = "Debounce time (µs)";
            this.labelIncExpertFilterTime.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelIncExpertFilterTime.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 3, 22 );
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label4.Size = new System.Drawing.Size( 66, 13 );
            this.label4.TabIndex = 2;
            this.label4.Tag = "UcoInputCircuit";
            this.label4.Text = "Input circuit";
            this.label4.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.label4.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // tbIncExpertDebounceFilterTime
            // 
            this.tbIncExpertDebounceFilterTime.Location = new System.Drawing.Point( 135, 241 );
            this.tbIncExpertDebounceFilterTime.Name = "tbIncExpertDebounceFilterTime";
            this.tbIncExpertDebounceFilterTime.Size = new System.Drawing.Size( 118, 20 );
            this.tbIncExpertDebounceFilterTime.TabIndex = 10;
            this.tbIncExpertDebounceFilterTime.Tag = "DebounceFilter";
            this.tbIncExpertDebounceFilterTime.TextChanged += new System.EventHandler( this.tbIncExpertFilterTime_TextChanged );
            this.tbIncExpertDebounceFilterTime.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.tbIncExpertDebounceFilterTime.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.tbIncExpertDebounceFilterTime.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbIncExpertInputCircuit
            // 
            this.cmbIncExpertInputCircuit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncExpertInputCircuit.FormattingEnabled = true;
            this.cmbIncExpertInputCircuit.Items.AddRange( new object[] {
            "Single ended",
            "Differential"} );
            this.cmbIncExpertInputCircuit.Location = new System.Drawing.Point( 135, 19 );
            this.cmbIncExpertInputCircuit.Name = "cmbIncExpertInputCircuit";
            this.cmbIncExpertInputCircuit.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncExpertInputCircuit.TabIndex = 0;
            this.cmbIncExpertInputCircuit.Tag = "UcoInputCircuit";
            this.cmbIncExpertInputCircuit.SelectedIndexChanged += new System.EventHandler( this.cmbIncExpertInputCircuit_SelectedIndexChanged );
            this.cmbIncExpertInputCircuit.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncExpertInputCircuit.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncExpertInputCircuit.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEnablePullUpInt
            // 
            this.cbIncExpertEnablePullUpInt.AutoSize = true;
            this.cbIncExpertEnablePullUpInt.Location = new System.Drawing.Point( 135, 123 );
            this.cbIncExpertEnablePullUpInt.Name = "cbIncExpertEnablePullUpInt";
            this.cbIncExpertEnablePullUpInt.Size = new System.Drawing.Size( 38, 17 );
            this.cbIncExpertEnablePullUpInt.TabIndex = 4;
            this.cbIncExpertEnablePullUpInt.Tag = "PullUpInt";
            this.cbIncExpertEnablePullUpInt.Text = "Int";
            this.cbIncExpertEnablePullUpInt.UseVisualStyleBackColor = true;
            this.cbIncExpertEnablePullUpInt.CheckedChanged += new System.EventHandler( this.cbIncExpertEnablePullUpInt_CheckedChanged );
            this.cbIncExpertEnablePullUpInt.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEnablePullUpInt.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEnablePullUpInt.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertAnalogFilter
            // 
            this.cbIncExpertAnalogFilter.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertAnalogFilter.Location = new System.Drawing.Point( 6, 191 );
            this.cbIncExpertAnalogFilter.Name = "cbIncExpertAnalogFilter";
            this.cbIncExpertAnalogFilter.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertAnalogFilter.TabIndex = 8;
            this.cbIncExpertAnalogFilter.Tag = "AnalogFilter";
            this.cbIncExpertAnalogFilter.Text = "Analog filter";
            this.cbIncExpertAnalogFilter.UseVisualStyleBackColor = true;
            this.cbIncExpertAnalogFilter.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertAnalogFilter.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertAnalogFilter.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertInvertPolarity
            // 
            this.cbIncExpertInvertPolarity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertInvertPolarity.Location = new System.Drawing.Point( 6, 168 );
            this.cbIncExpertInvertPolarity.Name = "cbIncExpertInvertPolarity";
            this.cbIncExpertInvertPolarity.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertInvertPolarity.TabIndex = 7;
            this.cbIncExpertInvertPolarity.Tag = "InvertPolarity";
            this.cbIncExpertInvertPolarity.Text = "Invert polarity";
            this.cbIncExpertInvertPolarity.UseVisualStyleBackColor = true;
            this.cbIncExpertInvertPolarity.CheckedChanged += new System.EventHandler( this.cbIncExpertInvertPolarity_CheckedChanged );
            this.cbIncExpertInvertPolarity.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertInvertPolarity.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertInvertPolarity.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertTerminationDif
            // 
            this.cbIncExpertTerminationDif.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertTerminationDif.Location = new System.Drawing.Point( 6, 46 );
            this.cbIncExpertTerminationDif.Name = "cbIncExpertTerminationDif";
            this.cbIncExpertTerminationDif.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertTerminationDif.TabIndex = 1;
            this.cbIncExpertTerminationDif.Tag = "TerminationDiF";
            this.cbIncExpertTerminationDif.Text = "Termination DIF";
            this.cbIncExpertTerminationDif.UseVisualStyleBackColor = true;
            this.cbIncExpertTerminationDif.CheckedChanged += new System.EventHandler( this.cbIncExpertTerminationDif_CheckedChanged );
            this.cbIncExpertTerminationDif.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertTerminationDif.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertTerminationDif.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEnable5VOut
            // 
            this.cbIncExpertEnable5VOut.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertEnable5VOut.Location = new System.Drawing.Point( 6, 145 );
            this.cbIncExpertEnable5VOut.Name = "cbIncExpertEnable5VOut";
            this.cbIncExpertEnable5VOut.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertEnable5VOut.TabIndex = 6;
            this.cbIncExpertEnable5VOut.Tag = "Uco5VoltOut";
            this.cbIncExpertEnable5VOut.Text = "Enable 5V out";
            this.cbIncExpertEnable5VOut.UseVisualStyleBackColor = true;
            this.cbIncExpertEnable5VOut.CheckedChanged += new System.EventHandler( this.cbIncEnable5v_CheckedChanged );
            this.cbIncExpertEnable5VOut.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEnable5VOut.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEnable5VOut.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEnablePullUpExt
            // 
            this.cbIncExpertEnablePullUpExt.AutoSize = true;
            this.cbIncExpertEnablePullUpExt.Location = new System.Drawing.Point( 186, 123 );
            this.cbIncExpertEnablePullUpExt.Name = "cbIncExpertEnablePullUpExt";
            this.cbIncExpertEnablePullUpExt.Size = new System.Drawing.Size( 41, 17 );
            this.cbIncExpertEnablePullUpExt.TabIndex = 5;
            this.cbIncExpertEnablePullUpExt.Tag = "PullUpExt";
            this.cbIncExpertEnablePullUpExt.Text = "Ext";
            this.cbIncExpertEnablePullUpExt.UseVisualStyleBackColor = true;
            this.cbIncExpertEnablePullUpExt.CheckedChanged += new System.EventHandler( this.cbIncExpertEnablePullUpExt_CheckedChanged );
            this.cbIncExpertEnablePullUpExt.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEnablePullUpExt.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEnablePullUpExt.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // labelIncExpertDetectionLevel
            // 
            this.labelIncExpertDetectionLevel.AutoSize = true;
            this.labelIncExpertDetectionLevel.Location = new System.Drawing.Point( 3, 99 );
            this.labelIncExpertDetectionLevel.Name = "labelIncExpertDetectionLevel";
            this.labelIncExpertDetectionLevel.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelIncExpertDetectionLevel.Size = new System.Drawing.Size( 82, 13 );
            this.labelIncExpertDetectionLevel.TabIndex = 2;
            this.labelIncExpertDetectionLevel.Tag = "TTLThreshold";
            this.labelIncExpertDetectionLevel.Text = "Detection level";
            this.labelIncExpertDetectionLevel.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelIncExpertDetectionLevel.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // labelIncExpertInputSignalLevel
            // 
            this.labelIncExpertInputSignalLevel.AutoSize = true;
            this.labelIncExpertInputSignalLevel.Location = new System.Drawing.Point( 3, 72 );
            this.labelIncExpertInputSignalLevel.Name = "labelIncExpertInputSignalLevel";
            this.labelIncExpertInputSignalLevel.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelIncExpertInputSignalLevel.Size = new System.Drawing.Size( 90, 13 );
            this.labelIncExpertInputSignalLevel.TabIndex = 2;
            this.labelIncExpertInputSignalLevel.Tag = "InputLevel";
            this.labelIncExpertInputSignalLevel.Text = "Input signal level";
            this.labelIncExpertInputSignalLevel.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelIncExpertInputSignalLevel.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // labelIncExpertEnablePullUp
            // 
            this.labelIncExpertEnablePullUp.AutoSize = true;
            this.labelIncExpertEnablePullUp.Location = new System.Drawing.Point( 3, 124 );
            this.labelIncExpertEnablePullUp.Name = "labelIncExpertEnablePullUp";
            this.labelIncExpertEnablePullUp.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelIncExpertEnablePullUp.Size = new System.Drawing.Size( 78, 13 );
            this.labelIncExpertEnablePullUp.TabIndex = 5;
            this.labelIncExpertEnablePullUp.Tag = "PullUpInfo";
            this.labelIncExpertEnablePullUp.Text = "Enable pull up";
            this.labelIncExpertEnablePullUp.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.labelIncExpertEnablePullUp.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbIncExpertDetectionLevel
            // 
            this.cmbIncExpertDetectionLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncExpertDetectionLevel.FormattingEnabled = true;
            this.cmbIncExpertDetectionLevel.Location = new System.Drawing.Point( 135, 96 );
            this.cmbIncExpertDetectionLevel.Name = "cmbIncExpertDetectionLevel";
            this.cmbIncExpertDetectionLevel.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncExpertDetectionLevel.TabIndex = 3;
            this.cmbIncExpertDetectionLevel.Tag = "TTLThreshold";
            this.cmbIncExpertDetectionLevel.SelectedIndexChanged += new System.EventHandler( this.cmbIncExpertDetectionLevel_SelectedIndexChanged );
            this.cmbIncExpertDetectionLevel.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncExpertDetectionLevel.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncExpertDetectionLevel.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbIncExpertInputSignalLevel
            // 
            this.cmbIncExpertInputSignalLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncExpertInputSignalLevel.FormattingEnabled = true;
            this.cmbIncExpertInputSignalLevel.Items.AddRange( new object[] {
            "TTL 5V",
            "HTL 24V"} );
            this.cmbIncExpertInputSignalLevel.Location = new System.Drawing.Point( 135, 69 );
            this.cmbIncExpertInputSignalLevel.Name = "cmbIncExpertInputSignalLevel";
            this.cmbIncExpertInputSignalLevel.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncExpertInputSignalLevel.TabIndex = 2;
            this.cmbIncExpertInputSignalLevel.Tag = "InputLevel";
            this.cmbIncExpertInputSignalLevel.SelectedIndexChanged += new System.EventHandler( this.cmbIncExpertInputSignalLevel_SelectedIndexChanged );
            this.cmbIncExpertInputSignalLevel.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncExpertInputSignalLevel.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncExpertInputSignalLevel.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // gbIncExpModes
            // 
            this.gbIncExpModes.Controls.Add( this.cbIncExpertDetectRisingEdge );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertResetOnN );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertEdgeFb );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertEdgeRa );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertEdgeRb );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertEdgeFa );
            this.gbIncExpModes.Controls.Add( this.label2 );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertDivideBy4 );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertBAsQualifier );
            this.gbIncExpModes.Controls.Add( this.cbIncExpertQuadrature );
            this.gbIncExpModes.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbIncExpModes.Location = new System.Drawing.Point( 0, 0 );
            this.gbIncExpModes.Name = "gbIncExpModes";
            this.gbIncExpModes.Size = new System.Drawing.Size( 392, 180 );
            this.gbIncExpModes.TabIndex = 0;
            this.gbIncExpModes.TabStop = false;
            this.gbIncExpModes.Text = "Incremental mode settings";
            // 
            // cbIncExpertDetectRisingEdge
            // 
            this.cbIncExpertDetectRisingEdge.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertDetectRisingEdge.Location = new System.Drawing.Point( 6, 42 );
            this.cbIncExpertDetectRisingEdge.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 3 );
            this.cbIncExpertDetectRisingEdge.Name = "cbIncExpertDetectRisingEdge";
            this.cbIncExpertDetectRisingEdge.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertDetectRisingEdge.TabIndex = 1;
            this.cbIncExpertDetectRisingEdge.Tag = "DetectRisingEdgeN";
            this.cbIncExpertDetectRisingEdge.Text = "Detect rising edge";
            this.cbIncExpertDetectRisingEdge.UseVisualStyleBackColor = true;
            this.cbIncExpertDetectRisingEdge.CheckedChanged += new System.EventHandler( this.cbIncExpertDetectRisingEdge_CheckedChanged );
            this.cbIncExpertDetectRisingEdge.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertDetectRisingEdge.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertDetectRisingEdge.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertResetOnN
            // 
            this.cbIncExpertResetOnN.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertResetOnN.Location = new System.Drawing.Point( 6, 19 );
            this.cbIncExpertResetOnN.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 3 );
            this.cbIncExpertResetOnN.Name = "cbIncExpertResetOnN";
            this.cbIncExpertResetOnN.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertResetOnN.TabIndex = 0;
            this.cbIncExpertResetOnN.Tag = "UcoSampleResetOnN";
            this.cbIncExpertResetOnN.Text = "Counter reset on N";
            this.cbIncExpertResetOnN.UseVisualStyleBackColor = true;
            this.cbIncExpertResetOnN.CheckedChanged += new System.EventHandler( this.cbIncExpertResetOnN_CheckedChanged );
            this.cbIncExpertResetOnN.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertResetOnN.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertResetOnN.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEdgeFb
            // 
            this.cbIncExpertEdgeFb.AutoSize = true;
            this.cbIncExpertEdgeFb.Enabled = false;
            this.cbIncExpertEdgeFb.Location = new System.Drawing.Point( 186, 134 );
            this.cbIncExpertEdgeFb.Name = "cbIncExpertEdgeFb";
            this.cbIncExpertEdgeFb.Size = new System.Drawing.Size( 39, 17 );
            this.cbIncExpertEdgeFb.TabIndex = 7;
            this.cbIncExpertEdgeFb.Tag = "UseCounterEdges";
            this.cbIncExpertEdgeFb.Text = "↓B";
            this.cbIncExpertEdgeFb.UseVisualStyleBackColor = true;
            this.cbIncExpertEdgeFb.CheckedChanged += new System.EventHandler( this.cbIncExpertEdgeFb_CheckedChanged );
            this.cbIncExpertEdgeFb.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEdgeFb.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEdgeFb.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEdgeRa
            // 
            this.cbIncExpertEdgeRa.AutoSize = true;
            this.cbIncExpertEdgeRa.Checked = true;
            this.cbIncExpertEdgeRa.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncExpertEdgeRa.Enabled = false;
            this.cbIncExpertEdgeRa.Location = new System.Drawing.Point( 135, 111 );
            this.cbIncExpertEdgeRa.Name = "cbIncExpertEdgeRa";
            this.cbIncExpertEdgeRa.Size = new System.Drawing.Size( 39, 17 );
            this.cbIncExpertEdgeRa.TabIndex = 4;
            this.cbIncExpertEdgeRa.Tag = "UseCounterEdges";
            this.cbIncExpertEdgeRa.Text = "↑A";
            this.cbIncExpertEdgeRa.UseVisualStyleBackColor = true;
            this.cbIncExpertEdgeRa.CheckedChanged += new System.EventHandler( this.cbIncExpertEdgeRa_CheckedChanged );
            this.cbIncExpertEdgeRa.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEdgeRa.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEdgeRa.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEdgeRb
            // 
            this.cbIncExpertEdgeRb.AutoSize = true;
            this.cbIncExpertEdgeRb.Enabled = false;
            this.cbIncExpertEdgeRb.Location = new System.Drawing.Point( 135, 134 );
            this.cbIncExpertEdgeRb.Name = "cbIncExpertEdgeRb";
            this.cbIncExpertEdgeRb.Size = new System.Drawing.Size( 39, 17 );
            this.cbIncExpertEdgeRb.TabIndex = 6;
            this.cbIncExpertEdgeRb.Tag = "UseCounterEdges";
            this.cbIncExpertEdgeRb.Text = "↑B";
            this.cbIncExpertEdgeRb.UseVisualStyleBackColor = true;
            this.cbIncExpertEdgeRb.CheckedChanged += new System.EventHandler( this.cbIncExpertEdgeRb_CheckedChanged );
            this.cbIncExpertEdgeRb.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEdgeRb.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEdgeRb.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertEdgeFa
            // 
            this.cbIncExpertEdgeFa.AutoSize = true;
            this.cbIncExpertEdgeFa.Location = new System.Drawing.Point( 186, 111 );
            this.cbIncExpertEdgeFa.Name = "cbIncExpertEdgeFa";
            this.cbIncExpertEdgeFa.Size = new System.Drawing.Size( 39, 17 );
            this.cbIncExpertEdgeFa.TabIndex = 5;
            this.cbIncExpertEdgeFa.Tag = "UseCounterEdges";
            this.cbIncExpertEdgeFa.Text = "↓A";
            this.cbIncExpertEdgeFa.UseVisualStyleBackColor = true;
            this.cbIncExpertEdgeFa.CheckedChanged += new System.EventHandler( this.cbIncExpertEdgeFa_CheckedChanged );
            this.cbIncExpertEdgeFa.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertEdgeFa.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertEdgeFa.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 3, 112 );
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label2.Size = new System.Drawing.Size( 62, 13 );
            this.label2.TabIndex = 5;
            this.label2.Tag = "UseCounterEdges";
            this.label2.Text = "Use edges";
            this.label2.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.label2.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertDivideBy4
            // 
            this.cbIncExpertDivideBy4.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertDivideBy4.Location = new System.Drawing.Point( 6, 157 );
            this.cbIncExpertDivideBy4.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 3 );
            this.cbIncExpertDivideBy4.Name = "cbIncExpertDivideBy4";
            this.cbIncExpertDivideBy4.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertDivideBy4.TabIndex = 8;
            this.cbIncExpertDivideBy4.Tag = "DivideCounterBy4";
            this.cbIncExpertDivideBy4.Text = "Divide counter by 4";
            this.cbIncExpertDivideBy4.UseVisualStyleBackColor = true;
            this.cbIncExpertDivideBy4.CheckedChanged += new System.EventHandler( this.cbIncExpertDivideBy4_CheckedChanged );
            this.cbIncExpertDivideBy4.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertDivideBy4.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertDivideBy4.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertBAsQualifier
            // 
            this.cbIncExpertBAsQualifier.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertBAsQualifier.Location = new System.Drawing.Point( 6, 88 );
            this.cbIncExpertBAsQualifier.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 3 );
            this.cbIncExpertBAsQualifier.Name = "cbIncExpertBAsQualifier";
            this.cbIncExpertBAsQualifier.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertBAsQualifier.TabIndex = 3;
            this.cbIncExpertBAsQualifier.Tag = "BAsQualifier";
            this.cbIncExpertBAsQualifier.Text = "B as qualifier";
            this.cbIncExpertBAsQualifier.UseVisualStyleBackColor = true;
            this.cbIncExpertBAsQualifier.CheckedChanged += new System.EventHandler( this.cbIncExpertBAsQualifier_CheckedChanged );
            this.cbIncExpertBAsQualifier.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertBAsQualifier.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertBAsQualifier.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cbIncExpertQuadrature
            // 
            this.cbIncExpertQuadrature.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncExpertQuadrature.Location = new System.Drawing.Point( 6, 65 );
            this.cbIncExpertQuadrature.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 3 );
            this.cbIncExpertQuadrature.Name = "cbIncExpertQuadrature";
            this.cbIncExpertQuadrature.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncExpertQuadrature.TabIndex = 2;
            this.cbIncExpertQuadrature.Tag = "DirectQuadratureMode";
            this.cbIncExpertQuadrature.Text = "Quadrature mode";
            this.cbIncExpertQuadrature.UseVisualStyleBackColor = true;
            this.cbIncExpertQuadrature.CheckedChanged += new System.EventHandler( this.cbIncExpertQuadrature_CheckedChanged );
            this.cbIncExpertQuadrature.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncExpertQuadrature.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncExpertQuadrature.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // panelIncWizard
            // 
            this.panelIncWizard.Controls.Add( this.cmbIncInputCircuit );
            this.panelIncWizard.Controls.Add( this.cmbIncInputSignalLevel );
            this.panelIncWizard.Controls.Add( this.label14 );
            this.panelIncWizard.Controls.Add( this.cbIncResetOnN );
            this.panelIncWizard.Controls.Add( this.label13 );
            this.panelIncWizard.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelIncWizard.Location = new System.Drawing.Point( 0, 23 );
            this.panelIncWizard.Name = "panelIncWizard";
            this.panelIncWizard.Size = new System.Drawing.Size( 392, 66 );
            this.panelIncWizard.TabIndex = 1;
            // 
            // cmbIncInputCircuit
            // 
            this.cmbIncInputCircuit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncInputCircuit.FormattingEnabled = true;
            this.cmbIncInputCircuit.Items.AddRange( new object[] {
            "Single ended",
            "Differential"} );
            this.cmbIncInputCircuit.Location = new System.Drawing.Point( 135, 23 );
            this.cmbIncInputCircuit.Name = "cmbIncInputCircuit";
            this.cmbIncInputCircuit.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncInputCircuit.TabIndex = 1;
            this.cmbIncInputCircuit.Tag = "UcoInputCircuit";
            this.cmbIncInputCircuit.SelectedIndexChanged += new System.EventHandler( this.cmbIncInputCicuit_SelectedIndexChanged );
            this.cmbIncInputCircuit.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncInputCircuit.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncInputCircuit.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // cmbIncInputSignalLevel
            // 
            this.cmbIncInputSignalLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIncInputSignalLevel.FormattingEnabled = true;
            this.cmbIncInputSignalLevel.Items.AddRange( new object[] {
            "TTL 5V",
            "HTL 24V"} );
            this.cmbIncInputSignalLevel.Location = new System.Drawing.Point( 135, 50 );
            this.cmbIncInputSignalLevel.Name = "cmbIncInputSignalLevel";
            this.cmbIncInputSignalLevel.Size = new System.Drawing.Size( 118, 21 );
            this.cmbIncInputSignalLevel.TabIndex = 2;
            this.cmbIncInputSignalLevel.Tag = "";
            this.cmbIncInputSignalLevel.SelectedIndexChanged += new System.EventHandler( this.cmbIncInputSignalLevel_SelectedIndexChanged );
            this.cmbIncInputSignalLevel.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cmbIncInputSignalLevel.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cmbIncInputSignalLevel.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point( 3, 53 );
            this.label14.Name = "label14";
            this.label14.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label14.Size = new System.Drawing.Size( 90, 13 );
            this.label14.TabIndex = 2;
            this.label14.Text = "Input signal level";
            // 
            // cbIncResetOnN
            // 
            this.cbIncResetOnN.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbIncResetOnN.Location = new System.Drawing.Point( 6, 3 );
            this.cbIncResetOnN.Margin = new System.Windows.Forms.Padding( 0 );
            this.cbIncResetOnN.Name = "cbIncResetOnN";
            this.cbIncResetOnN.Size = new System.Drawing.Size( 143, 17 );
            this.cbIncResetOnN.TabIndex = 0;
            this.cbIncResetOnN.Tag = "UcoSampleResetOnN";
            this.cbIncResetOnN.Text = "Counter reset on N";
            this.cbIncResetOnN.UseVisualStyleBackColor = true;
            this.cbIncResetOnN.CheckedChanged += new System.EventHandler( this.cbIncResetOnN_CheckedChanged );
            this.cbIncResetOnN.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbIncResetOnN.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbIncResetOnN.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point( 3, 26 );
            this.label13.Name = "label13";
            this.label13.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label13.Size = new System.Drawing.Size( 66, 13 );
            this.label13.TabIndex = 2;
            this.label13.Text = "Input circuit";
            // 
            // panelIncSelectWizardOrExpert
            // 
            this.panelIncSelectWizardOrExpert.AutoSize = true;
            this.panelIncSelectWizardOrExpert.Controls.Add( this.cbExpertMode );
            this.panelIncSelectWizardOrExpert.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelIncSelectWizardOrExpert.Location = new System.Drawing.Point( 0, 0 );
            this.panelIncSelectWizardOrExpert.Name = "panelIncSelectWizardOrExpert";
            this.panelIncSelectWizardOrExpert.Size = new System.Drawing.Size( 392, 23 );
            this.panelIncSelectWizardOrExpert.TabIndex = 0;
            // 
            // cbExpertMode
            // 
            this.cbExpertMode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbExpertMode.Location = new System.Drawing.Point( 6, 3 );
            this.cbExpertMode.Name = "cbExpertMode";
            this.cbExpertMode.Size = new System.Drawing.Size( 143, 17 );
            this.cbExpertMode.TabIndex = 0;
            this.cbExpertMode.Tag = "DescExpertMode";
            this.cbExpertMode.Text = "Use e&xpert mode";
            this.cbExpertMode.CheckedChanged += new System.EventHandler( this.cbExpertMode_CheckedChanged );
            this.cbExpertMode.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.cbExpertMode.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.cbExpertMode.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // panelEncoderType
            // 
            this.panelEncoderType.Controls.Add( this.rbEncoderIncremental );
            this.panelEncoderType.Controls.Add( this.rbEncoderAbsolute );
            this.panelEncoderType.Controls.Add( this.buttonNext3 );
            this.panelEncoderType.Controls.Add( this.label6 );
            this.panelEncoderType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEncoderType.Location = new System.Drawing.Point( 3, 141 );
            this.panelEncoderType.Name = "panelEncoderType";
            this.panelEncoderType.Size = new System.Drawing.Size( 392, 59 );
            this.panelEncoderType.TabIndex = 1;
            this.panelEncoderType.Visible = false;
            // 
            // rbEncoderIncremental
            // 
            this.rbEncoderIncremental.AutoSize = true;
            this.rbEncoderIncremental.Checked = true;
            this.rbEncoderIncremental.Location = new System.Drawing.Point( 135, 6 );
            this.rbEncoderIncremental.Name = "rbEncoderIncremental";
            this.rbEncoderIncremental.Size = new System.Drawing.Size( 80, 17 );
            this.rbEncoderIncremental.TabIndex = 0;
            this.rbEncoderIncremental.TabStop = true;
            this.rbEncoderIncremental.Tag = "ModesIncrementalEnc";
            this.rbEncoderIncremental.Text = "Incremental";
            this.rbEncoderIncremental.UseVisualStyleBackColor = true;
            this.rbEncoderIncremental.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.rbEncoderIncremental.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.rbEncoderIncremental.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // rbEncoderAbsolute
            // 
            this.rbEncoderAbsolute.AutoSize = true;
            this.rbEncoderAbsolute.Location = new System.Drawing.Point( 135, 29 );
            this.rbEncoderAbsolute.Name = "rbEncoderAbsolute";
            this.rbEncoderAbsolute.Size = new System.Drawing.Size( 95, 17 );
            this.rbEncoderAbsolute.TabIndex = 1;
            this.rbEncoderAbsolute.Tag = "ModesAbsoluteEnc";
            this.rbEncoderAbsolute.Text = "Absolute (SSI) ";
            this.rbEncoderAbsolute.UseVisualStyleBackColor = true;
            this.rbEncoderAbsolute.Enter += new System.EventHandler( this.ControlHelpPicture_Enter );
            this.rbEncoderAbsolute.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.rbEncoderAbsolute.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // buttonNext3
            // 
            this.buttonNext3.Location = new System.Drawing.Point( 314, 26 );
            this.buttonNext3.Name = "buttonNext3";
            this.buttonNext3.Size = new System.Drawing.Size( 75, 23 );
            this.buttonNext3.TabIndex = 2;
            this.buttonNext3.Text = "&Next (3)";
            this.buttonNext3.UseVisualStyleBackColor = true;
            this.buttonNext3.Click += new System.EventHandler( this.buttonNext3_Click );
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 3, 8 );
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.label6.Size = new System.Drawing.Size( 74, 13 );
            this.label6.TabIndex = 0;
            this.label6.Text = "Encoder type";
            this.label6.MouseEnter += new System.EventHandler( this.ControlHelpPicture_MouseEnter );
            this.label6.MouseLeave += new System.EventHandler( this.ControlHelpPicture_MouseLeave );
            // 
            // panelDeviceCommon
            // 
            this.panelDeviceCommon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDeviceCommon.Controls.Add( this.panelVendorAndDeviceName );
            this.panelDeviceCommon.Controls.Add( this.buttonNext2 );
            this.panelDeviceCommon.Controls.Add( this.tbFileVersion );
            this.panelDeviceCommon.Controls.Add( this.tbFilename );
            this.panelDeviceCommon.Controls.Add( this.labelFileVersion );
            this.panelDeviceCommon.Controls.Add( this.labelFilename );
            this.panelDeviceCommon.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDeviceCommon.Location = new System.Drawing.Point( 3, 16 );
            this.panelDeviceCommon.Name = "panelDeviceCommon";
            this.panelDeviceCommon.Size = new System.Drawing.Size( 392, 125 );
            this.panelDeviceCommon.TabIndex = 0;
            // 
            // panelVendorAndDeviceName
            // 
            this.panelVendorAndDeviceName.Controls.Add( this.labelVendorName );
            this.panelVendorAndDeviceName.Controls.Add( this.labelDeviceName );
            this.panelVendorAndDeviceName.Controls.Add( this.tbDeviceName );
            this.panelVendorAndDeviceName.Controls.Add( this.tbVendorName );
            this.panelVendorAndDeviceName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelVendorAndDeviceName.Location = new System.Drawing.Point( 0, 0 );
            this.panelVendorAndDeviceName.Name = "panelVendorAndDeviceName";
            this.panelVendorAndDeviceName.Size = new System.Drawing.Size( 392, 53 );
            this.panelVendorAndDeviceName.TabIndex = 0;
            // 
            // labelVendorName
            // 
            this.labelVendorName.AutoSize = true;
            this.labelVendorName.Location = new System.Drawing.Point( 3, 6 );
            this.labelVendorName.Name = "labelVendorName";
            this.labelVendorName.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelVendorName.Size = new System.Drawing.Size( 74, 13 );
            this.labelVendorName.TabIndex = 2;
            this.labelVendorName.Text = "Vendor name";
            // 
            // labelDeviceName
            // 
            this.labelDeviceName.AutoSize = true;
            this.labelDeviceName.Location = new System.Drawing.Point( 3, 32 );
            this.labelDeviceName.Name = "labelDeviceName";
            this.labelDeviceName.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelDeviceName.Size = new System.Drawing.Size( 74, 13 );
            this.labelDeviceName.TabIndex = 2;
            this.labelDeviceName.Text = "Device name";
            // 
            // tbDeviceName
            // 
            this.tbDeviceName.Location = new System.Drawing.Point( 135, 29 );
            this.tbDeviceName.Name = "tbDeviceName";
            this.tbDeviceName.Size = new System.Drawing.Size( 164, 20 );
            this.tbDeviceName.TabIndex = 1;
            this.tbDeviceName.Text = "dev-nm";
            this.tbDeviceName.TextChanged += new System.EventHandler( this.tbDeviceName_TextChanged );
            // 
            // tbVendorName
            // 
            this.tbVendorName.Location = new System.Drawing.Point( 135, 3 );
            this.tbVendorName.Name = "tbVendorName";
            this.tbVendorName.Size = new System.Drawing.Size( 164, 20 );
            this.tbVendorName.TabIndex = 0;
            this.tbVendorName.Text = "vnd";
            this.tbVendorName.TextChanged += new System.EventHandler( this.tbVendorName_TextChanged );
            // 
            // buttonNext2
            // 
            this.buttonNext2.Location = new System.Drawing.Point( 314, 79 );
            this.buttonNext2.Name = "buttonNext2";
            this.buttonNext2.Size = new System.Drawing.Size( 75, 23 );
            this.buttonNext2.TabIndex = 4;
            this.buttonNext2.Text = "&Next (2)";
            this.buttonNext2.UseVisualStyleBackColor = true;
            this.buttonNext2.Click += new System.EventHandler( this.buttonNext2_Click );
            // 
            // tbFileVersion
            // 
            this.tbFileVersion.Location = new System.Drawing.Point( 135, 55 );
            this.tbFileVersion.Name = "tbFileVersion";
            this.tbFileVersion.Size = new System.Drawing.Size( 164, 20 );
            this.tbFileVersion.TabIndex = 2;
            this.tbFileVersion.Text = "9.99";
            this.tbFileVersion.TextChanged += new System.EventHandler( this.tbFileVersion_TextChanged );
            // 
            // tbFilename
            // 
            this.tbFilename.Location = new System.Drawing.Point( 135, 81 );
            this.tbFilename.Name = "tbFilename";
            this.tbFilename.ReadOnly = true;
            this.tbFilename.Size = new System.Drawing.Size( 164, 20 );
            this.tbFilename.TabIndex = 3;
            this.tbFilename.TabStop = false;
            // 
            // labelFileVersion
            // 
            this.labelFileVersion.AutoSize = true;
            this.labelFileVersion.Location = new System.Drawing.Point( 3, 58 );
            this.labelFileVersion.Name = "labelFileVersion";
            this.labelFileVersion.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelFileVersion.Size = new System.Drawing.Size( 64, 13 );
            this.labelFileVersion.TabIndex = 2;
            this.labelFileVersion.Text = "File version";
            // 
            // labelFilename
            // 
            this.labelFilename.AutoSize = true;
            this.labelFilename.Location = new System.Drawing.Point( 3, 84 );
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Padding = new System.Windows.Forms.Padding( 4, 0, 0, 0 );
            this.labelFilename.Size = new System.Drawing.Size( 97, 13 );
            this.labelFilename.TabIndex = 2;
            this.labelFilename.Text = "Resulting filename";
            // 
            // gbComments
            // 
            this.gbComments.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.gbComments.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbComments.Controls.Add( this.tbComment );
            this.gbComments.Location = new System.Drawing.Point( 416, 539 );
            this.gbComments.Name = "gbComments";
            this.gbComments.Size = new System.Drawing.Size( 508, 192 );
            this.gbComments.TabIndex = 4;
            this.gbComments.TabStop = false;
            this.gbComments.Text = "Comments";
            // 
            // tbComment
            // 
            this.tbComment.AcceptsReturn = true;
            this.tbComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbComment.Location = new System.Drawing.Point( 3, 16 );
            this.tbComment.Multiline = true;
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size( 502, 173 );
            this.tbComment.TabIndex = 2;
            this.tbComment.Leave += new System.EventHandler( this.tbComment_Leave );
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelButtons.Controls.Add( this.buttonOpen );
            this.panelButtons.Controls.Add( this.buttonForceSave );
            this.panelButtons.Controls.Add( this.buttonRevert );
            this.panelButtons.Controls.Add( this.buttonSave );
            this.panelButtons.Location = new System.Drawing.Point( 416, 732 );
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size( 508, 29 );
            this.panelButtons.TabIndex = 5;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonOpen.Location = new System.Drawing.Point( 271, 3 );
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOpen.TabIndex = 1;
            this.buttonOpen.Text = "&Open";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler( this.buttonOpen_Click );
            // 
            // buttonForceSave
            // 
            this.buttonForceSave.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonForceSave.ForeColor = System.Drawing.Color.Maroon;
            this.buttonForceSave.Location = new System.Drawing.Point( 190, 3 );
            this.buttonForceSave.Name = "buttonForceSave";
            this.buttonForceSave.Size = new System.Drawing.Size( 75, 23 );
            this.buttonForceSave.TabIndex = 3;
            this.buttonForceSave.Text = "Force Save";
            this.buttonForceSave.UseVisualStyleBackColor = true;
            this.buttonForceSave.Visible = false;
            this.buttonForceSave.Click += new System.EventHandler( this.tmp_buttonForceSave_Click );
            // 
            // buttonRevert
            // 
            this.buttonRevert.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonRevert.Location = new System.Drawing.Point( 352, 3 );
            this.buttonRevert.Name = "buttonRevert";
            this.buttonRevert.Size = new System.Drawing.Size( 75, 23 );
            this.buttonRevert.TabIndex = 1;
            this.buttonRevert.Text = "&Restart";
            this.buttonRevert.UseVisualStyleBackColor = true;
            this.buttonRevert.Click += new System.EventHandler( this.buttonRevert_Click );
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonSave.Location = new System.Drawing.Point( 433, 3 );
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size( 75, 23 );
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "&Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler( this.buttonSave_Click );
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.toolStripStatusLabel1} );
            this.statusStrip1.Location = new System.Drawing.Point( 0, 764 );
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size( 936, 22 );
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size( 0, 17 );
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size( 921, 17 );
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            // 
            // gbHelpPictures
            // 
            this.gbHelpPictures.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.gbHelpPictures.Controls.Add( this.labelHelp );
            this.gbHelpPictures.Controls.Add( this.pictureBoxHelp );
            this.gbHelpPictures.Location = new System.Drawing.Point( 416, 12 );
            this.gbHelpPictures.Name = "gbHelpPictures";
            this.gbHelpPictures.Size = new System.Drawing.Size( 508, 521 );
            this.gbHelpPictures.TabIndex = 1;
            this.gbHelpPictures.TabStop = false;
            this.gbHelpPictures.Text = "Help";
            // 
            // labelHelp
            // 
            this.labelHelp.BackColor = System.Drawing.Color.Transparent;
            this.labelHelp.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
            this.labelHelp.Location = new System.Drawing.Point( 16, 32 );
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new System.Drawing.Size( 102, 33 );
            this.labelHelp.TabIndex = 0;
            this.labelHelp.Text = "labelHelp";
            this.labelHelp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.BackColor = System.Drawing.Color.White;
            this.pictureBoxHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxHelp.Location = new System.Drawing.Point( 3, 16 );
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.Size = new System.Drawing.Size( 502, 502 );
            this.pictureBoxHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxHelp.TabIndex = 12;
            this.pictureBoxHelp.TabStop = false;
            // 
            // errorProviderVendor
            // 
            this.errorProviderVendor.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderVendor.ContainerControl = this;
            // 
            // errorProviderDevice
            // 
            this.errorProviderDevice.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderDevice.ContainerControl = this;
            // 
            // errorProviderFileversion
            // 
            this.errorProviderFileversion.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderFileversion.ContainerControl = this;
            // 
            // errorProviderFilename
            // 
            this.errorProviderFilename.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderFilename.ContainerControl = this;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Xml files|*.xml";
            // 
            // errorProviderFilterTime
            // 
            this.errorProviderFilterTime.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderFilterTime.ContainerControl = this;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Xml files|*.xml";
            this.saveFileDialog.OverwritePrompt = false;
            this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler( this.saveFileDialog_FileOk );
            // 
            // FormMain
            // 
            this.AcceptButton = this.buttonNext2;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 936, 786 );
            this.Controls.Add( this.gbHelpPictures );
            this.Controls.Add( this.gbEncoderParameters );
            this.Controls.Add( this.gbComments );
            this.Controls.Add( this.statusStrip1 );
            this.Controls.Add( this.panelButtons );
            this.MinimumSize = new System.Drawing.Size( 850, 723 );
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "qualeliaMS4xUCO Encoder Parameter File Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FormMain_FormClosing );
            this.Load += new System.EventHandler( this.FormMain_Load );
            this.gbEncoderParameters.ResumeLayout( false );
            this.panelAbs.ResumeLayout( false );
            this.panelAbsDetails4.ResumeLayout( false );
            this.gbAbsSlaveDetails.ResumeLayout( false );
            this.gbAbsSlaveDetails.PerformLayout();
            this.gbAbsMasterDetails.ResumeLayout( false );
            this.gbAbsMasterDetails.PerformLayout();
            this.panelAbsMasterSlave3.ResumeLayout( false );
            this.panelAbsMasterSlave3.PerformLayout();
            this.panelInc.ResumeLayout( false );
            this.panelInc.PerformLayout();
            this.panelIncExpert.ResumeLayout( false );
            this.gbIncExpSignal.ResumeLayout( false );
            this.gbIncExpSignal.PerformLayout();
            this.gbIncExpModes.ResumeLayout( false );
            this.gbIncExpModes.PerformLayout();
            this.panelIncWizard.ResumeLayout( false );
            this.panelIncWizard.PerformLayout();
            this.panelIncSelectWizardOrExpert.ResumeLayout( false );
            this.panelEncoderType.ResumeLayout( false );
            this.panelEncoderType.PerformLayout();
            this.panelDeviceCommon.ResumeLayout( false );
            this.panelDeviceCommon.PerformLayout();
            this.panelVendorAndDeviceName.ResumeLayout( false );
            this.panelVendorAndDeviceName.PerformLayout();
            this.gbComments.ResumeLayout( false );
            this.gbComments.PerformLayout();
            this.panelButtons.ResumeLayout( false );
            this.statusStrip1.ResumeLayout( false );
            this.statusStrip1.PerformLayout();
            this.gbHelpPictures.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxHelp ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderVendor ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderDevice ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFileversion ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFilename ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProviderFilterTime ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbEncoderParameters;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panelInc;
        private System.Windows.Forms.GroupBox gbAbsMasterDetails;
        private System.Windows.Forms.CheckBox cbMode6Gray;
        private System.Windows.Forms.CheckBox cbMode6SkipParity;
        private System.Windows.Forms.Label Label15;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cmbMode6Resolution;
        private System.Windows.Forms.ComboBox cmbMode6Clock;
        private System.Windows.Forms.GroupBox gbAbsSlaveDetails;
        private System.Windows.Forms.CheckBox cbMode5Gray;
        private System.Windows.Forms.CheckBox cbMode5SkipParity;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbMode5Break;
        private System.Windows.Forms.Panel panelAbsMasterSlave3;
        private System.Windows.Forms.RadioButton rbAbsSlave;
        private System.Windows.Forms.RadioButton rbAbsMaster;
        private System.Windows.Forms.Button buttonNextAbs4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox cbMode5TerminationData;
        private System.Windows.Forms.CheckBox cbMode5TerminationClock;
        private System.Windows.Forms.GroupBox gbComments;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Panel panelVendorAndDeviceName;
        private System.Windows.Forms.Label labelMode5Termination;
        private System.Windows.Forms.GroupBox gbIncExpModes;
        private System.Windows.Forms.GroupBox gbIncExpSignal;
        private System.Windows.Forms.CheckBox cbIncExpertEdgeFb;
        private System.Windows.Forms.CheckBox cbIncExpertEdgeRa;
        private System.Windows.Forms.CheckBox cbIncExpertEdgeRb;
        private System.Windows.Forms.CheckBox cbIncExpertEdgeFa;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbIncExpertDivideBy4;
        private System.Windows.Forms.CheckBox cbIncExpertQuadrature;
        private System.Windows.Forms.CheckBox cbIncExpertEnablePullUpInt;
        private System.Windows.Forms.CheckBox cbIncExpertEnablePullUpExt;
        private System.Windows.Forms.Label labelIncExpertEnablePullUp;
        private System.Windows.Forms.CheckBox cbIncExpertInvertPolarity;
        private System.Windows.Forms.Label labelIncExpertFilterTime;
        private System.Windows.Forms.Label labelIncExpertFilterMode;
        private System.Windows.Forms.ComboBox cmbIncExpertDebounceFilterMode;
        private System.Windows.Forms.ErrorProvider errorProviderFilterTime;
        private System.Windows.Forms.TextBox tbIncExpertDebounceFilterTime;
        private System.Windows.Forms.CheckBox cbIncExpertDetectRisingEdge;
        private System.Windows.Forms.CheckBox cbIncExpertTerminationDif;
        private System.Windows.Forms.Label labelIncExpertDetectionLevel;
        private System.Windows.Forms.ComboBox cmbIncExpertDetectionLevel;
        private System.Windows.Forms.CheckBox cbIncExpertAnalogFilter;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.CheckBox cbIncExpertBAsQualifier;
        #endregion

        private System.Windows.Forms.GroupBox gbHelpPictures;
        private System.Windows.Forms.Panel panelAbs;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Panel panelEncoderType;
        private System.Windows.Forms.Panel panelDeviceCommon;
        private System.Windows.Forms.Button buttonNext2;
        private System.Windows.Forms.Button buttonNext3;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.Label labelHelp;
        private System.Windows.Forms.ErrorProvider errorProviderVendor;
        private System.Windows.Forms.ErrorProvider errorProviderDevice;
        private System.Windows.Forms.ErrorProvider errorProviderFileversion;
        private System.Windows.Forms.ErrorProvider errorProviderFilename;
        private System.Windows.Forms.Button buttonForceSave;
        private System.Windows.Forms.Panel panelIncExpert;
        private System.Windows.Forms.Panel panelIncWizard;
        private System.Windows.Forms.Panel panelIncSelectWizardOrExpert;
        private System.Windows.Forms.CheckBox cbExpertMode;
        private System.Windows.Forms.ComboBox cmbIncInputSignalLevel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cmbIncInputCircuit;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.RadioButton rbEncoderIncremental;
        private System.Windows.Forms.RadioButton rbEncoderAbsolute;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelVendorName;
        private System.Windows.Forms.Label labelDeviceName;
        private System.Windows.Forms.TextBox tbDeviceName;
        private System.Windows.Forms.TextBox tbVendorName;
        private System.Windows.Forms.TextBox tbFileVersion;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.Label labelFileVersion;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.CheckBox cbIncResetOnN;
        private System.Windows.Forms.Button buttonRevert;
        private System.Windows.Forms.CheckBox cbIncExpertEnable5VOut;
        private System.Windows.Forms.CheckBox cbIncExpertResetOnN;
        private System.Windows.Forms.ComboBox cmbIncExpertInputSignalLevel;
        private System.Windows.Forms.Label labelIncExpertInputSignalLevel;
        private System.Windows.Forms.ComboBox cmbIncExpertInputCircuit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelAbsDetails4;
        private Label labelMode6Termination;
        private CheckBox cbMode6TerminationData;
        private CheckBox cbMode6TerminationClock;
    }
}
