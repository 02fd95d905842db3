global using Preprocessing = cytaRio.Shared.Preprocessing;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using DevExpress.XtraEditors.Repository;
using qualelia.IoConfiguration;

// What the profile and preprocessing drop-downs of the profile editors (qualelia/Client/ProfilesController.cs:
// ProfileTypeConverter, PreprocessTypeConverter, ButtonEditProfilePainter) call: the container of filled profiles
// they edit, its root with the profile and preprocessing managers, the editors' controller and the profile and
// preprocessing dialogs they open from "<None>". Nothing creates the drop-downs.
namespace cytaRio.Shared.Ioma { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.SpectrumCompute { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.IomaLib.Ioma { internal static class NamespaceMarker { } }

namespace qualelia.Client
{
    /// <summary>A profile drop-down of a property grid.</summary>
    public interface IProfileEditor
    {
        object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
    }

    /// <summary>A preprocessing drop-down of a property grid.</summary>
    public interface IPreprocessEditor
    {
        object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
    }

    /// <summary>The controller of the profile editors: the container being edited and the refill of a filled profile.</summary>
    public interface IProfileController
    {
        /// <summary>Ends the grid's edit and gives the container it edits (a ProfileContainerBase).</summary>
        object FreeMemory();

        /// <summary>Fills the filled profile's values anew from its profile.</summary>
        void FillFromProfileIndex(FilledProfileItem filledProfile);

        /// <summary>Checks whether the filled profile must be built anew (its preprocessing changed).</summary>
        void RebuildCheck(FilledProfileItem filledProfile);
    }

