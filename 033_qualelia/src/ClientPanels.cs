using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Protection;

/// <summary>
/// Cross reference of the measuring locations of a QDR level: one row per signal and location
/// (Id, Name, Ml, Profile) with the number of locations recording the signal (NrMls). azs is the
/// grid's data source. The table is exported to and imported from a tab separated text file
/// "Id, Name, Ml, Profile"; importing replaces the signals of the locations named in the file.
/// </summary>
internal class ibajn
{
    public class XrefRow
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Ml { get; set; }
        public string Profile { get; set; }
        public int NrMls { get; set; }
    }

    public List<XrefRow> azs { get; private set; } = new List<XrefRow>();

    /// <summary>Builds the rows from the locations of the level.</summary>
    public void ibaa(CIoConfig ioConfig, QdrLevelConfiguration qdrLevel)
    {
        List<XrefRow> rows = new List<XrefRow>();
        Dictionary<SignalId, int> count = new Dictionary<SignalId, int>();
        if (qdrLevel != null)
        {
            foreach (MLConfiguration ml in qdrLevel.MLs)
                foreach (SignalId id in ml.Signals.Select(s => s.SignalId).Distinct())
                    count[id] = count.TryGetValue(id, out int n) ? n + 1 : 1;
            foreach (MLConfiguration ml in qdrLevel.MLs)
            {
                foreach (ArchiverSignal signal in ml.Signals)
                {
                    CSignal cs = ioConfig?.Search(signal.SignalId);
                    rows.Add(new XrefRow
                    {
                        Id = signal.SignalId.ToString(),
                        Name = cs != null ? cs.Name : string.Empty,
                        Ml = ml.Name,
                        Profile = signal.Profile != null ? signal.Profile.Name : string.Empty,
                        NrMls = count[signal.SignalId]
                    });
                }
            }
        }
        azs = rows;
    }

    /// <summary>Writes the rows to a tab separated text file.</summary>
    public void ibaa(string fileName)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Id\tName\tMl\tProfile");
        foreach (XrefRow row in azs)
            sb.Append(row.Id).Append('\t').Append(row.Name).Append('\t').Append(row.Ml).Append('\t').AppendLine(row.Profile);
        File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
    }

    /// <summary>
    /// Reads a file written by the export: the signals of every location named in it are replaced
    /// by the file's rows. Unknown locations or profiles and unreadable ids throw, naming the line.
    /// </summary>
    public void ibaa(string fileName, CIoConfig ioConfig, ArchiverConfiguration config)
    {
        QdrLevelConfiguration qdrLevel = config.QdrLevel;
        Dictionary<MLConfiguration, List<ArchiverSignal>> imported = new Dictionary<MLConfiguration, List<ArchiverSignal>>();
        string[] lines = File.ReadAllLines(fileName);
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.Trim().Length == 0 || (i == 0 && line.StartsWith("Id\t")))
                continue;
            string[] parts = line.Split('\t');
            if (parts.Length < 4)
                throw new FormatException(string.Format("Line {0}: 4 tab separated fields expected", i + 1));
            SignalId id = SignalId.Parse(parts[0].Trim(), out bool ok);
            if (!ok)
                throw new FormatException(string.Format("Line {0}: invalid signal id '{1}'", i + 1, parts[0]));
            MLConfiguration ml = qdrLevel?.MLs.Find(m => m.Name == parts[2].Trim());
            if (ml == null)
                throw new FormatException(string.Format("Line {0}: unknown measuring location '{1}'", i + 1, parts[2]));
            Profile profile = config.GetProfile(parts[3].Trim());
            if (profile == null)
                throw new FormatException(string.Format("Line {0}: unknown profile '{1}'", i + 1, parts[3]));
            if (!imported.TryGetValue(ml, out List<ArchiverSignal> signals))
                imported[ml] = signals = new List<ArchiverSignal>();
            signals.RemoveAll(s => s.SignalId == id);
            signals.Add(new ArchiverSignal(id, profile));
        }
        foreach (KeyValuePair<MLConfiguration, List<ArchiverSignal>> entry in imported)
        {
            entry.Value.Sort();
            entry.Key.Signals.Clear();
            entry.Key.Signals.AddRange(entry.Value);
        }
        ibaa(ioConfig, qdrLevel);
    }
}

namespace qualelia.Client.Data
{
    /// <summary>An Inspectra channel that also hands out a copy of its results (CloneInspectraData).</summary>
    public interface IInspectraChannelInfo2 : IInspectraChannelInfo
    {
        IInspectraChannelData CloneInspectraData();
    }
}

