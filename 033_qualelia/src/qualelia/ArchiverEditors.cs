using System;
using System.IO;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using cytaRio.Gui;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia
{
    /// <summary>Editor of the settings of one archiver profile type (load the profile, write it back).</summary>
    public interface IProfileSettings
    {
        void InitProfile(Profile p);
        void FillProfile(Profile p);
    }

    /// <summary>Editor of a profile's trigger settings (load the profile, write it back).</summary>
    public interface IProfileCtrl
    {
        void ProfileToGui(Profile profile);
        void GuiToProfile(Profile profile);
    }

    /// <summary>A file settings page: it is filled from an IToClientData and writes its settings back.</summary>
    public interface IDialogFileFiller
    {
        void AddToDialog(object data);
        void GetSettings();
    }

    /// <summary>A page whose editors follow the lock state of its level.</summary>
    public interface ILockableClient
    {
        void ToggleFireability();
    }

    /// <summary>What a file settings page edits: the file configuration of a level and the level itself.</summary>
    public interface IToClientData
    {
        ArchiverFileConfiguration Configuration { get; }
        ArchiverLevelConfiguration Level { get; }
        /// <summary>The level records unconditionally (no start/stop trigger).</summary>
        bool Unconditional { get; }
        /// <summary>The I/O configuration the text signal for the file name is chosen from.</summary>
        CIoConfig DefaultSignals { get; }
    }

}

namespace qualelia.View.Utility
{
    /// <summary>Drop-down that picks one signal from a signal tree; it takes the place of a placeholder control.</summary>
    public class SignalTreeCombo : SignalComboBase
    {
        /// <summary>A combo of the analog and digital signals (trigger signals).</summary>
        public static SignalTreeCombo Create(Control placeholder)
        {
            return Create(placeholder, SignalTreeFilter.Analog | SignalTreeFilter.Digital, false, null, 0);
        }

        public static SignalTreeCombo Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            return Replace(new SignalTreeCombo(), placeholder, filter, addUnassigned, unassignedText, unassignedImageIndex);
        }

        public static SignalTreeCombo ReplaceControl(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            return Create(placeholder, filter, addUnassigned, unassignedText, unassignedImageIndex);
        }

        public CIoConfig IoConfig
        {
            get { return CurrentConfig; }
            set { CurrentConfig = value; }
        }

        /// <summary>Same as IoConfig: the signals offered.</summary>
        public CIoConfig Signals
        {
            get { return CurrentConfig; }
            set { CurrentConfig = value; }
        }

        public SignalId SelectedSignal
        {
            get { return CurrentId; }
            set { CurrentId = value; }
        }
    }
}

namespace qualelia.View.Utility
{
    /// <summary>
    /// Signal picker of a profile page taking the place of a placeholder. The profile stores one
    /// trigger signal (SignalIds); multiSelect only says the page asks for trigger signals in general.
    /// </summary>
    public class SignalControl : SignalComboBase
    {
        public static SignalControl Create(Control placeholder, SignalTreeFilter filter, bool multiSelect, string unassignedText, int unassignedImageIndex)
        {
            SignalControl control = Replace(new SignalControl(), placeholder, filter, true, unassignedText, unassignedImageIndex);
            control.MultiSelect = multiSelect;
            return control;
        }

        public bool MultiSelect { get; private set; }

        /// <summary>The I/O configuration the signals are picked from.</summary>
        public CIoConfig DataSource
        {
            get { return CurrentConfig; }
            set { CurrentConfig = value; }
        }

        public SignalId SignalIds
        {
            get { return CurrentId; }
            set { CurrentId = value; }
        }
    }

    /// <summary>
    /// Fills an info label with the explanation of when a non-equidistant profile stores a value
    /// ("by exception"): the text of the exception type, from the client's texts.
    /// </summary>
    public class ExceptionStringMaker
    {
        public enum ExceptionType
        {
            Trigger,
        }

        readonly Label label;
        ExceptionType type;

        ExceptionStringMaker(Label label)
        {
            this.label = label;
        }

        public static ExceptionStringMaker Create(Label label)
        {
            return new ExceptionStringMaker(label);
        }

        public ExceptionType Type
        {
            get { return type; }
            set
            {
                type = value;
                label.Text = ibalm.ibaa("ExceptionInfo" + value);
            }
        }
    }
}

namespace qualelia.Client.Admin
{
    /// <summary>
    /// The server's folder browser for an archiver path. SameRootRequired keeps the choice on the
    /// drive or share of the starting path; StructureOnly hides the "new folder" button.
    /// </summary>
    public class PathSelectionForm : ServerPathBrowser
    {
        bool structureOnly = true;

        public PathSelectionForm(IPdaServerManager2 manager)
            : base(manager)
        {
            iomb = false;
        }

        public bool SameRootRequired { get; set; }

        public bool StructureOnly
        {
            get { return structureOnly; }
            set
            {
                structureOnly = value;
                iomb = !value;
            }
        }

        public string SelectedPath
        {
            get { return ioma; }
            set { ioma = value ?? ""; }
        }

        string startRoot;

        protected override void OnLoad(EventArgs e)
        {
            startRoot = Root(SelectedPath);
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK || !SameRootRequired || string.IsNullOrEmpty(startRoot))
                return;
            if (!string.Equals(Root(SelectedPath), startRoot, StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(this, startRoot, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        static string Root(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            try
            {
                return Path.GetPathRoot(path) ?? "";
            }
            catch (ArgumentException)
            {
                return "";
            }
        }
    }
}
