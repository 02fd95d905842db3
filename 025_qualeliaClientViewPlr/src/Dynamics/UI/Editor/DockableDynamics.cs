/*
 * Edits the dynamics of the PLR view currently being designed. The Model property binds the
 * control to a DynamicsModel whose events refill the dynamic list, the view and placeholder lists,
 * and the frames grid. The grid shows a default row at index 0 followed by one row per frame, so
 * row handle = frame index + 1 throughout. SetPlrView and UpdatePlrViews track the main design PLR
 * view from PlrManager; SetDesignMode links lbViews to the form designer's selection service in
 * both directions. Switching view, dynamic or edit mode calls Save first when changes need
 * keeping, and several bool flags stop programmatic updates from re-entering event handlers.
 */
namespace qualelia.Client.View.Plr.Dynamics.UI.Editor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Base;
    using Evaluate;
    using PropertyModel;
    using Data;
    using Model;
    using qualelia.Client.View.Plr.Designer;
    using qualelia.View.Utility;
    using qualelia.View.Utility.SettingSupport;

    /// <summary>   Interface implementation for the dynamics editor. </summary>
    /// <seealso cref="UserControl" />
    /// <seealso cref="IDesignControl" />
    internal partial class DockableDynamics : UserControl, IDesignControl
    {
        private DynamicsModel model;

        /// <summary>   Gets or sets the model. </summary>
        ///
        /// <value> The model. </value>
        public DynamicsModel Model
        {
            get { return model;}
            set
            {
                // The new model's events are subscribed here; a null model skips this, and the
                // three refresh calls below then leave the controls cleared and disabled.
                model = value;
                if (model != null)
                {
                    model.DynamicsChanged += ModelOnDynamicsChanged;
                    model.SelectedDynamicChanged += ModelOnSelectedDynamicChanged;
                    model.DynamicProgressChanged += ModelOnDynamicProgressChanged;
                    model.ViewsOrPropertiesChanged += ModelOnViewsOrPropertiesChanged;
                }
                // Order matters: UpdateDynamics sorts the list and picks a default selection
                // before SelectDynamic copies that selection into the editors.
                UpdateDynamics();
                SelectDynamic();
                UpdateControls();
            }
        }

        private PlrView plrView;
        private PlrManager plrManager;
        private DynamicQPanelInteraction dynamicQPanelInteraction;
        /// <summary>
        /// Grid data source; element 0 is a DefaultFrameModel and element i mirrors
        /// SelectedDynamic.Frames[i - 1].
        /// </summary>
        private List<FrameModel> frameModels = new List<FrameModel>();
        private IViewHost3 host;
        private readonly ChannelTreeCombobox channelTreeCombobox;
        /// <summary>
        /// Set while the focused grid row is changed from code, so OnFocusedStateChanged doesn't
        /// push a DynamicProgress back into the model.
        /// </summary>
        private bool disableFocusedRowEvents;
        /// <summary>
        /// True while selectionService and the PlaceholdersUpdated2 handler are subscribed;
        /// ResetDesignMode only unsubscribes when it is set.
        /// </summary>
        private bool bDesignMode;

        /// <summary>   Initializes a new instance of the <see cref="DockableDynamics" /> class. </summary>
        ///
        /// <param name="host">         The host. </param>
        /// <param name="plrManager">   Manager for PlrS. </param>
        public DockableDynamics(IViewHost3 host, PlrManager plrManager)
        {
            InitializeComponent();
            // Keeps components non-null for Dispose, which also disposes the tooltips created
            // inside it.
            components = components ?? new Container();
            plrView = null;
            this.host = host;
            channelTreeCombobox = new ChannelTreeCombobox(host);
            channelTreeCombobox.Tree.Filter = ChannelTreeFilter.OnlyDisplayPlotted;
            channelTreeCombobox.AddSpecialNode("unassigned", Client.View.Plr.Properties.Resources.Unassigned, Client.View.Plr.Properties.Resources.Delete);
            channelTreeCombobox.ValueChanged += ChannelTreeComboboxOnValueChanged;
            channelTreeCombobox.MultiSource = true;
            // The designer's tbChannel placeholder is swapped for the channel tree combo, which
            // shows only plotted channels plus an extra "unassigned" node.
            ReplaceUtil.ReplaceControl(tbChannel, channelTreeCombobox);
            // Created without a view until SetPlrView supplies one.
            dynamicQPanelInteraction = new DynamicQPanelInteraction(null);
            cbPlrView.SelectedIndexChanged += CbPlrView_SelectedIndexChanged;

            this.plrManager = plrManager;
            plrManager.DynamicEditModeChanged += OnDynamicEditModeChanged;

            InitTooltips();
            UpdateControls();
        }

        private void PlrView_PlaceholdersUpdated(object sender, EventArgs e)
        {
            UpdateViewsAndProperties();
        }

        private void InitTooltips()
        {
            toolTip1.SetToolTip(btAddDynamic, Client.View.Plr.Properties.Resources.TooltipAddDynamic);
            toolTip1.SetToolTip(btRemove, Client.View.Plr.Properties.Resources.TooltipRemoveDynamic);
            toolTip1.SetToolTip(selectViews, Client.View.Plr.Properties.Resources.TooltipSelectAllTools);
            toolTip1.SetToolTip(btRemovePlaceholders, Client.View.Plr.Properties.Resources.TooltipRemoveProperties);
            toolTip1.SetToolTip(btAdd, Client.View.Plr.Properties.Resources.TooltipAddState);
            toolTip1.SetToolTip(btRemoveFrame, Client.View.Plr.Properties.Resources.TooltipRemoveState);
            toolTip1.SetToolTip(btEdit, Client.View.Plr.Properties.Resources.TooltipConfigureStates);
        }

        /// <summary>   Releases the unmanaged resources used by the Control and optionally releases the managed
        ///             resources. </summary>
        ///
        /// <param name="disposing">    true to release both managed and unmanaged resources; false to
        ///                             release only unmanaged resources. </param>
        protected override void Dispose(bool disposing)
        {
            // Items are cleared only while the combo still exists; each item holds a PlrView
            // reference.
            if (disposing)
            {
                components?.Dispose();

                if (!cbPlrView.IsDisposed)
                {
                    cbPlrView.Items.Clear();
                }
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // Runs after base.Dispose so the selection service and placeholder handlers are
                // removed even though the controls are gone.
                ResetDesignMode();
            }
        }

        /// <summary>   Sets the PLR view. </summary>
        ///
        /// <param name="plrView">  The PLR view. </param>
        public void SetPlrView(PlrView plrView)
        {
            // Read from the new view before anything changes: design mode is re-entered only when
            // that view has a live designer host, which SetDesignMode needs.
            bool wasDesignerVisible = plrView?.Designer?.DesignerHost != null;
            if (this.plrView != null)
            {
                // Must come before ResetDesignMode, which can set this.plrView to null and would
                // leave the old handler attached.
                this.plrView.DynamicManager.DynamicsChanged -= OnDynamicsChanged;
            }
            ResetDesignMode();
            this.plrView = plrView;
            // Replaced even for a null view, so frames are never built from the previous view's
            // panel interaction.
            dynamicQPanelInteraction = new DynamicQPanelInteraction(plrView);
            if (plrView != null)
            {
                plrView.DynamicManager.DynamicsChanged += OnDynamicsChanged;
            }
            if (wasDesignerVisible)
            {
                SetDesignMode();
            }
        }

        /// <summary>
        /// Merges the view's dynamics into the model by Id: a match is replaced, anything else
        /// appended. With model A, B and incoming B', C the result is A, B', C before sorting.
        /// </summary>
        private void OnDynamicsChanged(List<Dynamic> dynamics)
        {
            if (Model == null)
            {
                return;
            }
            foreach (var dynamic in dynamics)
            {
                var index = Model.Dynamics.FindIndex(x => x.Id == dynamic.Id);
                if (index != -1)
                {
                    Model.Dynamics[index] = dynamic;
                }
                else
                {
                    Model.Dynamics.Add(dynamic);
                }
            }
            UpdateDynamics();
            SelectDynamic();
            // Calls Save so the merged list is reported at once.
            Save();
        }

        private ISelectionService selectionService;

        private void SetDesignMode()
        {
            // Caller must ensure plrView and its DesignerHost are set; SetPlrView only calls this
            // when wasDesignerVisible is true.
            selectionService = (ISelectionService)plrView.Designer.DesignerHost.GetService(typeof(ISelectionService));
            selectionService.SelectionChanged += SelectionServiceOnSelectionChanged;
            if (plrView != null)
            {
                plrView.PlaceholdersUpdated2 += PlrView_PlaceholdersUpdated;
            }
            bDesignMode = true;
        }

        private void ResetDesignMode()
        {
            if (bDesignMode)
            {
                selectionService.SelectionChanged -= SelectionServiceOnSelectionChanged;
                selectionService = null;
                if (plrView != null)
                {
                    plrView.PlaceholdersUpdated2 -= PlrView_PlaceholdersUpdated;
                }
                // Clears the view too, so SetPlrView must reassign plrView after calling this.
                plrView = null;
            }
            bDesignMode = false;
        }

        /// <summary>
        /// Set while lbViews is synced from the designer, so lbViews_SelectedIndexChanged doesn't
        /// send the same selection back to the designer.
        /// </summary>
        private bool bBlockViewSelectionChanged;

        /// <summary>
        /// Maps each selected designer control to its view and selects exactly those entries in
        /// lbViews; entries that aren't IView are left as they are.
        /// </summary>
        private void SelectionServiceOnSelectionChanged(object sender, EventArgs eventArgs)
        {
            var views = selectionService
                .GetSelectedComponents()
                .OfType<Control>()
                .Select(GetViewFromControl)
                .Where(view => view != null)
                .ToList();
            bBlockViewSelectionChanged = true;
            for (int i = 0; i < lbViews.Items.Count; i++)
            {
                var view = lbViews.Items[i] as IView;
                if (view != null)
                {
                    lbViews.SetSelected(i, views.Contains(view));
                }
            }
            bBlockViewSelectionChanged = false;
        }

        private IView GetViewFromControl(Control control)
        {
            var result = control.Tag as IView;
            // The design surface itself stands for the whole PLR view; any other control yields
            // its Tag as an IView, or null.
            if (control is PlrSurface)
            {
                return plrView;
            }
            return result;
        }

        private void UpdateDynamics()
        {
            if (model == null)
            {
                return;
            }
            cmbDynamic.Items.Clear();
            // Sorts the model's own list in place by name, so combo index i and Model.Dynamics[i]
            // always name the same dynamic; cmbDynamic_SelectedIndexChanged relies on this.
            Model.Dynamics.Sort((a, b) => string.Compare(a.Name, b.Name));
            foreach (var dynamic in Model.Dynamics)
            {
                cmbDynamic.Items.Add(dynamic.Name);
            }
            if (Model.SelectedDynamic == null && Model.Dynamics.Count > 0)
            {
                Model.SelectedDynamic = Model.Dynamics[0];
            }
            // FindIndex returns -1 when nothing is selected, which clears the combo selection.
            cmbDynamic.SelectedIndex = Model.Dynamics.FindIndex(dynamic => dynamic == Model.SelectedDynamic);
            UpdateControls();
        }

        private void SelectDynamic()
        {
            if (model == null)
            {
                return;
            }

            if (Model.SelectedDynamic != null)
            {
                // Matched by Id rather than reference, since OnDynamicsChanged can replace the
                // object in the list.
                var index = Model.Dynamics.FindIndex(dynamic => dynamic.Id == Model.SelectedDynamic.Id);
                cmbDynamic.SelectedIndex = index;
                tbName.Text = Model.SelectedDynamic.Name;
                ckEnabled.Checked = Model.SelectedDynamic.Enabled;
                channelTreeCombobox.ChannelId = Model.SelectedDynamic.ChannelId.Value;
                // The enum value is used directly as the combo index, so Ease values must follow
                // the order of cmbEase's five items.
                cmbEase.SelectedIndex = (int) Model.SelectedDynamic.Ease;
            }
            UpdateControls();
            UpdateViewsAndProperties();
        }

        private void UpdateControls()
        {
            var isDynamicSelected = Model?.SelectedDynamic != null;

            cbPlrView.Enabled = cbPlrView.Items.Count > 0;
            btAddDynamic.Enabled = cbPlrView.Enabled && cbPlrView.Enabled;
            cmbDynamic.Enabled = cbPlrView.Enabled && cmbDynamic.Items.Count > 0;
            tbName.Enabled = isDynamicSelected;
            ckEnabled.Enabled = isDynamicSelected;
            channelTreeCombobox.Enabled = isDynamicSelected;
            cmbEase.Enabled = isDynamicSelected;
            lbViews.Enabled = isDynamicSelected;
            lbViews.DisplayMember = "ViewName";
            lbPlaceholders.Enabled = isDynamicSelected;
            gridFrames.Enabled = isDynamicSelected;
            btAdd.Enabled = isDynamicSelected;
            btRemove.Enabled = isDynamicSelected;

            btRemovePlaceholders.Enabled = isDynamicSelected && lbViews.SelectedItem != null;
            selectViews.Enabled = isDynamicSelected && lbViews.Items.Count > 0;
            btnEditMode.Enabled = isDynamicSelected;
            btEdit.Enabled = isDynamicSelected;
            // Row 1 is the first frame and row Frames.Count the last, so only inner frames
            // qualify, and only while more than two exist. With 4 frames, rows 2 and 3 are
            // removable.
            btRemoveFrame.Enabled =
                isDynamicSelected &&
                gridView1.FocusedRowHandle > 1 &&
                gridView1.FocusedRowHandle < model.SelectedDynamic.Frames.Count &&
                model.SelectedDynamic.Frames.Count > 2;

            // Comes after the lines above because it overrides btAdd and btEdit with the edit-mode
            // state.
            UpdateEditModeButtonAndStateTable();

            if (!isDynamicSelected)
            {
                tbName.Text = string.Empty;
                ckEnabled.Checked = false;
                channelTreeCombobox.ChannelId = string.Empty;
                gridFrames.DataSource = new List<string>();
                cmbDynamic.SelectedItem = null;
                lbPlaceholders.Items.Clear();
                lbViews.Items.Clear();
            }
        }

        private void UpdateViewsAndProperties()
        {
            if (plrView == null)
            {
                return;
            }
            if (model == null)
            {
                return;
            }
            lbPlaceholders.Items.Clear();
            foreach (var instance in model.GetPropertyModels(plrView))
            {
                // Placeholders are listed whether or not a dynamic is selected; views need a
                // selected dynamic.
                lbPlaceholders.Items.Add(new PlaceholderInstanceViewModel(instance, plrView));
            }
            lbViews.Items.Clear();

            if (Model.SelectedDynamic != null)
            {
                foreach (var guidReference in Model.SelectedDynamic.GetViews())
                {
                    // Guid references that no longer resolve to a view are skipped, as are
                    // duplicates.
                    var view = ContainedView.SearchAllSubViews(guidReference.Guid, true, plrView)?.View;
                    if (view != null && !lbViews.Items.Contains(view))
                    {
                        lbViews.Items.Add(view);
                    }
                }
            }
            disableFocusedRowEvents = true;
            // Rebinding the grid can move focus; the old row handle is restored under
            // disableFocusedRowEvents so no progress change is pushed.
            var index = gridView1.FocusedRowHandle;
            UpdateFrameModels();
            gridView1.FocusedRowHandle = index;
            disableFocusedRowEvents = false;
            UpdateControls();
        }

        private void UpdateFrameModels()
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            // Every frame row shares one value range. For values 10, 30, 20 each row gets RangeMin
            // 10 and RangeMax 30; with no frames the sentinels stay and the list has only the
            // default row.
            float rangeMin = float.MaxValue, rangeMax = float.MinValue;
            foreach (var frame in Model.SelectedDynamic.Frames)
            {
                rangeMin = Math.Min(frame.Value, rangeMin);
                rangeMax = Math.Max(frame.Value, rangeMax);
            }

            frameModels = Model.SelectedDynamic.Frames.Select(frame => new FrameModel()
            {
                Name = frame.Name,
                Value = frame.Value,
                RangeMin = rangeMin,
                RangeMax = rangeMax
            }).ToList();
            // The default row takes index 0, shifting every frame row down by one.
            frameModels.Insert(0, new DefaultFrameModel());

            gridFrames.DataSource = frameModels;
        }

        private void ModelOnDynamicsChanged(object sender, EventArgs eventArgs)
        {
            UpdateDynamics();
        }

        private void ModelOnSelectedDynamicChanged(object sender, EventArgs eventArgs)
        {
            SelectDynamic();
            // Rebuilds the grid even without a PLR view, where SelectDynamic's
            // UpdateViewsAndProperties returns early.
            UpdateFrameModels();
        }

        private void ModelOnDynamicProgressChanged(object sender, EventArgs eventArgs)
        {
            if (model == null)
            {
                return;
            }

            var progress = Model.DynamicProgress;
            disableFocusedRowEvents = true;
            // FrameIndex -1 lands on the default row 0; the flag stops this focus change from
            // being written back as a new progress.
            gridView1.FocusedRowHandle = progress.FrameIndex + 1;
            disableFocusedRowEvents = false;
            // The row is highlighted only when progress sits exactly on a frame, not between two.
            gridView1.OptionsSelection.EnableAppearanceFocusedRow = progress.FrameProgress == 0;
        }

        private void ModelOnViewsOrPropertiesChanged(object sender, EventArgs eventArgs) 
        {
            UpdateViewsAndProperties();
        }

        private void btAddDynamic_Click(object sender, EventArgs e)
        {
            if (model == null)
            {
                return;
            }
            // Leaving edit mode saves first, so the current dynamic's edits are kept before
            // another is created and selected.
            if (plrManager.DynamicEditMode)
            {
                ChangeEditMode(false);
            }
            Model.CreateDynamic();
        }

        private void cmbDynamic_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (model == null)
            {
                return;
            }
            // Guards against -1 after the combo is cleared and against a list that shrank.
            if (cmbDynamic.SelectedIndex < 0 || cmbDynamic.SelectedIndex >= Model.Dynamics.Count)
            {
                return;
            }
            if (plrManager.DynamicEditMode)
            {
                ChangeEditMode(false);
            }
            var dynamic = Model.Dynamics[cmbDynamic.SelectedIndex];
            Model.SelectedDynamic = dynamic;
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            if (model?.SelectedDynamic == null)
            {
                return;
            }
            // Edit mode is left, and saved, before the confirmation, so a "No" answer still leaves
            // edit mode.
            if (plrManager.DynamicEditMode)
            {
                ChangeEditMode(false);
            }
            var result = MessageBox.Show(
                string.Format(
                    Client.View.Plr.Properties.Resources.ConfirmDeleteDynamic, 
                    Model.SelectedDynamic.Name), 
                Client.View.Plr.Properties.Resources.ConfirmDeleteDynamicCaption, 
                MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
            {
                return;
            }
            Model.RemoveDynamic(Model.SelectedDynamic);
            UpdateControls();
            UpdateViewsAndProperties();
        }

        private void btRemovePlaceholder_Click(object sender, EventArgs e)
        {
            if (model == null)
            {
                return;
            }
            if (lbPlaceholders.SelectedIndex < 0)
            {
                return;
            }
            var instance = ((PlaceholderInstanceViewModel) lbPlaceholders.SelectedItem).Instance;
            Model.RemovePlaceholder(instance);
            // Raised so the model's listeners rebuild the lists after the placeholder is gone.
            Model.OnSelectedDynamicChanged();
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            if (plrView == null)
            {
                return;
            }
            if (model == null)
            {
                return;
            }
            // Row 0 is the default row and maps to -1, so adding needs a frame row.
            var frameIndex = gridView1.FocusedRowHandle - 1;
            if (Model.SelectedDynamic == null || frameIndex < 0 || frameIndex >= Model.SelectedDynamic.Frames.Count)
            {
                return;
            }
            var evaluator = DynamicEvaluatorFactory.CreateDynamicEvaluator(plrView, Model.SelectedDynamic);
            var frame = Model.SelectedDynamic.Frames[frameIndex];
            float value;
            // The new frame goes right after the focused one at the midpoint of the two values, or
            // at the same value after the last frame. Focusing frame 0 (value 0) with next value
            // 100 inserts value 50 at index 1.
            if (frameIndex < Model.SelectedDynamic.Frames.Count - 1)
            {
                var nextFrame = Model.SelectedDynamic.Frames[frameIndex + 1];
                value = (frame.Value + nextFrame.Value) / 2;
                // The dynamic is evaluated at the new value before GetFramePlaceholders reads the
                // placeholders for the new frame.
                evaluator.Evaluate(value);
            }
            else
            {
                value = frame.Value;
                evaluator.Evaluate(value);
            }
            var newFrame = new Frame()
            {
                Name = Client.View.Plr.Properties.Resources.Frame,
                Value = value,
                FramePlaceholders = dynamicQPanelInteraction.GetFramePlaceholders(Model.SelectedDynamic.Placeholders)
            };
            Model.SelectedDynamic.Frames.Insert(frameIndex + 1, newFrame);
            UpdateFrameModels();
            Model.OnViewOrPropertiesChanged();
            // Row of the inserted frame: frame index frameIndex + 1 plus one for the default row.
            gridView1.FocusedRowHandle = frameIndex + 2;
        }

        private void btRemoveFrame_Click(object sender, EventArgs e)
        {
            if (model == null)
            {
                return;
            }
            var frameIndex = gridView1.FocusedRowHandle - 1;
            // At least two frames must remain; first and last frames are excluded only by the
            // button's enabled state.
            if (Model.SelectedDynamic == null
                || frameIndex < 0 || frameIndex >= Model.SelectedDynamic.Frames.Count
                || Model.SelectedDynamic.Frames.Count <= 2
                )
            {
                return;
            }

            Model.SelectedDynamic.Frames.RemoveAt(frameIndex);
            UpdateFrameModels();
            Model.OnViewOrPropertiesChanged();
            // Focuses the row of the frame before the removed one; removing frame 2 (row 3)
            // focuses row 2, which is frame 1.
            gridView1.FocusedRowHandle = frameIndex;
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Outside edit mode focus is pinned to the default row. The reset re-raises this event
            // for row 0, which then passes through, and the valid-row check avoids this on an
            // empty grid.
            if (!plrManager.DynamicEditMode && e.FocusedRowHandle != 0 && gridView1.IsValidRowHandle(0))
            {
                gridView1.FocusedRowHandle = 0;
                return;
            }
            OnFocusedStateChanged();
        }

        private void OnFocusedStateChanged()
        {
            if (!plrManager.DynamicEditMode)
            {
                return;
            }
            if (Model?.SelectedDynamic == null || disableFocusedRowEvents)
            {
                return;
            }
            gridView1.OptionsSelection.EnableAppearanceFocusedRow = true;

            var frameIndex = gridView1.FocusedRowHandle - 1;
            if (frameIndex < 0)
            {
                // The default row means no frame: progress -1, and adding or removing is disabled.
                Model.DynamicProgress = new DynamicProgress()
                {
                    FrameIndex = -1
                };
                btRemoveFrame.Enabled = false;
                btAdd.Enabled = false;
                return;
            }
            if (frameIndex < Model.SelectedDynamic.Frames.Count)
            {
                Model.DynamicProgress = new DynamicProgress()
                {
                    FrameIndex = frameIndex
                };
                // First and last frames stay fixed, matching the rule in UpdateControls.
                var allowRemoveFrame = 
                    frameIndex > 0 && 
                    frameIndex < model.SelectedDynamic.Frames.Count - 1 
                    && model.SelectedDynamic.Frames.Count > 2;
                btRemoveFrame.Enabled = allowRemoveFrame;
                btAdd.Enabled = true;
            }
            else
            {
                btRemoveFrame.Enabled = false;
                btAdd.Enabled = true;
            }
        }

        private void Save()
        {
            if (model != null)
            {
                // Passes this control as sender to the model's save notification.
                Model.OnDynamicsSaved(this, new EventArgs());
            }
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (model == null)
            {
                return;
            }

            // Writes every row's Name and Value back to the frame at index i - 1, not only the
            // edited cell; rows beyond the frame list are skipped.
            for (var i = 1; i < frameModels.Count; ++i)
            {
                var frameIndex = i - 1;
                if (frameIndex >= Model.SelectedDynamic.Frames.Count)
                {
                    continue;
                }
                var frame = Model.SelectedDynamic.Frames[frameIndex];
                var frameModel = frameModels[i];
                frame.Value = frameModel.Value;
                frame.Name = frameModel.Name;
            }
            float rangeMin = float.MaxValue, rangeMax = float.MinValue;
            for (var i = 1; i < frameModels.Count; ++i)
            {
                FrameModel frameModel = frameModels[i];
                if (frameModel.Value < rangeMin)
                {
                    rangeMin = frameModel.Value;
                }
                if (frameModel.Value > rangeMax)
                {
                    rangeMax = frameModel.Value;
                }
            }
            // A zero-width range is widened by one: if every value is 5 the range becomes 5 to 6.
            if (Math.Abs(rangeMin - rangeMax) < 1e-05)
            {
                rangeMax = rangeMin + 1;
            }
            bool needsRefresh = false;
            for (var i = 1; i < frameModels.Count; ++i)
            {
                // This local model is the row's FrameModel and hides the model field inside this
                // loop.
                FrameModel model = frameModels[i];
                if (model.RangeMin != rangeMin)
                {
                    model.RangeMin = rangeMin;
                    needsRefresh = true;
                }
                if (model.RangeMax != rangeMax)
                {
                    model.RangeMax = rangeMax;
                    needsRefresh = true;
                }
            }
            // The grid is redrawn only when a row's range changed, since editing one value can
            // move the shared range.
            if (needsRefresh)
            {
                gridView1.RefreshData();
            }
        }

        private void cmbEase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }
            Model.SelectedDynamic.Ease = (Ease)cmbEase.SelectedIndex;
        }

        private void ckEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }
            Model.SelectedDynamic.Enabled = ckEnabled.Checked;
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }
            Model.SelectedDynamic.Name = tbName.Text;
            // Called on every keystroke so the new name reaches the model's listeners at once.
            Model.OnDynamicsChanged();
        }

        private void ChannelTreeComboboxOnValueChanged(object sender, CustomCombo.EventArgsValueChanged eventArgsValueChanged)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }
            // Stores the combo's channel id string wrapped as a ChannelId.
            Model.SelectedDynamic.ChannelId = new ChannelId(channelTreeCombobox.ChannelId);
        }

        private void selectViews_Click(object sender, EventArgs e)
        {
            // Toggles between all and none: selects everything unless all entries are already
            // selected. Each change raises lbViews_SelectedIndexChanged.
            if (lbViews.SelectedIndices.Count != lbViews.Items.Count)
            {
                for (var i = 0; i < lbViews.Items.Count; i++)
                {
                    lbViews.SelectedIndices.Add(i);
                }
            }
            else
            {
                lbViews.SelectedIndices.Clear();
            }
        }

        private void lbViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bBlockViewSelectionChanged)
            {
                return;
            }
            if (plrView == null)
            {
                return;
            }
            if (Model?.SelectedDynamic == null)
            {
                return;
            }
            // Replaces the designer selection with the main controls of the selected views; the
            // SelectionChanged this raises is ignored through bBlockViewSelectionChanged.
            var selectionService = (ISelectionService)plrView.Designer.DesignerHost.GetService(typeof(ISelectionService));
            var components = new System.Collections.ObjectModel.Collection<IComponent>();
            foreach (var item in lbViews.SelectedItems)
            {
                var view = (IView)item;
                components.Add(view.MainControl);
            }
            selectionService.SetSelectedComponents(components);
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            if (plrView == null)
            {
                return;
            }
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            var editor = new DynamicProperties.DynamicPropertyForm(plrView, Model.SelectedDynamic);
            editor.ShowDialog(this);
            // The dialog can change views, placeholders and frames, so both the lists and the grid
            // focus are refreshed afterwards.
            Model.OnViewOrPropertiesChanged();
            Model.OnDynamicProgressChanged();
        }

        private void lbPlaceholders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enabled from the placeholder selection, while UpdateControls decides this button
            // from lbViews.
            btRemovePlaceholders.Enabled = lbPlaceholders.SelectedItems.Count > 0;
        }

        public void OnDesigningPlrViewsUpdated(PlrView mainDesignPlrView)
        {
            // When the main design view moves away from the one being edited and the Dynamics
            // window is visible, changes for the old view are saved before switching.
            if (plrView != null && plrView != mainDesignPlrView && plrManager.IsWindowVisible(DesignerWindowType.Dynamics))
            {
                SaveChanges();
            }
            UpdatePlrViews();     
        }

        private void UpdatePlrViews()
        {
            // Set by CbPlrView_SelectedIndexChanged around SetMainDesignPlrView; any call arriving
            // meanwhile returns without rebuilding the list.
            if (bBlockUpdate)
            {
                return;
            }
            SetPlrView(plrManager.GetMainDesignPlrView());
            cbPlrView.Items.Clear();
            int index = -1;
            foreach (var view in plrManager.GetAllPlrViews(host))
            {
                // This local plrView hides the field; this.plrView is the view just set by
                // SetPlrView.
                var plrView = view.View as PlrView;
                // Only PLR views whose designer is in design mode are offered; if the current view
                // isn't among them the index stays -1.
                if (plrView != null && plrView.Designer.IsInDesignMode)
                {
                    cbPlrView.Items.Add(new PlrViewForCombo()
                    {
                        ViewName = view.View.ViewName,
                        PlrView = plrView
                    });
                    if (this.plrView == plrView)
                    {
                        index = cbPlrView.Items.Count - 1;
                    }
                }
            }
            // Setting the index from code must not run CbPlrView_SelectedIndexChanged, which would
            // save and switch views again.
            bBlockIndexChanged = true;
            cbPlrView.SelectedIndex = index;
            bBlockIndexChanged = false;
            UpdateControls();
            UpdateViewsAndProperties();
        }

        private bool ModelChanged()
        {
            if (model == null)
            {
                return false;
            }
            if (plrView == null)
            {
                return false;
            }
            // True when the model's dynamics differ from those stored in the view's DynamicManager
            // settings; with no model or view there is nothing to save.
            return !DynamicsModel.HasEqualDynamics(model.Dynamics, plrView.DynamicManager.DynamicSettings.Dynamics);
        }

        private bool bBlockUpdate;

        private bool bBlockIndexChanged;

        private void CbPlrView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bBlockIndexChanged)
            {
                return;
            }
            var selectedItem = cbPlrView.SelectedItem as PlrViewForCombo;
            if (selectedItem == null)
            {
                return;
            }
            // Changes for the outgoing view are saved before the manager and this control switch
            // to the chosen one.
            SaveChanges();
            bBlockUpdate = true;
            plrManager.SetMainDesignPlrView(selectedItem.PlrView);
            bBlockUpdate = false;
            SetPlrView(selectedItem.PlrView);
            UpdateDynamics();
        }

        private void SaveChanges()
        {
            if (ModelChanged())
            {
                Save();
            }
        }

        private void btnEditMode_Click(object sender, EventArgs e)
        {
            ChangeEditMode(!plrManager.DynamicEditMode);
        }

        private void ChangeEditMode(bool bEditMode)
        {
            ChangeEditMode(bEditMode, true);
        }

        private void ChangeEditMode(bool bEditMode, bool bWithSaving)
        {
            // Leaving edit mode saves by default and moves focus to the default row.
            if (!bEditMode)
            {
                if (bWithSaving)
                {
                    Save();
                }
                gridView1.FocusedRowHandle = 0;
            }
            else if (!plrManager.DynamicEditMode)
            {
                // Only on a real switch from off to on are default states created.
                model.CreateDefaultStates();
            }

            // Suppresses OnDynamicEditModeChanged for this change because the UI is updated
            // directly below.
            bBlockEditModeChanged = true;
            plrManager.DynamicEditMode = bEditMode;
            bBlockEditModeChanged = false;

            UpdateEditModeButtonAndStateTable();
            // Pushes the progress of the focused row into the model; it returns at once when edit
            // mode is now off.
            OnFocusedStateChanged();
        }

        private void UpdateEditModeButtonAndStateTable()
        {
            // A new Color() is Color.Empty; outside edit mode the visual-style background is
            // restored as well.
            btnEditMode.BackColor = plrManager.DynamicEditMode ? Color.LightGreen : new Color();
            if (!plrManager.DynamicEditMode)
            {
                btnEditMode.UseVisualStyleBackColor = true;
            }
            toolTip1.SetToolTip(btnEditMode,
                plrManager.DynamicEditMode
                    ? Client.View.Plr.Properties.Resources.TooltipClickToEndEditMode
                    : Client.View.Plr.Properties.Resources.TooltipClickToStartEditMode
                    );
            // Frame values can only be typed in edit mode.
            gridView1.OptionsBehavior.ReadOnly = !plrManager.DynamicEditMode;
            gridView1.OptionsBehavior.Editable = plrManager.DynamicEditMode;
            btAdd.Enabled = plrManager.DynamicEditMode;
            btEdit.Enabled = plrManager.DynamicEditMode;
        }

        private bool bBlockEditModeChanged;

        /// <summary>
        /// Handles edit-mode changes made through PlrManager by other code, not by ChangeEditMode.
        /// </summary>
        private void OnDynamicEditModeChanged(bool value)
        {
            if (bBlockEditModeChanged)
            {
                return;
            }
            UpdateEditModeButtonAndStateTable();
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // The default row paints only its name: setting Handled skips drawing its Value and
            // Percentage cells.
            if (e.RowHandle == 0)
            {
                if (e.Column == valueColumn || e.Column == percentageColumn)
                {
                    e.Handled = true;
                }
            }
        }

        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Matches gridView1_CustomDrawCell: the default row's Value and Percentage cells can't
            // be edited either.
            if (gridView1.FocusedRowHandle == 0)
            {
                if (gridView1.FocusedColumn == valueColumn || gridView1.FocusedColumn == percentageColumn)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
