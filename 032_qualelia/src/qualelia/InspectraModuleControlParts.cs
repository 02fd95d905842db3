using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualelia.Client;
using qualelia.IoConfiguration;

// What the other model's Inspectra module page (qualelia/Module/Inspectra/InspectraModuleControl.cs) calls: its
// module model, its profile entries, its signal monitors, its diagnostics tab, the profile and preprocessing editors
// it opens and what its base page gives it (the client window is qualelia.Client.ClientApp). Nothing creates the page and no kind of iocalv.OfKind creates its modules.
namespace qualelia.qualeliaIO.IOManagerOui
{
    /// <summary>A panel with a border line (BorderColor) holding a page's configure links.</summary>
    public class ConfigurePanel : Panel
    {
        public Color BorderColor { get; set; } = SystemColors.ControlDark;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(BorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}

namespace qualelia.Module.Inspectra
{
    public enum ProfileEditorStart { Edit, Teach }

    public enum CycleDetectorMode { CyclePro2 }

    public enum CHANNEL_TYPE { AI }

    public delegate void InspectraProfileChangedHandler(object sender, InspectraProfileBase oldProf, InspectraProfileBase newProf, int profIndex);

    public delegate void InspectraModuleChangedHandler(object sender);

    /// <summary>The preprocessing a profile entry takes (its id).</summary>
    public class InspectraProfileSettings
    {
        public string PreprocessorId { get; set; }
    }

    /// <summary>A profile of an Inspectra module (Owner): the filled profile, its settings; ProfileChanged when it is replaced.</summary>
    public class InspectraProfileEntry
    {
        public InspectraProfileEntry(InspectraModule owner)
        {
            Owner = owner;
        }

        public InspectraModule Owner { get; }
        public FilledProfileItem.FilledProfileData FilledProfile { get; } = new FilledProfileItem.FilledProfileData();
        public InspectraProfileSettings Settings { get; } = new InspectraProfileSettings();

        public event InspectraProfileChangedHandler ProfileChanged;

        /// <summary>Puts the profile in place of the entry's one and tells the listeners.</summary>
        public void SetProfile(InspectraProfileBase profile)
        {
            var old = FilledProfile.Profile as InspectraProfileBase;
            FilledProfile.Profile = profile;
            ProfileChanged?.Invoke(this, old, profile, Owner.Profiles.IndexOf(this));
        }
    }

    /// <summary>An Inspectra module of the other model: its profiles; Changed when they were refreshed.</summary>
    public class InspectraModule : iocalv
    {
        public List<InspectraProfileEntry> Profiles { get; } = new List<InspectraProfileEntry>();

        public ModuleType ModuleType => iojn;

        public event InspectraModuleChangedHandler Changed;

        /// <summary>Takes the profiles' names anew (after the module's name changed) and tells the listeners.</summary>
        public void RefreshProfiles()
        {
            Changed?.Invoke(this);
        }
    }

    public class SpectralProModule : InspectraModule { }
    public class OrbiProModule : InspectraModule { }
    public class CycleProModule : InspectraModule { }
    public class CyclePro2Module : InspectraModule { }
    public class CyclePro2ExpertModule : InspectraModule { }
    public class CyclePro4I1OModule : InspectraModule { }

    /// <summary>A grid of a module's signals (Bind: the module's analog inputs or outputs) with their current values.</summary>
    public class SignalMonitorControl : UserControl
    {
        private bool input;

        public SignalMonitorControl()
        {
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
        }

        public DevExpress.XtraGrid.GridControl Grid { get; } = new DevExpress.XtraGrid.GridControl();

        public iocalv Module { get; private set; }

        /// <summary>Shows only the rows the filter lets through.</summary>
        public void SetFilter(string filter)
        {
            var view = Grid.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
            if (view != null)
                view.ActiveFilterString = filter;
        }

        /// <summary>Shows the module's signals (inputs or outputs; null: none).</summary>
        public void Bind(iocalv module, bool fInput, bool fStarted, CHANNEL_TYPE type)
        {
            Module = module;
            input = fInput;
            Grid.DataSource = module == null ? null : module.iocl(fInput ? iocahb.Input : iocahb.Output, !fStarted);
        }

        /// <summary>Shows the signals' values anew.</summary>
        public void UpdateValues()
        {
            Grid.RefreshDataSource();
        }

        public void AdjustColumns()
        {
            (Grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView)?.BestFitColumns();
        }

        public void RefreshLayout()
        {
            Grid.Refresh();
        }
    }

    internal static class InspectraModuleSignals
    {
        /// <summary>The module's signals are there (it has links with signals): no diagnose needs to load them.</summary>
        public static bool AreSignalsLoaded(this iocalv module)
        {
            return module.iocl(iocahb.Input, true).Length + module.iocl(iocahb.Output, true).Length > 0;
        }