namespace cytaRio.Client.View
{
    /// <summary>
    /// Channel of one configured signal, the base of the signal kinds with own data (camera):
    /// _signal is the signal.
    /// </summary>
    internal class SignalChannel : global::qualelia.Client.Data.Channel
    {
        public SignalChannel(CSignal signal)
            : base(signal)
        {
        }

        protected CSignal _signal
        {
            get { return Signal; }
        }
    }

    /// <summary>
    /// Asks which of the protectable elements of an imported file are to be taken: every element
    /// is listed with the protection scheme guarding it; a protected element is taken only after
    /// the scheme's password was given. With multiple false only one element can be checked.
    /// RestoreObjectLocation keeps the dialog's place between uses.
    /// </summary>
    public class FormPasswordImportFromXmlFile : Form
    {
        private const string ProfileSection = "FormPasswordImportFromXmlFile";
        private readonly bool multiple;
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private List<IProtectableElement> elements = new List<IProtectableElement>();
        private Dictionary<IProtectableElement, CProtectionScheme> protections = new Dictionary<IProtectableElement, CProtectionScheme>();

        public FormPasswordImportFromXmlFile(bool multiple)
        {
            this.multiple = multiple;
            Text = "Import";
            Size = new System.Drawing.Size(420, 320);
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Button ok = new Button { Text = "OK", AutoSize = true };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            bar.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(list);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += OnOk;
            list.ItemCheck += OnItemCheck;
        }

        public bool RestoreObjectLocation { get; set; }

        /// <summary>The checked elements that are unprotected or whose password was given.</summary>
        public List<IProtectableElement> FilteredElements { get; } = new List<IProtectableElement>();

        public void setElements(List<IProtectableElement> all, Dictionary<IProtectableElement, CProtectionScheme> prot)
        {
            elements = all ?? new List<IProtectableElement>();
            protections = prot ?? new Dictionary<IProtectableElement, CProtectionScheme>();
            list.Items.Clear();
            foreach (IProtectableElement element in elements)
            {
                string text = EnumUtilityShared.GetStringByEnum(element.ProtectionType) + " " + element.Name;
                if (protections.TryGetValue(element, out CProtectionScheme scheme) && scheme != null)
                    text += " (" + scheme.Name + ")";
                list.Items.Add(text, multiple || list.Items.Count == 0);
            }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (multiple || e.NewValue != CheckState.Checked)
                return;
            for (int i = 0; i < list.Items.Count; i++)
                if (i != e.Index && list.GetItemChecked(i))
                    list.SetItemChecked(i, false);
        }

        private void OnOk(object sender, EventArgs e)
        {
            FilteredElements.Clear();
            HashSet<CProtectionScheme> unlocked = new HashSet<CProtectionScheme>();
            foreach (int index in list.CheckedIndices)
            {
                IProtectableElement element = elements[index];
                if (protections.TryGetValue(element, out CProtectionScheme scheme) && scheme != null && !scheme.IsEmpty && !element.Unlocked)
                {
                    if (!unlocked.Contains(scheme))
                    {
                        CProtectionScheme asked = scheme;
                        CheckHashedPassword check = hash => asked.ProtectionInfo.CheckPassword(hash) ? ProtectionProblem.NoProblem : ProtectionProblem.PasswordIncorrect;
                        List<IProtectableElement> guarded = elements.Where(x => protections.TryGetValue(x, out CProtectionScheme s) && s == asked).ToList();
                        using (ProtectionImportEnterPasswordForm dlg = new ProtectionImportEnterPasswordForm(check, guarded, scheme))
                        {
                            dlg.StartPosition = FormStartPosition.CenterParent;
                            if (dlg.ShowDialog(this) != DialogResult.OK)
                                continue;
                        }
                        unlocked.Add(scheme);
                    }
                    element.Unlocked = true;
                }
                FilteredElements.Add(element);
            }
            DialogResult = DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!RestoreObjectLocation)
                return;
            int x = global::qualelia.Utility.Profiler.ReadProfileInt(ProfileSection, "X", int.MinValue);
            int y = global::qualelia.Utility.Profiler.ReadProfileInt(ProfileSection, "Y", int.MinValue);
            if (x == int.MinValue || y == int.MinValue)
                return;
            System.Drawing.Point location = new System.Drawing.Point(x, y);
            // A place on a monitor that is gone is not restored.
            if (Screen.AllScreens.Any(s => s.WorkingArea.Contains(location)))
            {
                StartPosition = FormStartPosition.Manual;
                Location = location;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (RestoreObjectLocation)
            {
                global::qualelia.Utility.Profiler.WriteProfileInt(ProfileSection, "X", Location.X);
                global::qualelia.Utility.Profiler.WriteProfileInt(ProfileSection, "Y", Location.Y);
            }
            base.OnFormClosed(e);
        }
    }
}
