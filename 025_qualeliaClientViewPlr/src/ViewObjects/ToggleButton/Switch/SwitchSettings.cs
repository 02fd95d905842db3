/*
 * Holds the switch view's settings: one image path for each of the four states, a back colour, and
 * a flag that keeps the image files with the layout. The constructor reads starting values from
 * the profile section "Switch", and SaveToRegistry writes them back. VisitAll passes each field by
 * reference to the visitor. SaveToXml writes the base settings, and then, if SaveInLayout is set,
 * asks the host's ILayoutFileBackupSaving service to back up each non-blank image path.
 * Switch.LoadImage later reads those files back through ILayoutFileBackupStorage.
 */
using System.Drawing;
using System.Xml;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    public class SwitchSettings : ToggleButtonSettings
    {
        private const string section = "Switch";

        /// <summary>
        /// When true, SaveToXml also backs up the image files along with the layout.
        /// </summary>
        private bool saveInLayout;

        /// <summary>
        /// Kept so that SaveToXml can get the backup service from the host when it runs.
        /// </summary>
        private readonly IViewHost3 viewHost3;

        /// <summary>
        /// An empty path means the built-in image for that state is used.
        /// </summary>
        private Path onImage = new Path(string.Empty);
        private Path offImage = new Path(string.Empty);
        private Path disabledOnImage = new Path(string.Empty);
        private Path disabledOffImage = new Path(string.Empty);
        
        private Color backColor = Color.Black;

        public SwitchSettings(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            LoadFromRegistry();
        }

        public Path OnImage
        {
            get { return onImage; }
            set { onImage = value; }
        }

        public Path OffImage
        {
            get { return offImage; }
            set { offImage = value; }
        }

        public Path DisabledOnImage
        {
            get { return disabledOnImage; }
            set { disabledOnImage = value; }
        }

        public Path DisabledOffImage
        {
            get { return disabledOffImage; }
            set { disabledOffImage = value; }
        }

        public bool SaveInLayout
        {
            get { return saveInLayout; }
            set { saveInLayout = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public override void VisitAll(Visitor visitor)
        {
            base.VisitAll(visitor);

            visitor.Visit(Properties.OnImage.Name, ref onImage);
            visitor.Visit(Properties.OffImage.Name, ref offImage);
            visitor.Visit(Properties.DisabledOnImage.Name, ref disabledOnImage);
            visitor.Visit(Properties.DisabledOffImage.Name, ref disabledOffImage);
            visitor.Visit(Properties.SaveInLayout.Name, ref saveInLayout);
            visitor.Visit(Properties.BackColor.Name, ref backColor);
        }

        private void LoadFromRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;

            // A missing profile key gives an empty path, so the view uses its built-in images.
            onImage = new Path(profiler.ReadProfileString(section, "OnImage", string.Empty));
            offImage = new Path(profiler.ReadProfileString(section, "OffImage", string.Empty));
            disabledOnImage = new Path(profiler.ReadProfileString(section, "DisabledOnImage", string.Empty));
            disabledOffImage = new Path(profiler.ReadProfileString(section, "DisabledOffImage", string.Empty));
            saveInLayout = profiler.ReadProfileBool(section, "SaveInLayout", false);
            backColor = profiler.ReadProfileColor(section, "BackColor", Color.Black);
        }

        public void SaveToRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;

            profiler.WriteProfileString(section, "OnImage", onImage.ToString());
            profiler.WriteProfileString(section, "OffImage", offImage.ToString());
            profiler.WriteProfileString(section, "DisabledOnImage", disabledOnImage.ToString());
            profiler.WriteProfileString(section, "DisabledOffImage", disabledOffImage.ToString());
            profiler.WriteProfileBool(section, "SaveInLayout", saveInLayout);
            profiler.WriteProfileColor(section, "BackColor", backColor);
        }

        /// <summary>
        /// Base settings are always written; the file backup step follows only when SaveInLayout is
        /// set.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);

            if (!SaveInLayout)
                return;

            var backupStorage = viewHost3.GetService<ILayoutFileBackupSaving>();
            // Without the service the images are simply not backed up and nothing is reported.
            if (backupStorage == null)
                return;

            // Each path is handled on its own; blank or whitespace-only paths are skipped.
            if (!string.IsNullOrWhiteSpace(OnImage.Value))
                backupStorage.BackupFile(OnImage.Value);

            if (!string.IsNullOrWhiteSpace(OffImage.Value))
                backupStorage.BackupFile(OffImage.Value);

            if (!string.IsNullOrWhiteSpace(DisabledOnImage.Value))
                backupStorage.BackupFile(DisabledOnImage.Value);

            if (!string.IsNullOrWhiteSpace(DisabledOffImage.Value))
                backupStorage.BackupFile(DisabledOffImage.Value);
        }
    }
}
