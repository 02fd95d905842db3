/*
 * Edits a Path property as text, with a browse button that opens either a file dialog or a folder
 * dialog. The Path setter takes the file filter, start directory and file-or-folder choice from a
 * PathPropertyDescriptor. The getter wraps whatever text is in the box. Changed is raised on
 * Return, on leaving the box, or after a dialog returns OK. PathEditor exposes the control to the
 * property grid.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using Path = qualelia.View.Utility.SettingSupport.Path;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public partial class PathControl : UserControl
    {
        private Property property;
        /// <summary>
        /// This field and the next two are only set when the descriptor is a
        /// PathPropertyDescriptor; otherwise they keep their earlier values, which start as null
        /// and false.
        /// </summary>
        private string filter;
        private string initialDirectory;
        private bool selectFolder;
        
        public Property Path
        {
            get
            {
                // The text is taken as is, with no check that the path exists.
                return property.NewPropertyWithValue(new Path(path.Text));
            }
            set
            {
                property = value;
                // A direct cast, so a value that is not a Path throws before any descriptor
                // settings are read.
                var val = (Path)value.Value;
                path.Text = val.Value;

                if (!(property.Descriptor is PathPropertyDescriptor descriptor)) return;
                filter = descriptor.Filter;
                initialDirectory = descriptor.InitialDirectory;
                selectFolder = descriptor.SelectFolder;
            }
        }
        
        public event EventHandler Changed;

        public PathControl()
        {
            InitializeComponent();
        }

        private void browse_Click(object sender, EventArgs e)
        {
            // The choice between folder and file dialog comes from the descriptor's SelectFolder
            // flag, which the Path setter captured.
            if (selectFolder) BrowseFolder();
            else BrowseFile();
        }

        private void BrowseFile()
        {
            // Stays empty when GetDirectoryName throws on malformed text, so the dialog then falls
            // back to the descriptor's start directory.
            string directory = string.Empty;
            try
            {
                // For example, "C:\data\a.csv" gives "C:\data"; empty text or a bare root gives
                // null or empty, which also falls back to initialDirectory.
                directory = System.IO.Path.GetDirectoryName(path.Text);
            }
            catch (Exception)
            {
                // ignored
            }

            using (var dialog = new OpenFileDialog
            {
                Filter = filter,
                InitialDirectory = string.IsNullOrWhiteSpace(directory) ? initialDirectory : directory
            })
            {
                // On cancel the text and the property stay unchanged and no Changed is raised.
                if (dialog.ShowDialog() != DialogResult.OK) return;

                path.Text = dialog.FileName;

                Changed?.Invoke(this, new EventArgs());
            }
        }

        private void BrowseFolder()
        {
            using (var dlg = new FolderBrowserDialogEx
            {
                SelectedPath = string.IsNullOrWhiteSpace(path.Text) ? initialDirectory : path.Text
            })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;

                path.Text = dlg.SelectedPath;

                Changed?.Invoke(this, new EventArgs());
            }
        }

        private void path_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return commits typed text right away; otherwise the commit happens when focus
            // leaves the box.
            if (e.KeyCode == Keys.Return)
                Changed?.Invoke(this, new EventArgs());
        }

        private void path_Leave(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }
    }

    internal class PathEditor : PropertyEditor
    {
        private readonly PathControl control;
        
        public override Control Control => control;

        public override event EventHandler Changed;

        public override Property Value
        {
            get => control.Path;
            set => control.Path = value;
        }

        public PathEditor(PathPropertyDescriptor descriptor)
        {
            control = new PathControl();

            // Re-raises the control's Changed with the editor as sender.
            control.Changed += (sender, args) =>
            {
                Changed?.Invoke(this, new EventArgs());
            };
        }
    }
}
