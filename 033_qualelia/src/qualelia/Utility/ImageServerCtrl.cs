/*
 * Settings panel for one camera's trigger-server configuration: the camera login, the archive base
 * and backup directories, the drive credentials and how archived images are split into dated
 * subdirectories. readConfig copies an ImageTriggerServerConfig and its FileConfig into the
 * controls, and saveConfig writes them back unless the panel was loaded read-only. Most
 * subdirectory controls share tbDir_TextChanged, which writes the base directory straight into the
 * file config and refreshes the preview path. The browse, validate and camera-login handlers also
 * change the configs directly. Every handler that touches currentFileConfig or currentCameraConfig
 * needs readConfig to have run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Server.Archiver;
using System.Globalization;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Data;
using qualelia.Data.Awareness;
using System.Threading;
using qualelia.Logging;
using System.IO;
using System.Xml;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Utility.AD;
using qualelia.Drawing;

namespace qualelia.Utility
{
	public partial class ImageServerCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// File settings of currentCameraConfig, set by readConfig. tbDir_TextChanged and the
		/// browse handlers write BaseDirectory and BackupDirectory into it straight away, without
		/// waiting for saveConfig.
		/// </summary>
		private ArchiverFileConfiguration currentFileConfig = null;

		private garreNixSettings settings;
		/// <summary>
		/// While true, tbDir_TextChanged returns at once. It is set only around the programmatic
		/// copy into tbBackupDir, and readConfig resets it to false.
		/// </summary>
		private bool initialized = false;		
		private PasswordEdit passwordEdit;
        /// <summary>
        /// Set from the readOnly argument on every readConfig call; saveConfig does nothing while
        /// it is true.
        /// </summary>
        private bool dontSaveChanges = false;

		/// <summary>
		/// Compared by reference in readConfig, so loading the same object again does not overwrite
		/// edits that are still in the controls.
		/// </summary>
		private ImageTriggerServerConfig currentCameraConfig = null;

		public ImageServerCtrl(garreNixSettings settings)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			this.Dock = DockStyle.Fill;
			this.settings = settings;

            // The three week options are enabled only while per-week subdirectories are selected,
            // through data binding to rbSubWeek.Checked.
            this.cbFirstDayOfWeek.DataBindings.Add("Enabled", this.rbSubWeek, "Checked");
            this.cbStartOfDay.DataBindings.Add("Enabled", this.rbSubWeek, "Checked");
            this.cbWeekRule.DataBindings.Add("Enabled", this.rbSubWeek, "Checked");

            // insert day names
            string[] dayNames = Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames;
			// DayNames starts with Sunday, the same order as the DayOfWeek enum, so SelectedIndex
			// and DayOfWeek values can be cast into each other in readConfig and saveConfig.
			this.cbFirstDayOfWeek.Items.AddRange(dayNames);
            // Added in CalendarWeekRule order (FirstDay 0, FirstFullWeek 1, FirstFourDayWeek 2),
            // so the item index is the enum value.
            this.cbWeekRule.Items.Add(LanguageModuleBase.StrArr("WeekRuleFirstDay"));
            this.cbWeekRule.Items.Add(LanguageModuleBase.StrArr("WeekRuleFirstFullWeek"));
            this.cbWeekRule.Items.Add(LanguageModuleBase.StrArr("WeekRuleFirst4Day"));

            // From here on, the drive password is read and written through passwordEdit.Password
            // rather than the dummy text box.
            passwordEdit = PasswordEdit.ReplaceControl(this.tbPassDummy);

		}

		/// <summary>
		/// Tests the path, user and password currently typed, not the saved config. It does nothing
		/// when settings has no server connection.
		/// </summary>
		private void btCheckPath_Click(object sender, EventArgs e)
		{
			PdaServerConnection banaan = settings.ServerConnection;
			if (banaan == null)
				return;

			this.Cursor = Cursors.WaitCursor;
			string errMsg;
			bool test = banaan.Manager.TestPath(this.tbDir.Text, this.tbUserName.Text, passwordEdit.Password, true, out errMsg);
			this.Cursor = Cursors.Default;

			if (test)
				MessageBox.Show(this, LanguageModuleBase.StrArr("PathOk"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			else
				MessageBox.Show(this, errMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);

		}

        /// <summary>
        /// Shared handler for the path box, the radio buttons, the check boxes and the week combos.
        /// The backup box follows the base directory while the two are equal: BaseDirectory still
        /// holds the old text here, so with base and backup both "D:\img", typing "D:\img2" copies
        /// it into the backup box. A backup of "E:\bak" stays. A new text that starts with a
        /// backslash is not copied, and after that the two no longer match, so the following stops.
        /// </summary>
        private void tbDir_TextChanged(object s, EventArgs e)
        {
            if (initialized) return;
            if (this.tbBackupDir.Text == currentFileConfig.BaseDirectory && !this.tbDir.Text.StartsWith("\\"))
            {
                initialized = true;
                this.tbBackupDir.Text = this.tbDir.Text;
                initialized = false;
            }

			currentFileConfig.BaseDirectory = tbDir.Text;
			updateDirectoryExample();
		}

        /// <summary>
        /// Only with AD credentials: strips invalid characters and rewrites the path in extended
        /// UNC form. Setting tbDir.Text raises tbDir_TextChanged again, which updates the config
        /// and the preview. Any failure leaves the text as typed.
        /// </summary>
        private void onDirValidating(object sender, CancelEventArgs e)
		{
            if (settings.UsesADCredentials)
            {
                try
                {
                    string s = tbDir.Text;
                    s = CPathCleaner.RemoveInvalidDirectoryCharacters(s);
                    tbDir.Text = Shares.PathToUnc(s, false); // convert to extended UNC notation
                }
                catch (Exception)
                { }
            }
		}

		/// <summary>
		/// Returns initString unchanged when the dialog is cancelled or anything throws. With AD
		/// credentials, a folder browser is used and its result is converted to UNC. Otherwise
		/// NetworkForm, backed by the main form's PdaManager, is used and its networkPath is
		/// returned as is.
		/// </summary>
		private string showBrowseDialog(string initString)
		{
			GarreNixForm parent = GarreNixForm.Instance;
			string selectedPath = initString;
			try
			{
                if (settings.UsesADCredentials)
                {
                    FolderBrowserDialogEx fd = new FolderBrowserDialogEx();

                    fd.ShowNewFolderButton = true;
                    fd.SelectedPath = initString;
                    if (fd.ShowDialog(parent) == DialogResult.OK)
                    {
                        selectedPath = Shares.PathToUnc(fd.SelectedPath, false); // convert to extended UNC notation
                    }
                    fd.Dispose();
                }
                else
                {
                    IPdaServerManager2 manag = parent.PdaManager;
                    NetworkForm fd = new NetworkForm(manag);
                    fd.browseOnly = true;
                    fd.onlyFolders = false;
                    fd.networkPath = initString;
                    if (fd.ShowDialog(parent) == DialogResult.OK)
                    {
                        selectedPath = fd.networkPath;
                    }
                    fd.Dispose();
                }
            }
			catch (Exception)
			{}
			return selectedPath;
		}

		/// <summary>
		/// BaseDirectory is updated before the text box. The follow rule in tbDir_TextChanged
		/// therefore compares the backup box with the new path, so a browsed path reaches the
		/// backup box only if the two were already equal.
		/// </summary>
		private void onBrowseClick(object sender, EventArgs e)
		{
            currentFileConfig.BaseDirectory = showBrowseDialog(currentFileConfig.BaseDirectory);
			this.tbDir.Text = currentFileConfig.BaseDirectory;
		}

		/// <summary>
		/// In read-only mode both red labels are hidden, and groupText goes into lblServer either
		/// way.
		/// </summary>
		public void setGroupBoxText(string groupText, bool isReadOnly)
		{
			// set text for group
			lblPath.Visible = !isReadOnly;
			lblServer.Visible = !isReadOnly;
			lblServer.Text = groupText;      			
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			
			// Runs after the resource layout is applied, so lblServer sits 3 pixels right of
			// lblPath's actual width.
			lblServer.Left = lblPath.Right + 3;
		}

		public void readConfig(ImageTriggerServerConfig conf, bool readOnly)
		{
            // Set before the same-config check, so switching an already loaded config between
            // read-only and editable still takes effect.
            dontSaveChanges = readOnly;

			if (conf == currentCameraConfig) // nothing to do...
				return;

			currentCameraConfig = conf;

            this.tbCamUser.Text = currentCameraConfig.UserName;
            this.tbCamPassword.Text = currentCameraConfig.Password;

			currentFileConfig = currentCameraConfig.FileConfig;
			
			// Setting the controls below fires tbDir_TextChanged several times while the controls
			// still hold mixed old and new values; the updateDirectoryExample call at the end
			// redraws the preview from the final state.
			this.tbDir.Text = currentFileConfig.BaseDirectory;
			this.tbBackupDir.Text = currentFileConfig.BackupDirectory;
			this.tbUserName.Text = currentFileConfig.DriveUserName;
			this.passwordEdit.Password = currentFileConfig.DrivePassword;
			this.spMaxSubDir.Value = (decimal)currentFileConfig.MaxSubdirs;

			// Clears all radio buttons so none stays checked from the previous config. If
			// SubDirOrg matches no case, all stay unchecked, and saveConfig would then store per
			// week.
			rbSubNone.Checked = false;
			rbSubHour.Checked = false;
			rbSubDay.Checked = false;
			rbSubMonth.Checked = false;
            rbSubWeek.Checked = false;

			switch (currentFileConfig.SubDirOrg)
			{
			case SubdirectoryOrganization.SubdirPerHour:
				rbSubHour.Checked = true;
				break;

			case SubdirectoryOrganization.SubdirPerDay:
				rbSubDay.Checked = true;
				break;

			case SubdirectoryOrganization.SubdirPerMonth:
				rbSubMonth.Checked = true;
				break;

		    case SubdirectoryOrganization.SubdirPerWeek:
		        rbSubWeek.Checked = true;
		        break;

		    case SubdirectoryOrganization.NoSubdirs:
				rbSubNone.Checked = true;
				break;
			}
			
			ckSplitSubdirs.Checked = currentFileConfig.SplitSubdirs;
			ckResetFileNumber.Checked = currentFileConfig.ResetFileIndexOnNewDir;
			ckUse4Numbers.Checked = currentFileConfig.Use4NumberYears;

            cbFirstDayOfWeek.SelectedIndex = (int)currentFileConfig.FirstDayOfWeek;
            // The combo holds 48 half-hour slots, so minutes divided by 30 gives the index: 7:30
            // gives 450 / 30 = 15. A 7:45 start gives 15.5 and is truncated to slot 15.
            cbStartOfDay.SelectedIndex = (int)(currentFileConfig.StartOfDay.TotalMinutes/30);
            cbWeekRule.SelectedIndex = (int)currentFileConfig.WeekRule;

            initialized = false;
			updateDirectoryExample();
		}

        /// <summary>
        /// Does nothing before any readConfig or when the panel was loaded read-only.
        /// </summary>
        public void saveConfig()
        {
            if (dontSaveChanges)
                return;

            if (currentCameraConfig == null)
                return;

            currentCameraConfig.UserName = tbCamUser.Text;
            currentCameraConfig.Password = tbCamPassword.Text;

            currentFileConfig.BaseDirectory = tbDir.Text;
            currentFileConfig.BackupDirectory = tbBackupDir.Text;
            currentFileConfig.MaxSubdirs = Convert.ToInt32(spMaxSubDir.Value);


			// Any state not matched by the first four buttons is stored as per week.
			if (rbSubNone.Checked)
				currentFileConfig.SubDirOrg = SubdirectoryOrganization.NoSubdirs;

			else if (rbSubHour.Checked)
				currentFileConfig.SubDirOrg = SubdirectoryOrganization.SubdirPerHour;

			else if (rbSubDay.Checked)
				currentFileConfig.SubDirOrg = SubdirectoryOrganization.SubdirPerDay;

			else if (rbSubMonth.Checked)
				currentFileConfig.SubDirOrg = SubdirectoryOrganization.SubdirPerMonth;
			else // rbSubWeek
				currentFileConfig.SubDirOrg = SubdirectoryOrganization.SubdirPerWeek;

			// DateTime and Time file naming are always upgraded to CamNameDateTime on save; other
			// naming modes are kept.
			if ((currentFileConfig.FileNaming == FileNamingEnum.DateTime) ||
				(currentFileConfig.FileNaming == FileNamingEnum.Time))
			{
				currentFileConfig.FileNaming = FileNamingEnum.CamNameDateTime;
			}

			currentFileConfig.DriveUserName = tbUserName.Text;
			currentFileConfig.DrivePassword = passwordEdit.Password;

            currentFileConfig.FirstDayOfWeek = (DayOfWeek)cbFirstDayOfWeek.SelectedIndex;
            // Reverses the half-hour slot mapping from readConfig: index 15 gives 450 minutes,
            // which is 7:30.
            currentFileConfig.StartOfDay = TimeSpan.FromMinutes(cbStartOfDay.SelectedIndex*30);
            currentFileConfig.WeekRule = (CalendarWeekRule)cbWeekRule.SelectedIndex;

			currentFileConfig.SplitSubdirs = ckSplitSubdirs.Checked;
			currentFileConfig.ResetFileIndexOnNewDir = ckResetFileNumber.Checked;
			currentFileConfig.Use4NumberYears = ckUse4Numbers.Checked;
		}

		/// <summary>
		/// Builds the preview as base directory, a camera placeholder and the date part of the
		/// current time. '~' marks where the parts split: the per-hour format gives yy~MM~dd~HH,
		/// which becomes yy\MM\dd\HH when splitting is on and yyMMddHH when it is off. Any
		/// exception blanks the label.
		/// </summary>
		private void updateDirectoryExample()
		{
			try
			{
				// Stays empty for no subdirectories, so the preview ends at the camera
				// placeholder.
				string subDir = "";
				string yearFormat = ckUse4Numbers.Checked ? "yyyy" : "yy";
				DateTime dtExample = DateTime.Now;
                if (rbSubMonth.Checked)
                    subDir = dtExample.ToString(yearFormat + "'~'MM");
                else if (rbSubDay.Checked)
                    subDir = dtExample.ToString(yearFormat + "'~'MM'~'dd");
                else if (rbSubHour.Checked)
                    subDir = dtExample.ToString(yearFormat + "'~'MM'~'dd'~'HH");
                else if (rbSubWeek.Checked)
                {
                    // Uses the same week rule, first day and half-hour start slot that saveConfig
                    // stores.
                    WeekCalculator calc = new WeekCalculator((CalendarWeekRule) cbWeekRule.SelectedIndex, (DayOfWeek) cbFirstDayOfWeek.SelectedIndex, TimeSpan.FromMinutes(cbStartOfDay.SelectedIndex*30));
                    int w = calc.GetWeek(dtExample);

                    if (ckUse4Numbers.Checked)
                    {
                        // GetWeek's result is read as year * 100 + week: 203107 gives "2031~07".
                        subDir = (w/100).ToString("d4") + "~" + (w%100).ToString("d2");
                    }
                    else
                    {
                        w -= 200000;  // prefix is 20
                        // 203107 becomes 3107, which gives "31~07".
                        subDir = (w/100).ToString("d2") + "~" + (w%100).ToString("d2");
                    }
                }


				if (ckSplitSubdirs.Checked)
				{
					subDir = subDir.Replace("~", "\\");
				}
				else
				{
					subDir = subDir.Replace("~", "");
				}
				
                lbDirExample.Text = Path.Combine(tbDir.Text, "[CameraSubdirectoryName]", subDir);
			}
			catch (Exception)
			{
				lbDirExample.Text = "";
			}
		}

        /// <summary>
        /// Resolves which recorder the camera config belongs to and shows an error if there is
        /// none.
        /// </summary>
        private void onCamLogin(object sender, EventArgs e)
        {
            var cam = settings.GetTriggerRecorderName(currentCameraConfig);
            if (cam == null)
            {
                MessageBox.Show(this, LanguageModuleBase.StrArr("CamLogin_NoServerConfigured"), btLogin.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A leading "qualelia\" prefix is removed from the recorder name before it is used as host
            // and in messages.
            if (cam.StartsWith(@"qualelia\"))
                cam = cam.Substring(@"qualelia\".Length);
            string currentSID;
	        Exception ex;
	        // Single sign-on is offered only when the current Windows login matches the stored
	        // camera user, ignoring case, and no password is stored.
	        ADHelper.TryGetCurrentWindowsLogin(out currentSID, out ex);
            var trySinglesignon = !String.IsNullOrEmpty(currentSID) && String.Compare(currentSID, tbCamUser.Text, true) == 0 && String.IsNullOrEmpty(tbCamPassword.Text);
            using (var login = new LoginForm(cam))
            {
                login.UserName = tbCamUser.Text;
                login.Password = tbCamPassword.Text;
                login.ShowSavePassword = false;
                login.SetAuthMode(trySinglesignon);

                // A cancelled dialog leaves the config unchanged and skips the credential check.
                if (login.ShowDialog(this) != DialogResult.OK)
                    return;
                var data = login.LoginData;
                // Domain logins are kept as indented XML with SavePwd set, and checkCredentials
                // reads that XML back. Any other login clears LoginData so the plain user and
                // password check is used.
                if (data.IsDomainAccount)
                {
                    var sw = new StringWriter();
                    var xw = new XmlTextWriter(sw);
                    xw.Formatting = Formatting.Indented;
                    data.SavePwd = true;
                    data.Save(xw);
                    xw.Close();
                    currentCameraConfig.LoginData = sw.ToString();
                }
                else
                    currentCameraConfig.LoginData = null;
                // Written straight into the camera config, whatever dontSaveChanges says; a null
                // password is stored as an empty string.
                currentCameraConfig.UserName = data.UserName;
                currentCameraConfig.Password = data.Pwd ?? "";

                tbCamUser.Text = currentCameraConfig.UserName;
                tbCamPassword.Text = currentCameraConfig.Password;
            }

            checkCredentials(cam);
        }

        /// <summary>
        /// Opens a diagnostics client to the recorder and reports one of four outcomes: OK, unknown
        /// AD user, wrong credentials, or no connection.
        /// </summary>
        private void checkCredentials(string cam)
        {
            try
            {
                using (var proxy = new CCDiagnosticsClient(cam))
                {
                    bool ok = false;
                    // Parses the stored XML from its first node and marks it authenticated before
                    // the V4 check. A parse or check failure is swallowed and leaves ok false,
                    // which ends in the unknown-AD-user message.
                    if (currentCameraConfig.LoginData != null)
                    {
                        try
                        {
                            var doc = new XmlDocument();
                            doc.LoadXml(currentCameraConfig.LoginData);
                            var data = new qualelia.CaptureCAM.LoginData();
                            data.Load(doc.FirstChild);
                            data.IsAuthenticated = true;
                            ok = proxy.CheckUserPasswordV4(data);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                        ok = proxy.CheckUserPassword(tbCamUser.Text, tbCamPassword.Text);

                    if (ok)
                        MessageBox.Show(this, LanguageModuleBase.StrArr("CamLogin_OK"), btLogin.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (currentCameraConfig.LoginData != null)
                        MessageBox.Show(this, LanguageModuleBase.StrArr("CamLogin_Error_UnknownADUser", currentCameraConfig.UserName, cam), btLogin.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show(this, LanguageModuleBase.StrArr("CamLogin_Error"), btLogin.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                // Reached when the client cannot be created, or when the plain check or a message
                // throws.
                MessageBox.Show(this, LanguageModuleBase.StrArr("CamLogin_Error_NoConnection", cam), btLogin.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same cleanup as onDirValidating. The backup box has no TextChanged handler, so
        /// BackupDirectory changes only here through browse or in saveConfig.
        /// </summary>
        private void onBackupDirValidating(object sender, CancelEventArgs e)
        {
            if (settings.UsesADCredentials)
            {
                try
                {
                    string s = tbBackupDir.Text;
                    s = CPathCleaner.RemoveInvalidDirectoryCharacters(s);
                    tbBackupDir.Text = Shares.PathToUnc(s, false); // convert to extended UNC notation
                }
                catch (Exception)
                { }
            }

        }

        /// <summary>
        /// Unlike onBrowseClick, there is no follow rule here; only the backup directory changes.
        /// </summary>
        private void onBackupDirBrowse(object sender, EventArgs e)
        {
            currentFileConfig.BackupDirectory = showBrowseDialog(currentFileConfig.BackupDirectory);
            this.tbBackupDir.Text = currentFileConfig.BackupDirectory;
        }
	}
}
