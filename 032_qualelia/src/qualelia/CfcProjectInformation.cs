using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>The I/O manager's texts by name (an unknown name comes back as it is).</summary>
internal static class LanguageModuleBase
{
    public static string StrToIni(string name)
    {
        return iomf.ioma(name);
    }
}

namespace qualelia.View.Forms
{
    /// <summary>The signal form that owns a CFC symbol browser (SDSymbolBrowser): its module type and the signals added from the browser.</summary>
    internal interface SelectSig
    {
        /// <summary>The type of the module whose signals are chosen (it picks the project: SIMADYN D, TDC or FM458).</summary>
        ModuleType GetModuleType();

        /// <summary>Adds the signal chosen in the browser (key: its full name "subrack\CPU\block\connection"); false cancels adding more.</summary>
        bool HandleCFCNode(string key, CIOSigObject signal);
    }
}

namespace qualelia.GFL
{
    /// <summary>
    /// The CFC project information of one kind of project (SIMADYN D, TDC, both): its subracks (BGT) by name, each
    /// with its CPUs, their function blocks and connections. A symbol's full name is "subrack\CPU\block\connection".
    /// The project is read from no file of the tree: a kind holds the subracks added to it.
    /// </summary>
    internal abstract class CInformationBase
    {
        /// <summary>The subracks (CBGTObject) by name, in name order.</summary>
        public readonly SortedList linkedCPUs = new SortedList(StringComparer.OrdinalIgnoreCase);

        public void Add(CBGTObject bgt)
        {
            linkedCPUs[bgt.Name] = bgt;
        }

        /// <summary>The subrack of that name (null: none).</summary>
        public CBGTObject GetBGTObject(string name)
        {
            return linkedCPUs[name] as CBGTObject;
        }

        /// <summary>
        /// Resolves a full symbol name as far as it goes: its subrack, CPU, function block and connection (null from
        /// the first part that is not found on).
        /// </summary>
        public void GetInfoOfSelectedSymbol(string symbol, out CBGTObject bgt, out CCPUObject cpu, out CFBObject fb, out CIOSigObject io)
        {
            cpu = null;
            fb = null;
            io = null;
            string[] parts = (symbol ?? "").Split('\\');
            bgt = GetBGTObject(parts[0]);
            if (bgt == null || parts.Length < 2)
                return;
            cpu = bgt.linkedCPUs.Find(c => string.Equals(c.Name, parts[1], StringComparison.OrdinalIgnoreCase));
            if (cpu == null || parts.Length < 3)
                return;
            cpu.GetBlockInfoAndCreateSignals();
            fb = cpu.blocks.Find(b => string.Equals(b.Name, parts[2], StringComparison.OrdinalIgnoreCase));
            if (fb == null || parts.Length < 4)
                return;
            io = fb.inVariableStructure.Find(s => string.Equals(s.Name, parts[3], StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The SIMADYN D project.</summary>
    internal sealed class CSimadynInformation : CInformationBase
    {
        public static readonly CSimadynInformation Instance = new CSimadynInformation();
    }

    /// <summary>The TDC project.</summary>
    internal sealed class CTdcInformation : CInformationBase
    {
        public static readonly CTdcInformation Instance = new CTdcInformation();
    }

    /// <summary>The project of the FM458 and TDC modules that share one project (SIMADYN D and TDC subracks).</summary>
    internal sealed class CGlobalInformation : CInformationBase
    {
        public static readonly CGlobalInformation Instance = new CGlobalInformation();
    }

    /// <summary>
    /// A subrack (BGT) of a CFC project: its CPUs, and whether its connections may be read (IOAllowed). Its name is
    /// the subrack's name and its CPU's name joined by '_'.
    /// </summary>
    internal class CBGTObject
    {
        public CBGTObject(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IOAllowed { get; set; } = true;

        public readonly List<CCPUObject> linkedCPUs = new List<CCPUObject>();

        /// <summary>The subrack part of a BGT name (before the first '_').</summary>
        public static string GetBGTName(string name)
        {
            int i = name.IndexOf('_');
            return i < 0 ? name : name.Substring(0, i);
        }

        /// <summary>The CPU part of a BGT name (after the first '_'; "" without one).</summary>
        public static string GetBGTCPU(string name)
        {
            int i = name.IndexOf('_');
            return i < 0 ? "" : name.Substring(i + 1);
        }
    }

    /// <summary>The project view: the subracks of a project, where the user allows reading the connections of each.</summary>
    internal class FormShowConfig : Form
    {
        private readonly CInformationBase project;
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public FormShowConfig(CInformationBase project)
        {
            this.project = project;
            Text = LanguageModuleBase.StrToIni("Configuration");
            ClientSize = new Size(320, 260);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
            for (int i = 0; i < project.linkedCPUs.Count; i++)
            {
                CBGTObject bgt = (CBGTObject)project.linkedCPUs.GetByIndex(i);
                list.Items.Add(bgt.Name, bgt.IOAllowed);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                for (int i = 0; i < list.Items.Count; i++)
                    ((CBGTObject)project.linkedCPUs.GetByIndex(i)).IOAllowed = list.GetItemChecked(i);
            base.OnFormClosed(e);
        }
    }

    /// <summary>The icons of the CFC symbol browser (blank placeholders: the art is in no file).</summary>
    internal static class CSDIconLib
    {
        public const int IconProcessor = 0;
        public const int IconMagnifier = 1;
        public const int IconBGT = 2;
        public const int IconCPU = 3;
        public const int IconBlock = 4;
        public const int IconSignal = 5;
        public const int IconSignalDiff = 6;
        public const int IconSignalForbidden = 7;

        private static ImageList images;

        public static ImageList Images
        {
            get
            {
                if (images == null)
                {
                    images = new ImageList { ImageSize = new Size(16, 16) };
                    for (int i = 0; i <= IconSignalForbidden; i++)
                        images.Images.Add(new Bitmap(16, 16));
                }
                return images;
            }
        }
    }
}

namespace qualelia.View.Forms
{
    using DataTypeMode = qualelia.Client.IoManager.DataTypeMode;

    internal static class DataTypeModeCfc
    {
        extension(DataTypeMode)
        {
            /// <summary>
            /// The CFC symbol browser's name for Auto: analog and digital connections are offered. (A member of the enum
            /// under that name would change how Mono prints Auto, Analog and Digital.)
            /// </summary>
            public static DataTypeMode Mixed => DataTypeMode.Auto;
        }
    }
}
