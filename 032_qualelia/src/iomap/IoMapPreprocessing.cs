using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.Preprocessing;
using qualelia.Client;
using qualelia.IoConfiguration;

// What the ioMap program's preprocessing dialog (iomap.PreprocessingForm) calls of that program: its main form with
// the preprocessing settings by name, its form manager, its start-up controller and its strings. Nothing in the
// I/O manager opens the dialog (the window's preprocessor manager is iomapc).
namespace iomap
{
    /// <summary>The ioMap program's main form: the preprocessing settings it holds by name, and the naming rules of new settings.</summary>
    internal class IoMapForm : Form
    {
        private static readonly Random random = new Random();

        /// <summary>The preprocessing settings by name (public ones and the clients' own).</summary>
        public Dictionary<string, CPreprocessSettings> PreprocessSettingsDictionary { get; } = new Dictionary<string, CPreprocessSettings>();

        /// <summary>A name is valid when it is not empty, has no leading or trailing blanks and holds no control character.</summary>
        public static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.Trim() == name && !name.Any(char.IsControl);
        }

        /// <summary>The type's name with the first number (1, 2, …) that gives a name not in names.</summary>
        public static string GetNewName(SpecificPreprocessType type, List<string> names)
        {
            return GetNewName(type.ToString(), names);
        }

        /// <summary>The name itself when it is not in names, else the name with the first number (1, 2, …) that gives a new one.</summary>
        public static string GetNewName(string name, List<string> names)
        {
            if (!names.Contains(name))
                return name;
            int nr = 1;
            while (names.Contains(name + nr))
                nr++;
            return name + nr;
        }

        /// <summary>A name of random digits that is not in names.</summary>
        public static string GetNewRandomName(List<string> names)
        {
            string name;
            do
                name = IOManagerResources.PreprocessingDefaultName + random.Next(1, 100000);
            while (names.Contains(name));
            return name;
        }
    }

    /// <summary>The ioMap program's form manager; set by that program, null elsewhere.</summary>
    internal class IomaFormManager
    {
        public static IomaFormManager TheIoMAFormManager { get; set; }

        /// <summary>The images of the program's tool bars.</summary>
        public ImageList ToolbarImages { get; } = new ImageList();
    }

    /// <summary>The ioMap program's start-up of its windows.</summary>
    internal static class IomaStartupGuiController
    {
        /// <summary>The image of an interface type in the signal tree's images (SignalTreeImageList.List).</summary>
        public static int GetSignalTreeIndex(PcInterfaceType type)
        {
            return qualelia.Utility.ImageProvider.GetImageIndex(type);
        }
    }

    /// <summary>The ioMap program's texts by key (the I/O manager's texts; an unknown key comes back as it is).</summary>
    internal static class GuiStrings
    {
        public static string Get(string key)
        {
            return global::iomf.ioma(key);
        }
    }

    /// <summary>
    /// What the preprocessing dialog's property grid shows of the selected settings: their kind, mode and comment,
    /// and the settings of their configuration (a filter's implementation, pass and stop points, an envelope's
    /// frequencies, a down sampling's target).
    /// </summary>
    internal class PreprocessingViewObject
    {
        public PreprocessingViewObject(PreprocessingForm form, CPreprocessSettings settings)
        {
            Settings = settings;
        }

        [Browsable(false)]
        public CPreprocessSettings Settings { get; set; }

        [Category("Preprocessing")]
        public SpecificPreprocessType SpecificPreprocessType
        {
            get { return Settings.SpecificPreprocessType; }
            set { Settings.ChangeSpecificPreprocessType(value); }
        }

        [Category("Preprocessing")]
        public PreprocessConfigurationType PreprocessConfigurationType
        {
            get { return Settings.ConfigurationType; }
            set { Settings.ConfigurationType = value; }
        }

        [Category("Preprocessing")]
        public string Comment
        {
            get { return Settings.Comment; }
            set { Settings.Comment = value; }
        }

        [Category("Settings")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PreprocessConfiguration Configuration
        {
            get { return Settings.Configuration; }
        }
    }
}
