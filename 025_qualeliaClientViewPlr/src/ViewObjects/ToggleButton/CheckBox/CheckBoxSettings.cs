/*
 * Holds the check box view's serializable settings: the caption as a UserString, the font and the
 * fore and back colours, on top of the toggle button settings. Each new instance reads its
 * starting values from the profile section "CheckBox", so the stored preferences act as defaults.
 * SaveToRegistry writes the same keys back. VisitAll passes each field by reference, so a visitor
 * can both read and replace the values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    [Serializable]
    public class CheckBoxSettings : ToggleButtonSettings
    {
        private const string section = "CheckBox";
        
        /// <summary>
        /// These initial values apply only until the constructor's LoadFromRegistry call; after
        /// that they remain only as the fallbacks given to each read.
        /// </summary>
        private UserString text = UserString.FromString(Resources.CheckboxDescription);
        private Font font = Control.DefaultFont;
        private Color foreColor = Color.White;
        private Color backColor = Color.Black;

        public CheckBoxSettings()
        {
            LoadFromRegistry();
        }

        public UserString Text
        {
            get { return text; }
            set { text = value; }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// The base fields are visited first, followed by the four fields added here.
        /// </summary>
        public override void VisitAll(Visitor visitor)
        {
            base.VisitAll(visitor);

            visitor.Visit(Properties.Text.Name, ref text);
            visitor.Visit(Properties.Font.Name, ref font);
            visitor.Visit(Properties.ForeColor.Name, ref foreColor);
            visitor.Visit(Properties.BackColor.Name, ref backColor);
        }

        private void LoadFromRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;

            // Changes the existing UserString's content and dictionary flag in place instead of
            // replacing the object.
            text.Content = profiler.ReadProfileString(section, "Text", Resources.CheckboxDescription);
            text.UseDictionary = profiler.ReadProfileBool(section, "TextUseDictionary", false);
            font = profiler.ReadProfileFont(section, "Font", Control.DefaultFont);
            foreColor = profiler.ReadProfileColor(section, "ForeColor", Color.White);
            backColor = profiler.ReadProfileColor(section, "BackColor", Color.Black);
        }

        /// <summary>
        /// SettingsControl calls this only in preferences mode, so the values from a single view's
        /// page never become defaults.
        /// </summary>
        public void SaveToRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;

            profiler.WriteProfileString(section, "Text", text.Content);
            profiler.WriteProfileBool(section, "TextUseDictionary", text.UseDictionary);
            profiler.WriteProfileFont(section, "Font", font);
            profiler.WriteProfileColor(section, "ForeColor", foreColor);
            profiler.WriteProfileColor(section, "BackColor", backColor);
        }
    }
}
