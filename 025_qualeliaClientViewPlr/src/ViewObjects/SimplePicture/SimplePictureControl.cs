/*
 * Property page that edits a SimplePicture Settings object. LoadProperties copies the settings
 * into the controls and SaveProperties writes them back. With showPref set, only background color,
 * size mode, update time and the save-in-layout flag are handled, several file controls are
 * disabled, and saving writes the settings to the registry. Otherwise the path mode, its source
 * fields, the select-newest value and the transform are edited too. Editing a folder, extension,
 * subfolder or pattern field checks the matching path mode radio button.
 */
using System;
using System.IO;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using static qualelia.Client.View.Plr.ViewObjects.SimplePicture.SimplePicture;

namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture
{
    internal partial class SimplePictureControl : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// When true, the channel comboboxes and the dynamic value editor below stay null, so every
        /// use of them sits behind a check of this flag.
        /// </summary>
        private readonly bool showPref;
        private readonly ChannelTreeCombobox comboSignal;
        private readonly Settings settings;
        private readonly DynValueEditor selectNewestEditor;
        private readonly ChannelTreeCombobox comboTransform;

        /// <summary>
        /// Static, so the folder last picked in the image dialog is shared by every instance of
        /// this control; it starts at the user's Pictures folder.
        /// </summary>
        private static string initialDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public SimplePictureControl(Settings settings, bool showPref, IViewHost host)
        {
            InitializeComponent();
            // A null argument is replaced by default settings, so the field is never null.
            if (settings == null)
            {
                settings = new Settings();
            }

            this.settings = settings;
            this.showPref = showPref;
            if (!showPref)
            {
                // The designer placeholders upSelectNewest, cbDummy and cbTransformDummy are
                // replaced here by the richer editors.
                selectNewestEditor = DynValueEditor.ReplaceWithDynamicValueEditor(upSelectNewest, host);
                comboSignal = ReplaceUtil.ReplaceControl(cbDummy, new ChannelTreeCombobox(host as IViewHost2));
                comboSignal.MultiSource = true;
                comboSignal.Tree.Filter = ChannelTreeFilter.Text;
                comboTransform = ReplaceUtil.ReplaceControl(cbTransformDummy, new ChannelTreeCombobox(host as IViewHost2));
                comboTransform.MultiSource = true;
                // The transform combobox gets one special node per PictureTransformMode, keyed by
                // the enum name, beside the channels; SaveProperties tells them apart by parsing
                // that name back.
                comboTransform.AddSpecialNode(PictureTransformMode.None.ToString(), Resources.TF_None, Resources.Delete);
                comboTransform.AddSpecialNode(PictureTransformMode.Rotate90.ToString(), Resources.TF_Rotate90, Resources.rotate90);
                comboTransform.AddSpecialNode(PictureTransformMode.Rotate180.ToString(), Resources.TF_Rotate180, Resources.rotate180);
                comboTransform.AddSpecialNode(PictureTransformMode.Rotate270.ToString(), Resources.TF_Rotate270, Resources.rotate270);
                comboTransform.AddSpecialNode(PictureTransformMode.FlipHorz.ToString(), Resources.TF_FlipHorz, Resources.FlipHorizontal);
                comboTransform.AddSpecialNode(PictureTransformMode.FlipVert.ToString(), Resources.TF_FlipVert, Resources.FlipVertical);
            }
            else
            {
                rbFileStatic.Enabled = false;
                tbStaticFileName.Enabled = false;
                btBrowseImg.Enabled = false;
                rbFileDynamic.Enabled = false;
                cbDummy.Enabled = false;
            }
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            btBackColor.SelectedColor = settings.BackColor;
            // The combobox index is the SizeMode value cast to int, so its items must follow the
            // enum order.
            cbMode.SelectedIndex = (int) settings.SizeMode;
            // The stored time is clamped into the spinner range of 50 to 10000 ms, because
            // NumericUpDown rejects values outside its range; for example 20000 ms shows as 10000.
            spUpdateTime.Value = Math.Max(spUpdateTime.Minimum, Math.Min((decimal) settings.UpdateTime.TotalMilliseconds,
                spUpdateTime.Maximum));
            ckSaveInLayout.Checked = settings.SaveInLayout;

            if (showPref)
            {
                return;
            }

            tbStaticFileName.Text = settings.FileName;
            comboSignal.ChannelId = settings.ChannelId;
            tbFilePattern.Text = settings.Pattern;
            tbMonitorFolder.Text = settings.MonitorFolder;
            ckIncludeSubDirs.Checked = settings.IncludeSubDirs;
            selectNewestEditor.DynamicValue = settings.SelectNewest;
            cbFileExtension.Text = settings.FileExtension;
            // A static transform selects the special node named after its enum member, for example
            // "Rotate90"; a channel-driven one selects that channel.
            if (settings.TransformMode.IsStatic())
            {
                comboTransform.ChannelId = ((PictureTransformMode)(int)settings.TransformMode.DefaultValue).ToString();
            }
            else
            {
                comboTransform.ChannelId = settings.TransformMode.ChannelId;
            }

            // Setting the fields above can fire their change handlers, which check the folder or
            // dynamic radio button. Assigning the radio buttons last restores the stored mode.
            rbFileStatic.Checked = settings.PathMode == PathModeSetting.Static;
            rbFileDynamic.Checked = settings.PathMode == PathModeSetting.Dynamic;
            rbFileMonitorFolder.Checked = settings.PathMode == PathModeSetting.MonitorFolder;
        }

        public void SaveProperties()
        {
            settings.BackColor = btBackColor.SelectedColor;
            settings.SizeMode = (SizeMode) cbMode.SelectedIndex;
            // decimal.ToInt32 drops any fractional part before the value becomes a TimeSpan.
            settings.UpdateTime = TimeSpan.FromMilliseconds(decimal.ToInt32(spUpdateTime.Value));
            settings.SaveInLayout = ckSaveInLayout.Checked;
            if (!showPref)
            {
                // The source fields are saved whatever mode is chosen. If no radio button is
                // checked, PathMode keeps its previous value.
                settings.FileName = tbStaticFileName.Text;
                // Determine selected PathModeSetting
                if (rbFileStatic.Checked)
                {
                    settings.PathMode = PathModeSetting.Static;
                }
                else if (rbFileDynamic.Checked)
                {
                    settings.PathMode = PathModeSetting.Dynamic;
                }
                else if (rbFileMonitorFolder.Checked)
                {
                    settings.PathMode = PathModeSetting.MonitorFolder;
                }
                settings.ChannelId = comboSignal.ChannelId;
                settings.Pattern = tbFilePattern.Text;
                settings.MonitorFolder = tbMonitorFolder.Text;
                settings.IncludeSubDirs = ckIncludeSubDirs.Checked;
                settings.SelectNewest = selectNewestEditor.DynamicValue;
                // An id that parses as a PictureTransformMode is stored as a static value with the
                // channel cleared. Any other id is stored as a channel, and DefaultValue is left
                // unchanged.
                string id = comboTransform.ChannelId;
                if (Enum.TryParse<PictureTransformMode>(id, out var mode))
                {
                    settings.TransformMode.DefaultValue = (int)mode;
                    settings.TransformMode.ChannelId = string.Empty;
                }
                else
                {
                    settings.TransformMode.ChannelId = id;
                }

                settings.FileExtension = cbFileExtension.Text;
            }
            else
            {
                // Only in preference mode are the settings written to the registry here.
                settings.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        private void btnOpenImg_Click(object sender, EventArgs e)
        {
            OpenFileDialog of = new OpenFileDialog();
            of.Filter = Resources.ImageFileFilter;
            of.Multiselect = false;
            // An existing file is preselected in the dialog; otherwise the dialog opens in the
            // last folder chosen.
            if (File.Exists(tbStaticFileName.Text))
            {
                of.FileName = tbStaticFileName.Text;
            }
            else
            {
                of.InitialDirectory = initialDir;
            }

            if (of.ShowDialog(this) == DialogResult.OK)
            {
                initialDir = Path.GetDirectoryName(of.FileName);
                tbStaticFileName.Text = of.FileName;
            }

            of.Dispose();
        }

        private void btBrowseMonitorFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialogEx dlg = new FolderBrowserDialogEx())
            {
                if (Directory.Exists(tbMonitorFolder.Text))
                {
                    dlg.SelectedPath = tbMonitorFolder.Text;
                }
                else
                {
                    // Falls back to the Pictures folder, not the shared initialDir, when the text
                    // is not an existing directory.
                    dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    tbMonitorFolder.Text = dlg.SelectedPath;
                    // Checked here as well because picking the same folder again leaves the text
                    // unchanged and raises no TextChanged.
                    rbFileMonitorFolder.Checked = true;
                }
            }
        }

        /// <summary>
        /// This handler and the ones below make the radio button follow the last field edited, so
        /// SaveProperties stores the mode whose inputs were changed.
        /// </summary>
        private void tbMonitorFolder_TextChanged(object sender, EventArgs e)
        {
            rbFileMonitorFolder.Checked = true;
        }

        private void tbFilePattern_TextChanged(object sender, EventArgs e)
        {
            rbFileDynamic.Checked = true;
        }

        private void cbFileExtension_SelectedIndexChanged(object sender, EventArgs e)
        {
            rbFileMonitorFolder.Checked = true;
        }

        private void ckIncludeSubDirs_CheckedChanged(object sender, EventArgs e)
        {
            rbFileMonitorFolder.Checked = true;
        }
    }
}