    /// <summary>Marks a property as the profile of the container's filled profile at Index.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilledProfileAttribute : Attribute
    {
        public FilledProfileAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    /// <summary>A filled profile of a container: its profile, seen as each kind of profile (null when of another kind).</summary>
    public class FilledProfileItem
    {
        public FilledProfileData FilledProfile { get; } = new FilledProfileData();

        public class FilledProfileData
        {
            public ProfileBase Profile { get; set; }
            public InspectraSpectrumProfile SpectrumProfile => Profile as InspectraSpectrumProfile;
            public InspectraSpectrumTeachProfile SpectrumTeachProfile => Profile as InspectraSpectrumTeachProfile;
            public InspectraOrbitProfile OrbitProfile => Profile as InspectraOrbitProfile;
            public InspectraProcessConditionProfile ProcessConditionProfile => Profile as InspectraProcessConditionProfile;
            public cytaRio.Shared.Inspectra.InspectraCycleProfile CycleProfile => Profile as cytaRio.Shared.Inspectra.InspectraCycleProfile;
            public InspectraCycleTeachProfile CycleTeachProfile => Profile as InspectraCycleTeachProfile;
            public InspectraCycleAIProfile CycleAIProfile => Profile as InspectraCycleAIProfile;
            public InspectraComputationProfile ComputationProfile => Profile as InspectraComputationProfile;
        }
    }

    /// <summary>The preprocessings by name.</summary>
    public class PreprocessingManager
    {
        public Dictionary<string, CPreprocessSettings> Preprocessings { get; } = new Dictionary<string, CPreprocessSettings>();
    }

    /// <summary>What the containers of filled profiles share: the profile and preprocessing managers and the signals.</summary>
    public class ProfileRoot
    {
        public ProfileManagerBase ProfileManager { get; set; }
        public PreprocessingManager PreprocessingManager { get; } = new PreprocessingManager();
        public CIoConfig Config { get; set; }
    }

    /// <summary>A module's settings that hold filled profiles (FilledFromCollection) of its kind (ModuleType).</summary>
    public class ProfileContainerBase
    {
        public ModuleType ModuleType { get; set; }
        public List<FilledProfileItem> FilledFromCollection { get; } = new List<FilledProfileItem>();
        public ProfileRoot Root { get; set; } = new ProfileRoot();
        public CIoConfig Config => Root.Config;
    }

    /// <summary>An Inspectra module's settings: the kind of profiles it takes.</summary>
    public class InspectraModule : ProfileContainerBase
    {
        public ProfileBaseType InspectraType { get; set; }
    }

    // The containers of each module kind whose profile dialog the drop-down opens.
    public interface IPulseReceiverContainer { }
    public interface IMergingReceiverContainer { }
    public interface IOrbitContainer { }
    public interface IProcCondContainer { }
    public interface ICycleContainer { }
    public interface IMergingCycleContainer { }
    public interface ICycleAIContainer { }
    public interface ICalculationContainer { }

    /// <summary>What a profile dialog shows its settings with.</summary>
    public enum PropertiesEditorEvalContext { Signals, SignalsProperties, OrbitSignals }

    public enum CycleEditorEvalContext { Signals }

    /// <summary>A signal cell of the grid: the container whose signals it names (Module).</summary>
    public class RepositoryItemSignalEdit : RepositoryItemButtonEdit
    {
        public ProfileContainerBase Module { get; set; }
    }

    /// <summary>
    /// A profile dialog opened from a drop-down: edits the profile of a module's container (a new one when none) in a
    /// grid; Changed once a setting was changed and taken with OK, GetCurrentProfile the profile shown.
    /// </summary>
    public class ProfileDialog : Form
    {
        private readonly ProfileBase profile;
        private bool edited;

        protected ProfileDialog(IProfileController controller, ProfileManagerBase manager, object container, bool select, ProfileBase profile)
        {
            this.profile = profile;
            Text = profile?.ProfileName ?? "";
            ClientSize = new Size(480, 520);
            ShowInTaskbar = false;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = profile };
            grid.PropertyValueChanged += (s, e) => edited = true;
            var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            bar.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool Changed => edited && DialogResult == DialogResult.OK;

        public ProfileBase GetCurrentProfile()
        {
            return profile;
        }
    }

    public class FormPulseReceiverProfiles : ProfileDialog
    {
        public FormPulseReceiverProfiles(IProfileController c, ProfileManagerBase m, IPulseReceiverContainer container, bool select, InspectraSpectrumProfile profile, PropertiesEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormMergingProfile : ProfileDialog
    {
        public FormMergingProfile(IProfileController c, ProfileManagerBase m, IMergingReceiverContainer container, bool select, InspectraSpectrumTeachProfile profile, PropertiesEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormOrbitReceiverProfiles : ProfileDialog
    {
        public FormOrbitReceiverProfiles(IProfileController c, ProfileManagerBase m, IOrbitContainer container, bool select, InspectraOrbitProfile profile, PropertiesEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormProcCondProfile : ProfileDialog
    {
        public FormProcCondProfile(IProfileController c, ProfileManagerBase m, IProcCondContainer container, bool select, InspectraProcessConditionProfile profile) : base(c, m, container, select, profile) { }
    }

    public class FormCycleProfile : ProfileDialog
    {
        public FormCycleProfile(IProfileController c, ProfileManagerBase m, ICycleContainer container, bool select, cytaRio.Shared.Inspectra.InspectraCycleProfile profile, CycleEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormCycleTeachProfile : ProfileDialog
    {
        public FormCycleTeachProfile(IProfileController c, ProfileManagerBase m, IMergingCycleContainer container, bool select, InspectraCycleTeachProfile profile, PropertiesEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormCycleAIProfile : ProfileDialog
    {
        public FormCycleAIProfile(IProfileController c, ProfileManagerBase m, ICycleAIContainer container, bool select, InspectraCycleAIProfile profile, CycleEditorEvalContext context) : base(c, m, container, select, profile) { }
    }

    public class FormCalcProfile : ProfileDialog
    {
        public FormCalcProfile(IProfileController c, ProfileManagerBase m, ICalculationContainer container, bool select, InspectraComputationProfile profile) : base(c, m, container, select, profile) { }
    }

    /// <summary>
    /// The preprocessing dialog of the drop-down: edits the given preprocessing (a new filter when none; first: the
    /// manager holds none yet) and, with OK, keeps it in the manager under its name.
    /// </summary>
    public class FormPreprocessUpnP : Form
    {
        private readonly CPreprocessSettings settings;

        public FormPreprocessUpnP(PreprocessingManager manager, bool first, CPreprocessSettings preprocessing)
        {
            settings = preprocessing ?? new CPreprocessSettings(SpecificPreprocessType.Filter) { Name = IOManagerResources.PreprocessingDefaultName + (manager.Preprocessings.Count + 1) };
            Text = settings.Name;
            ClientSize = new Size(480, 520);
            ShowInTaskbar = false;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = settings.Configuration };
            var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            bar.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    manager.Preprocessings[settings.Name] = settings;
            };
        }

        public bool Changed => DialogResult == DialogResult.OK;

        public CPreprocessSettings GetPreprocessing()
        {
            return settings;
        }
    }
}