        /// <summary>The module's analog input signals (active ones once started).</summary>
        public static iocbao[] GetChannels(this iocalv module, CHANNEL_TYPE type, bool fStarted)
        {
            return module.iocl(iocahb.Input, !fStarted);
        }
    }

    /// <summary>The diagnostics tab of the page: asks for the module's diagnose of the request type and shows the answers.</summary>
    public class InspectraDiagnosticsControl : UserControl
    {
        private readonly DiagnoseRequestType request;
        private readonly ListBox answers = new ListBox { Dock = DockStyle.Fill };

        public InspectraDiagnosticsControl(DiagnoseRequestType request, bool visible)
        {
            this.request = request;
            Visible = visible;
            Controls.Add(answers);
        }

        public InspectraModule Module { get; set; }

        /// <summary>Asks the window's server for the module's diagnose.</summary>
        public void RequestDiagnose()
        {
            var provider = ClientApp.Current.GetDiagnoseProvider(false);
            if (Module == null || provider == null)
                return;
            provider.SetRequests(new[] { new DiagnoseRequest(request, Module.ModuleNr, 0, 0) }, 500);
        }

        /// <summary>Shows the answer's values.</summary>
        public void OnDiagnoseResult(string text, int index, object[] values)
        {
            answers.Items.Clear();
            if (values != null)
                foreach (object value in values)
                    answers.Items.Add(value ?? "");
        }
    }

    /// <summary>The signal info control of the page's grids: a signal tree with special nodes.</summary>
    public class InfoUserControlNoBound : UserControl
    {
        public cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx Tree { get; } = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();

        public bool ShowAnalog { get; private set; }
        public bool ShowDigital { get; private set; }
        public bool ShowText { get; private set; }

        public void SetOptions(bool analog, bool digital, bool text)
        {
            ShowAnalog = analog;
            ShowDigital = digital;
            ShowText = text;
        }
    }

    /// <summary>The signal info control the grids' signal cells use.</summary>
    public static class InfoControlProvider
    {
        public static InfoUserControlNoBound InfoControl { get; set; }
    }

    /// <summary>The text a special signal name is shown with (its localized text; an unknown name as it is).</summary>
    public class MapSignalNameAttribute : Attribute
    {
        public static string ConvertNameToControlText(string name)
        {
            return iomf.ioma(name);
        }
    }

    /// <summary>Marks a property as the reference to the module's profile at ProfileIndex.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ProfileReferenceAttribute : Attribute
    {
        public ProfileReferenceAttribute(int profileIndex)
        {
            ProfileIndex = profileIndex;
        }

        public int ProfileIndex { get; }
    }

    /// <summary>Opens the profile a behaviour property names, from the page's grid.</summary>
    public class ProfileOpener
    {
        public ProfileOpener(PropertyGrid grid, Control page)
        {
            Grid = grid;
            Page = page;
        }

        public PropertyGrid Grid { get; }
        public Control Page { get; }
    }

    public class ManualTriggerProfileOpener : ProfileOpener
    {
        public ManualTriggerProfileOpener(PropertyGrid grid, Control page) : base(grid, page) { }
    }

    public class UserResetProfileOpener : ProfileOpener
    {
        public UserResetProfileOpener(PropertyGrid grid, Control page) : base(grid, page) { }
    }

    /// <summary>The editor of the manual trigger behaviour; opens profiles through the page's opener.</summary>
    public static class InspectraManualTriggerBehaviorEditor
    {
        public static ProfileOpener capturePda;
    }

    /// <summary>The editor of the user reset behaviour; opens profiles through the page's opener.</summary>
    public static class InspectraUserResetBehaviorEditor
    {
        public static ProfileOpener capturePda;
    }

    /// <summary>A profile editor of the page: the profile's settings in a grid; do_restart/result once changed with OK.</summary>
    internal class InspectraProfileEditorForm : ProfileDialog
    {
        protected InspectraProfileEditorForm(InspectraModuleControl page, IoConfigurationData io, InspectraModule module, bool select, ProfileBase profile)
            : base(null, io.ProfileManager, module, select, profile)
        {
        }

        public bool do_restart => Changed;
        public bool result => Changed;
    }

    internal class SpectrumProfileEditor : InspectraProfileEditorForm
    {
        public SpectrumProfileEditor(InspectraModuleControl page, IoConfigurationData io, InspectraModule module, bool select, InspectraSpectrumProfile profile, ProfileEditorStart start) : base(page, io, module, select, profile) { }
    }

