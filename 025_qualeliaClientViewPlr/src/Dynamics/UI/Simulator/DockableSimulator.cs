/*
 * Hosts a designer panel that plays back and edits the "dynamics" of a selected PlrView: the user
 * picks a view and a dynamic from combo boxes, scrubs or steps through its frames on a FrameLine,
 * or lets a 20 ms timer sweep the dynamic's value range in a chosen cycle time. The control and
 * its DynamicsModel talk in both directions: user actions write Model.SelectedDynamic or
 * Model.DynamicProgress, and the model's events push changes back into the combo box and frame
 * line. The view list comes from plrManager, and switching view can offer to save unsaved dynamics
 * first. The Model setter needs plrManager to be set, which the constructor does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties;
using qualelia.Client.View.Plr.Dynamics.UI.Model;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Dynamics.UI.Simulator
{
    /// <summary>
    /// Simulator control for Qpanel designer.
    /// </summary>
    internal class DockableSimulator : UserControl, IDesignControl
    {        
        #region Variables

        /// <summary>
        /// The frame control, drawing the frames on the bottom line if there is a dynamic selected
        /// and allowing the user to select a specific frame (progress).
        /// </summary>
        private readonly FrameLine frameLine;

        /// <summary>
        /// The evaluator for the selected dynamic.
        /// </summary>
        private DynamicEvaluator dynamicEvaluator;

        /// <summary>
        /// Minimum value of current dynamic.
        /// </summary>
        private float minimum;

        /// <summary>
        /// Maximum value of current dynamic.
        /// </summary>
        private float maximum;

        /// <summary>
        /// The progress (in range [0,1]) of the dynamic when animation started.
        /// </summary>
        private float animationStartProgress;

        /// <summary>
        /// The DynamicsModel for this control.
        /// </summary>
        private DynamicsModel model;       
        /// <summary>
        /// View whose dynamics are shown and evaluated; it stays null until UpdatePlrViews or a
        /// cbPlrView selection sets it, and SelectDynamic does nothing while it is null.
        /// </summary>
        private PlrView plrView;
        private PlrManager plrManager;

        private IViewHost3 host;

        /// <summary>
        /// Set while this control calls plrManager.SetMainDesignPlrView, so that UpdatePlrViews
        /// ignores calls made during that switch.
        /// </summary>
        private bool bBlockUpdate;
        /// <summary>
        /// Set while UpdatePlrViews sets cbPlrView.SelectedIndex itself, so
        /// CbPlrView_SelectedIndexChanged does not reset the simulation or prompt the user for that
        /// change.
        /// </summary>
        private bool bBlockIndexChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Current dynamic.
        /// </summary>
        public Dynamic Dynamic
        {
            get => frameLine.Dynamic;

            set
            {
                // Writes straight through to the frame line, which holds the current dynamic;
                // there is no separate field.
                frameLine.Dynamic = value;

                UpdateButtons();
            }
        }

        /// <summary>
        /// The DynamicsModel for this Simulator control.
        /// </summary>
        public DynamicsModel Model
        {
            get => model;

            set
            {
                // Unsubscribes from the old model first. When the same model is assigned again, it
                // is unsubscribed and then subscribed once more, so each handler stays attached
                // only once.
                if (model != null)
                {
                    model.DynamicsChanged -= ModelOnDynamicsChanged;
                    model.SelectedDynamicChanged -= ModelOnSelectedDynamicChanged;
                    model.DynamicProgressChanged -= ModelOnDynamicProgressChanged;
                    model.ViewsOrPropertiesChanged -= ModelOnViewsOrPropertiesChanged;
                }

                // Edit mode is only left when a different model arrives; assigning the same model
                // again still reloads the combo box and the selection below.
                if (model != value)
                {
                    model = value;
                    plrManager.DynamicEditMode = false;                  
                }                

                if (model != null)
                {
                    model.DynamicsChanged += ModelOnDynamicsChanged;
                    model.SelectedDynamicChanged += ModelOnSelectedDynamicChanged;
                    model.DynamicProgressChanged += ModelOnDynamicProgressChanged;
                    model.ViewsOrPropertiesChanged += ModelOnViewsOrPropertiesChanged;

                    // The combo box is filled before SelectDynamic sets its index, so that index
                    // points into the new list.
                    UpdateDynamcis();
                    SelectDynamic();                 
                }
            }
        }

        #endregion

        #region Construction / destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public DockableSimulator(IViewHost3 host3, PlrManager plrManager)
        {
            host = host3;
            plrView = null;
            this.plrManager = plrManager;

            InitializeComponent();

            if (components == null)
            {
                components = new System.ComponentModel.Container();
                components.Add(timer);
            }

            // Index 0 is the 5 second cycle in GetPeriod.
            cbPeriod.SelectedIndex = 0;

            frameLine = new FrameLine();
            // The frame line reports user seeks (ValueChanged) and frame additions or removals
            // (FramesChanged) back to this control.
            frameLine.ValueChanged += FrameLineOnValueChanged;
            frameLine.FramesChanged += FrameLineOnFramesChanged;

            ReplaceUtil.ReplaceControl(panel1, frameLine);

            cbPlrView.SelectedIndexChanged += CbPlrView_SelectedIndexChanged;
            // Stays disabled until UpdatePlrViews has listed at least one view.
            cbPlrView.Enabled = false;

            InitTooltips();
            UpdateButtons();
        }

        /// <summary>
        /// Disposing of the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                if (!cbPlrView.IsDisposed)
                {
                    // Drops the PlrViewForCombo items so the combo box no longer holds references
                    // to the views.
                    cbPlrView.Items.Clear();
                }
            }
            base.Dispose(disposing);
        }

        private void InitTooltips()
        {
            toolTip1.SetToolTip(play, Resources.TooltipPlayDynamic);
            toolTip1.SetToolTip(pause, Resources.TooltipPauseDynamic);
            toolTip1.SetToolTip(stepLeft, Resources.TooltipStepLeft);
            toolTip1.SetToolTip(stepRight, Resources.TooltipStepRight);
            toolTip1.SetToolTip(cbPeriod, Resources.TooltipSimulationPeriod);
            toolTip1.SetToolTip(btDeleteFrame, Resources.TooltipRemoveState);
            toolTip1.SetToolTip(btEdit, Resources.TooltipConfigureStates);
        }
        #endregion

        #region Implementation

        private void SetPlrView(PlrView plrView)
        {
            this.plrView = plrView;
            // Clears the frame line so it stops showing a dynamic of the previous view. This goes
            // past the Dynamic property, so the buttons are not refreshed here.
            frameLine.Dynamic = null;
        }

        /// <summary>
        /// Stopping the animation with the current frame selected.
        /// </summary>
        public void Stop()
        {
            timer.Enabled = false;
        }

        /// <summary>
        /// Updating the combobox with the possible dynamics.
        /// </summary>
        private void UpdateDynamcis()
        {
            if (Model == null)
            {
                return;
            }           
            // Items are added in the order of Model.Dynamics, so a combo index can be used
            // directly as an index into that list.
            cbDynamic.Items.Clear();
            foreach (Dynamic dynamic in Model.Dynamics)
            {
                cbDynamic.Items.Add(dynamic.Name);
            }

            // FindIndex gives -1 when nothing is selected or the selection is not in the list,
            // which leaves the combo box with no selection.
            cbDynamic.SelectedIndex = model.Dynamics.FindIndex(dynamic => dynamic == model.SelectedDynamic);

            cbDynamic.Enabled = cbDynamic.Items.Count > 0;
            UpdateButtons();
        }

        /// <summary>
        /// Selecting a specific dynamic.
        /// </summary>
        private void SelectDynamic()
        {
            if (Model == null)
            {
                return;
            }
            // The evaluator is created for a specific view, so nothing is selected until a view is
            // known.
            if (plrView == null)
            {
                return;
            }
            int index = Model.Dynamics.FindIndex(dynamic => dynamic == Model.SelectedDynamic);

            cbDynamic.SelectedIndex = index;
            if (Model.SelectedDynamic == null)
            {
                frameLine.Dynamic = null;
                dynamicEvaluator = null;
                return;
            }

            frameLine.Dynamic = Model.SelectedDynamic;
            dynamicEvaluator = DynamicEvaluatorFactory.CreateDynamicEvaluator(plrView, Model.SelectedDynamic);
            // The range for the animation comes from the values of the first and last frames.
            // First() and Last() throw on a dynamic with no frames.
            minimum = Dynamic.Frames.First().Value;
            maximum = Dynamic.Frames.Last().Value;

            UpdateButtons();
        }

        private void cbDynamic_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }

            // -1 comes from clearing or from UpdateDynamcis finding no match; it is ignored so the
            // model's selection is kept.
            if (cbDynamic.SelectedIndex < 0)
            {
                return;
            }

            Dynamic dynamic = Model.Dynamics[cbDynamic.SelectedIndex];

            Model.SelectedDynamic = dynamic;
        }

        /// <summary>
        /// Handler for when the user selects an interval in the frame bar.
        /// </summary>
        private void FrameLineOnValueChanged(object sender, EventArgs eventArgs)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            var progress = frameLine.DynamicProgress;

            var value = Model.SelectedDynamic.GetValueAtProgress(progress);

            // Maps the value at the clicked position linearly into [0,1]. For example, with
            // minimum 10, maximum 50 and value 30 this gives 0.5. When all frames share one value
            // it falls back to 0 instead of dividing by zero.
            animationStartProgress = maximum != minimum ? (value - minimum) / (maximum - minimum) : 0;

            // Restarting the clock together with the new offset makes a running animation carry on
            // from the clicked position instead of jumping back.
            startTime = DateTime.Now;

            Model.DynamicProgress = progress;

            UpdateButtons();
        }

        /// <summary>
        /// Update the buttons.
        /// </summary>
        private void UpdateButtons()
        {
            cbPlrView.Enabled = cbPlrView.Items.Count > 0;
            bool enabled = Model?.SelectedDynamic != null;

            play.Enabled = enabled;
            pause.Enabled = enabled;
            stepLeft.Enabled = enabled;
            stepRight.Enabled = enabled;
            cbPeriod.Enabled = enabled;
            btEdit.Enabled = enabled;

            var progress = frameLine.DynamicProgress;
            // Only a frame that is exactly on a frame point and is neither the first nor the last
            // can be deleted. With 4 frames (indices 0 to 3) that means indices 1 and 2. The &&
            // stops evaluation when enabled is false, so SelectedDynamic is never read while it is
            // null.
            btDeleteFrame.Enabled = enabled
                && progress.FrameProgress == 0
                && progress.FrameIndex != 0
                && progress.FrameIndex != Model.SelectedDynamic.Frames.Count - 1;
        }

        /// <summary>
        /// Handler for when a frame is added or removed from the dynamic in the frame bar.
        /// </summary>
        private void FrameLineOnFramesChanged(object sender, EventArgs eventArgs)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            //signal the model that views changed..
            //this will cause a redraw of this and all other controls that need to be updated.
            Model.OnViewOrPropertiesChanged();
        }

        /// <summary>
        /// Handler for the play button.. Starting animation.
        /// </summary>
        private void play_Click(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            // Uses the same offset calculation as FrameLineOnValueChanged, so playback starts from
            // the current position rather than from the first frame.
            startTime = DateTime.Now;
            var progress = frameLine.DynamicProgress;
            var value = Model.SelectedDynamic.GetValueAtProgress(progress);

            animationStartProgress = maximum != minimum ? (value - minimum) / (maximum - minimum) : 0;
            timer.Start();
        }

        /// <summary>
        /// Reference time for the animation's elapsed time, set again on play and on every user
        /// seek.
        /// </summary>
        DateTime startTime = DateTime.Now;

        /// <summary>
        /// Handler for a tick of the timer.. This is where the actual animation happends.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            var cycleTime = GetPeriod();
            // The elapsed ticks modulo the cycle, divided by the cycle, give the fraction of the
            // current cycle; the start offset is added and the sum wrapped into [0,1). For
            // example, with a 5 s cycle, 7 s elapsed and a start of 0.8: 2/5 = 0.4, 0.4 + 0.8 =
            // 1.2, which wraps to 0.2.
            var progress = (1f * (DateTime.Now - startTime).Ticks % cycleTime.Ticks / cycleTime.Ticks + animationStartProgress) % 1;
            // The wrapped fraction is turned back into a dynamic value. With minimum 0 and maximum
            // 100, 0.2 gives 20, which GetProgress then maps to a frame index and a position
            // between frames.
            var value = progress * (maximum - minimum) + minimum;

            var nDynamicProgress = Model.SelectedDynamic.GetProgress(value);

            model.DynamicProgress = nDynamicProgress;
            // The frame line is set directly as well as through the model, so it moves on every
            // tick.
            frameLine.DynamicProgress = nDynamicProgress;

            UpdateButtons();
        }

        /// <summary>
        /// Handler for the pause button.
        /// </summary>
        private void pause_Click(object sender, EventArgs e)
        {
            timer.Stop();
        }

        /// <summary>
        /// Gets the selected animation cycle time.
        /// </summary>
        private TimeSpan GetPeriod()
        {
            // The cases follow the order of the four cbPeriod items. Default also covers -1, when
            // nothing is selected.
            switch (cbPeriod.SelectedIndex)
            {
                case 0:
                    return TimeSpan.FromSeconds(5);
                case 1:
                    return TimeSpan.FromSeconds(15);
                case 2:
                    return TimeSpan.FromSeconds(30);
                case 3:
                    return TimeSpan.FromSeconds(60);
                default:
                    return TimeSpan.FromSeconds(5);
            }
        }

        /// <summary>
        /// Handler for the step left button.
        /// </summary>
        private void stepLeft_Click(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }

            var progress = Model.DynamicProgress;

            // Between two frames, the first press snaps back to the start of the current segment
            // and the next press moves one frame back. For example, {FrameIndex 2, FrameProgress
            // 0.4} goes to {2, 0} and then to {1, 0}; at frame 0 nothing changes.
            if (progress.FrameProgress == 0)
            {
                //when already exactly on a frame, go the specified step back
                if (progress.FrameIndex > 0)
                {
                    Model.DynamicProgress = new DynamicProgress
                    {
                        FrameIndex = progress.FrameIndex - 1,
                        FrameProgress = 0,
                    };
                }
            }
            else
            {
                //when between frames, go to the correct exact frame.
                Model.DynamicProgress = new DynamicProgress
                {
                    FrameIndex = progress.FrameIndex,
                    FrameProgress = 0,
                };
            }

            UpdateButtons();
        }

        /// <summary>
        /// Handler for the step right button.
        /// </summary>
        private void stepRight_Click(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            var progress = Model.DynamicProgress;

            // Always moves to the start of the next frame, even from a point between frames. On
            // the last frame, such as index 3 of 4, the position does not change.
            if (progress.FrameIndex < Model.SelectedDynamic.Frames.Count - 1)
            {
                Model.DynamicProgress = new DynamicProgress
                {
                    FrameIndex = progress.FrameIndex + 1,
                    FrameProgress = 0,
                };
            }

            UpdateButtons();
        }

        /// <summary>
        /// Go to the first frame.
        /// </summary>
        private void GoToBegin()
        {
            if (Model?.SelectedDynamic == null)
            {
                return;
            }

            Model.DynamicProgress = new DynamicProgress
            {
                FrameIndex = 0,
                FrameProgress = 0,
            };
        }

        /// <summary>
        /// Exposed public method to reset simulation.
        /// </summary>
        public void ResetSimulation()
        {
            // The timer is stopped first so that its next tick does not overwrite the reset
            // position.
            Stop();
            GoToBegin();
        }

        private void ModelOnDynamicsChanged(object sender, EventArgs eventArgs)
        {
            UpdateDynamcis();
        }

        private void ModelOnSelectedDynamicChanged(object sender, EventArgs eventArgs)
        {
            // A new selection leaves edit mode before the frame line and evaluator are rebuilt for
            // it.
            plrManager.DynamicEditMode = false;

            SelectDynamic();
        }

        /// <summary>
        /// Handler for whenever the selected dynamic progress changed.
        /// </summary>
        private void ModelOnDynamicProgressChanged(object sender, EventArgs eventArgs)
        {
            // Mirrors the model's progress on the frame line and repaints it, covering changes
            // that did not come from the frame line itself.
            frameLine.DynamicProgress = Model.DynamicProgress;
            frameLine.Invalidate();
        }

        /// <summary>
        /// Handler for whenever the selected dynamic or plr view changed.
        /// </summary>
        private void ModelOnViewsOrPropertiesChanged(object sender, EventArgs eventArgs)
        {
            frameLine.Invalidate();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            // Edit mode is left before the model is told, both on cancel and on apply; the model
            // receives this control as the sender.
            plrManager.DynamicEditMode = false;
            Model.OnDynamicsCancelled(this, new EventArgs());
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            plrManager.DynamicEditMode = false;
            Model.OnDynamicsSaved(this, new EventArgs());
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            if (plrView == null)
            {
                return;
            }
            if (Model.SelectedDynamic == null)
            {
                return;
            }
            DynamicPropertyForm dlg = new DynamicPropertyForm(plrView, Model.SelectedDynamic);
            // Modal dialog. Both notifications below are raised however the dialog was closed.
            dlg.ShowDialog(this);

            // Update when the dynamic has changed.
            Model.OnViewOrPropertiesChanged();
            Model.OnDynamicProgressChanged();
        }

        private void btDeleteFrame_Click(object sender, EventArgs e)
        {
            if (Model?.SelectedDynamic == null || Model.SelectedFrame == null)
            {
                return;
            }
            // A dynamic always keeps at least two frames, matching the rule that the first and
            // last frames cannot be deleted.
            if (Model.SelectedDynamic.Frames.Count <= 2)
            {
                return;
            }
            Model.SelectedDynamic.Frames.Remove(Model.SelectedFrame);
            // Tells the model the selected dynamic changed, so that views of it refresh after the
            // frame is removed.
            Model.OnSelectedDynamicChanged();
        }

        public void OnDesigningPlrViewsUpdated(PlrView maingDesigningPlrView)
        {
            // Rebuilds the view list from plrManager's current state.
            UpdatePlrViews();
        }

        private void UpdatePlrViews()
        {
            // Ignored while CbPlrView_SelectedIndexChanged is changing the main design view, so
            // the list is not rebuilt during that switch.
            if (bBlockUpdate)
            {
                return;
            }
            SetPlrView(plrManager.GetMainDesignPlrView());
            cbPlrView.Items.Clear();
            int selectedIndex = -1;
            foreach (ContainedView containedView in plrManager.GetAllPlrViews(host))
            {
                PlrView docView = containedView.View as PlrView;
                if (docView != null)
                {
                    // Only views currently in design mode are offered. If the main design view is
                    // not among them, selectedIndex stays -1.
                    if (docView.Designer.IsInDesignMode)
                    {
                        cbPlrView.Items.Add(new PlrViewForCombo {ViewName = containedView.View.ViewName, PlrView = docView});
                        if (plrView == docView)
                        {
                            selectedIndex = cbPlrView.Items.Count - 1;
                        }
                    }
                }
            }
            // The index is set with the handler suppressed, so filling the list does not reset the
            // simulation or show the save prompt.
            bBlockIndexChanged = true;
            cbPlrView.SelectedIndex = selectedIndex;
            bBlockIndexChanged = false;
            UpdateButtons();
        }

        private bool ModelChanged()
        {
            // No model or no view counts as changed, so the user is asked about saving in those
            // cases too.
            if (model == null)
            {
                return true;
            }
            if (plrView == null)
            {
                return true;
            }
            // Otherwise the edited dynamics are compared with those stored in the view's
            // DynamicManager settings.
            return !DynamicsModel.HasEqualDynamics(model.Dynamics, plrView.DynamicManager.DynamicSettings.Dynamics);
        }

        private void CbPlrView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bBlockIndexChanged)
            {
                return;
            }
            // Playback stops and returns to the first frame before the view is switched.
            ResetSimulation();
            PlrViewForCombo plrViewForCombo = cbPlrView.SelectedItem as PlrViewForCombo;
            if (plrViewForCombo == null)
            {
                return;
            }

            if (ModelChanged())
            {
                if (MessageBox.Show(this, Resources.SwitchQPanelViewMessageText, Resources.SwitchQPanelViewMessageCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Reuses the apply handler to save the edits; it does not read its sender or
                    // event arguments.
                    btApply_Click(null, null);
                }
            }
            // Guards the call so that updates coming back through OnDesigningPlrViewsUpdated
            // during it do not rebuild the combo box being handled.
            bBlockUpdate = true;
            plrManager.SetMainDesignPlrView(plrViewForCombo.PlrView);
            bBlockUpdate = false;
            SetPlrView(plrViewForCombo.PlrView);
            // Reloads the dynamics combo box after the switch. SetPlrView has already cleared the
            // frame line.
            UpdateDynamcis();
            cbPlrView.Enabled = cbPlrView.Items.Count > 0;
            UpdateButtons();
        }
        #endregion

        #region Code Forward Designer Components

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btEdit;
        private System.Windows.Forms.Button btDeleteFrame;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btApply;
        private System.Windows.Forms.ComboBox cbPeriod;
        private System.Windows.Forms.Button stepRight;
        private System.Windows.Forms.Button stepLeft;
        private System.Windows.Forms.Button pause;
        private System.Windows.Forms.Button play;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbDynamic;
        /// <summary>
        /// Fires every 20 ms (set in InitializeComponent); each tick recomputes the position from
        /// wall-clock time, so missed ticks do not slow the cycle.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ComboBox cbPlrView;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Creates and lays out the child controls from resources. The four cbPeriod items are
        /// loaded in the order that GetPeriod maps to 5, 15, 30 and 60 seconds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockableSimulator));
            this.btEdit = new System.Windows.Forms.Button();
            this.btDeleteFrame = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btApply = new System.Windows.Forms.Button();
            this.cbPeriod = new System.Windows.Forms.ComboBox();
            this.stepRight = new System.Windows.Forms.Button();
            this.stepLeft = new System.Windows.Forms.Button();
            this.pause = new System.Windows.Forms.Button();
            this.play = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbDynamic = new System.Windows.Forms.ComboBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.cbPlrView = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            //
            // btEdit
            //
            this.btEdit.Image = global::qualelia.Client.View.Plr.Properties.Resources.ShowProperties;
            resources.ApplyResources(this.btEdit, "btEdit");
            this.btEdit.Name = "btEdit";
            this.btEdit.UseVisualStyleBackColor = true;
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            //
            // btDeleteFrame
            //
            this.btDeleteFrame.Image = global::qualelia.Client.View.Plr.Properties.Resources.Delete;
            resources.ApplyResources(this.btDeleteFrame, "btDeleteFrame");
            this.btDeleteFrame.Name = "btDeleteFrame";
            this.btDeleteFrame.UseVisualStyleBackColor = true;
            this.btDeleteFrame.Click += new System.EventHandler(this.btDeleteFrame_Click);
            //
            // btCancel
            //
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            //
            // btApply
            //
            resources.ApplyResources(this.btApply, "btApply");
            this.btApply.Name = "btApply";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            //
            // cbPeriod
            //
            this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPeriod.FormattingEnabled = true;
            this.cbPeriod.Items.AddRange(new object[] {
            resources.GetString("cbPeriod.Items"),
            resources.GetString("cbPeriod.Items1"),
            resources.GetString("cbPeriod.Items2"),
            resources.GetString("cbPeriod.Items3")});
            resources.ApplyResources(this.cbPeriod, "cbPeriod");
            this.cbPeriod.Name = "cbPeriod";
            //
            // stepRight
            //
            this.stepRight.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanRight;
            resources.ApplyResources(this.stepRight, "stepRight");
            this.stepRight.Name = "stepRight";
            this.stepRight.UseVisualStyleBackColor = true;
            this.stepRight.Click += new System.EventHandler(this.stepRight_Click);
            //
            // stepLeft
            //
            this.stepLeft.Image = global::qualelia.Client.View.Plr.Properties.Resources.PanLeft;
            resources.ApplyResources(this.stepLeft, "stepLeft");
            this.stepLeft.Name = "stepLeft";
            this.stepLeft.UseVisualStyleBackColor = true;
            this.stepLeft.Click += new System.EventHandler(this.stepLeft_Click);
            //
            // pause
            //
            this.pause.Image = global::qualelia.Client.View.Plr.Properties.Resources.Pause;
            resources.ApplyResources(this.pause, "pause");
            this.pause.Name = "pause";
            this.pause.UseVisualStyleBackColor = true;
            this.pause.Click += new System.EventHandler(this.pause_Click);
            //
            // play
            //
            this.play.Image = global::qualelia.Client.View.Plr.Properties.Resources.Play;
            resources.ApplyResources(this.play, "play");
            this.play.Name = "play";
            this.play.UseVisualStyleBackColor = true;
            this.play.Click += new System.EventHandler(this.play_Click);
            //
            // panel1
            //
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // cbDynamic
            //
            resources.ApplyResources(this.cbDynamic, "cbDynamic");
            this.cbDynamic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDynamic.FormattingEnabled = true;
            this.cbDynamic.Name = "cbDynamic";
            this.cbDynamic.SelectedIndexChanged += new System.EventHandler(this.cbDynamic_SelectedIndexChanged);
            //
            // timer
            //
            this.timer.Interval = 20;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            //
            // cbPlrView
            //
            resources.ApplyResources(this.cbPlrView, "cbPlrView");
            this.cbPlrView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlrView.FormattingEnabled = true;
            this.cbPlrView.Name = "cbPlrView";
            this.cbPlrView.SelectedIndexChanged += new System.EventHandler(this.cbDynamic_SelectedIndexChanged);
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDynamic);
            this.Controls.Add(this.cbPlrView);
            this.Controls.Add(this.btDeleteFrame);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.cbPeriod);
            this.Controls.Add(this.stepRight);
            this.Controls.Add(this.stepLeft);
            this.Controls.Add(this.pause);
            this.Controls.Add(this.play);
            this.Controls.Add(this.panel1);
            this.Name = "DockableSimulator";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
