using System;
using System.Windows.Forms;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// An Inspectra table (bands, markers, combinations, placeholders, process condition inputs)
    /// with its button column on the right: move up, move down, delete and, where the table has
    /// one, the wizard. The table enables the buttons through UpdateButtons whenever its selection
    /// changes; a click hands the action back to the table.
    /// </summary>
    public abstract class InspectraEditableTableControl : UserControl
    {
        private readonly Button btMoveUp;
        private readonly Button btMoveDown;
        private readonly Button btDelete;
        private readonly Button btWizard;

        protected InspectraEditableTableControl(bool hasWizard)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            btMoveUp = AddButton(buttons, Resources.MoveUp, (s, e) => MoveUp());
            btMoveDown = AddButton(buttons, Resources.MoveDown, (s, e) => MoveDown());
            btDelete = AddButton(buttons, Resources.Delete, (s, e) => DeleteSelected());
            btWizard = AddButton(buttons, Resources.OpenWizard, (s, e) => OpenWizard());
            btWizard.Visible = hasWizard;
            Controls.Add(buttons);
            UpdateButtons(false, false, false, false);
        }

        private static Button AddButton(Control parent, string text, EventHandler click)
        {
            Button button = new Button { Text = text, Width = 100 };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>Puts the table left of the buttons, filling the rest of the control.</summary>
        protected void SetTable(Control table)
        {
            table.Dock = DockStyle.Fill;
            Controls.Add(table);
            table.BringToFront();
        }

        public void UpdateButtons(bool canMoveUp, bool canMoveDown, bool canDelete, bool canOpenWizard)
        {
            btMoveUp.Enabled = canMoveUp;
            btMoveDown.Enabled = canMoveDown;
            btDelete.Enabled = canDelete;
            btWizard.Enabled = canOpenWizard;
        }

        protected abstract void MoveUp();
        protected abstract void MoveDown();
        protected abstract void DeleteSelected();
        protected virtual void OpenWizard() { }
    }

    public class InspectraEditableBandTableControl : InspectraEditableTableControl
    {
        /// <summary>Raised when the band table updated the special placeholders of its profile.</summary>
        public event EventHandler SpecialPlaceholdersChanged;

        /// <summary>
        /// The harmonic band wizard works on spectrum profiles, so only their tables show the
        /// wizard button.
        /// </summary>
        public InspectraEditableBandTableControl(ProfileBaseType profileType)
            : base(profileType == ProfileBaseType.Spectrum || profileType == ProfileBaseType.SpectrumTeach)
        {
            BandControl = new InspectraBandTableControl(this);
            BandControl.SpecialPlaceholdersUpdated += (s, e) => SpecialPlaceholdersChanged?.Invoke(this, e);
            SetTable(BandControl);
        }

        public InspectraBandTableControl BandControl { get; }

        /// <summary>The band table holds the bands of spectrum profiles; any other profile shows none.</summary>
        public void LoadBands(InspectraProfileBase profile, bool compileExpressions)
        {
            BandControl.LoadBands(profile as InspectraSpectrumProfile, compileExpressions);
        }

        public void LoadNoBands()
        {
            BandControl.LoadNoBands();
        }

        protected override void MoveUp() => BandControl.MoveCurrentBandsUp();
        protected override void MoveDown() => BandControl.MoveCurrentBandsDown();
        protected override void DeleteSelected() => BandControl.DeleteCurrentBands();
        protected override void OpenWizard() => BandControl.OpenWizard();
    }

    public class InspectraEditableMarkerTableControl : InspectraEditableTableControl
    {
        public InspectraEditableMarkerTableControl() : base(true)
        {
            MarkerControl = new InspectraMarkerTableControl(this);
            SetTable(MarkerControl);
        }

        public InspectraMarkerTableControl MarkerControl { get; }

        protected override void MoveUp() => MarkerControl.MoveCurrentMarkersUp();
        protected override void MoveDown() => MarkerControl.MoveCurrentMarkersDown();
        protected override void DeleteSelected() => MarkerControl.DeleteCurrentMarkers();
        protected override void OpenWizard() => MarkerControl.OpenWizard();
    }

    public class InspectraEditableCombinationTableControl : InspectraEditableTableControl
    {
        public InspectraEditableCombinationTableControl() : base(false)
        {
            CombinationControl = new InspectraCombinationTableControl(this);
            SetTable(CombinationControl);
        }

        public InspectraCombinationTableControl CombinationControl { get; }

        protected override void MoveUp() => CombinationControl.MoveCurrentCombinationsUp();
        protected override void MoveDown() => CombinationControl.MoveCurrentCombinationsDown();
        protected override void DeleteSelected() => CombinationControl.DeleteCurrentCombinations();
    }

    public class InspectraEditablePlaceholderTableControl : InspectraEditableTableControl
    {
        /// <param name="profileType">Type of the profiles whose placeholders are edited; the grid is
        /// the same for every type.</param>
        /// <param name="supportPlaceholderTypes">Shows the type column (computation placeholders
        /// may hold other values than numbers).</param>
        public InspectraEditablePlaceholderTableControl(ProfileBaseType profileType, bool supportPlaceholderTypes) : base(false)
        {
            PlaceholderControl = new InspectraPlaceholderControl(this);
            PlaceholderControl.SupportPlaceholderTypes = supportPlaceholderTypes;
            PlaceholderControl.UpdateUnitColumnVisibility();
            SetTable(PlaceholderControl);
        }

        public InspectraPlaceholderControl PlaceholderControl { get; }

        protected override void MoveUp() => PlaceholderControl.MoveCurrentPlaceholdersUp();
        protected override void MoveDown() => PlaceholderControl.MoveCurrentPlaceholdersDown();
        protected override void DeleteSelected() => PlaceholderControl.DeleteCurrentPlaceholders();
    }

    public class InspectraEditableProcessConditionTableControl : InspectraEditableTableControl
    {
        public InspectraEditableProcessConditionTableControl() : base(false)
        {
            ProcessConditionControl = new InspectraProcessConditionTableControl(this);
            SetTable(ProcessConditionControl);
        }

        public InspectraProcessConditionTableControl ProcessConditionControl { get; }

        protected override void MoveUp() => ProcessConditionControl.MoveCurrentInputsUp();
        protected override void MoveDown() => ProcessConditionControl.MoveCurrentInputsDown();
        protected override void DeleteSelected() => ProcessConditionControl.DeleteCurrentInputs();
    }
}