    internal class SpectrumTeachEditor : InspectraProfileEditorForm
    {
        public SpectrumTeachEditor(InspectraModuleControl page, IoConfigurationData io, SpectralProModule module, bool select, InspectraSpectrumTeachProfile profile, ProfileEditorStart start) : base(page, io, module, select, profile) { }
    }

    internal class OrbitProfileEditor : InspectraProfileEditorForm
    {
        public OrbitProfileEditor(InspectraModuleControl page, IoConfigurationData io, OrbiProModule module, bool select, InspectraOrbitProfile profile, ProfileEditorStart start) : base(page, io, module, select, profile) { }
    }

    internal class ProcessConditionProfileEditor : InspectraProfileEditorForm
    {
        public ProcessConditionProfileEditor(InspectraModuleControl page, IoConfigurationData io, CycleProModule module, bool select, InspectraProcessConditionProfile profile) : base(page, io, module, select, profile) { }
    }

    internal class CycleDetectorProfileEditor : InspectraProfileEditorForm
    {
        public CycleDetectorProfileEditor(InspectraModuleControl page, IoConfigurationData io, CyclePro2Module module, bool select, cytaRio.Shared.Inspectra.InspectraCycleProfile profile, CycleDetectorMode mode) : base(page, io, module, select, profile) { }
    }

    internal class CycleTeachDetectorEditor : InspectraProfileEditorForm
    {
        public CycleTeachDetectorEditor(InspectraModuleControl page, IoConfigurationData io, CyclePro2ExpertModule module, bool select, InspectraCycleTeachProfile profile, ProfileEditorStart start) : base(page, io, module, select, profile) { }
    }

    internal class CycleAIDetectorProfileEditor : InspectraProfileEditorForm
    {
        public CycleAIDetectorProfileEditor(InspectraModuleControl page, IoConfigurationData io, CyclePro4I1OModule module, bool select, InspectraCycleAIProfile profile, CycleDetectorMode mode) : base(page, io, module, select, profile) { }
    }

    /// <summary>The preprocessing editor of the page: the settings' configuration in a grid; SettingsChanged once changed with OK.</summary>
    public class PreprocessEditor : Form
    {
        private bool edited;

        public PreprocessEditor(MachineConfiguration configuration, bool readOnly, CPreprocessSettings settings)
        {
            Text = settings?.Name ?? "";
            ClientSize = new Size(480, 520);
            ShowInTaskbar = false;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = settings?.Configuration, Enabled = !readOnly };
            grid.PropertyValueChanged += (s, e) => edited = true;
            var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK, Enabled = !readOnly };
            var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            bar.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool SettingsChanged => edited && DialogResult == DialogResult.OK;
    }

    /// <summary>The server access of a page: the configuration data it edits.</summary>
    public class PageServerAccess
    {
        private readonly Func<iocalv> module;

        public PageServerAccess(Func<iocalv> module)
        {
            this.module = module;
        }

        public IoConfigurationData IoConfig => module()?.iocc?.Data;
    }
}

namespace qualelia.Client.IoManager
{
    // What the other model's Inspectra module page takes of its base page.
    public partial class ModuleControlBase
    {
        private qualelia.Module.Inspectra.SignalMonitorControl inputMonitor;
        private qualelia.Module.Inspectra.SignalMonitorControl outputMonitor;
        private qualelia.Module.Inspectra.PageServerAccess pda;

        protected iocalv m_module => iomcz;

        protected qualelia.Module.Inspectra.PageServerAccess m_pda => pda ?? (pda = new qualelia.Module.Inspectra.PageServerAccess(() => iomcz));

        protected PictureBox moduleImage => iomcy;

        /// <summary>Shows the signal tree's image of the index as the module's picture.</summary>
        protected void SetImageIndex(int index)
        {
            var images = SignalTreeImageList.List.Images;
            if (index >= 0 && index < images.Count)
                iomcy.Image = images[index];
        }

        /// <summary>The module's input signals, on its input tab (made when first used).</summary>
        protected qualelia.Module.Inspectra.SignalMonitorControl inputSignals => inputMonitor ?? (inputMonitor = Monitor(iomdb));

        /// <summary>The module's output signals, on its output tab (made when first used).</summary>
        protected qualelia.Module.Inspectra.SignalMonitorControl outputSignals => outputMonitor ?? (outputMonitor = Monitor(iomdc));

        private static qualelia.Module.Inspectra.SignalMonitorControl Monitor(Control tab)
        {
            var monitor = new qualelia.Module.Inspectra.SignalMonitorControl { Dock = DockStyle.Fill };
            tab.Controls.Add(monitor);
            monitor.BringToFront();
            return monitor;
        }
    }
}
