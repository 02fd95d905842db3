/*
 * Shows and edits, in a docked panel, the properties of the views selected in a design-mode plr
 * view's designer, plus one row per placeholder ("variable") bound to those views. The plr manager
 * supplies the plr view. SetPlrView subscribes to the designer's selection and component-change
 * services. Selection changes rebuild the window through UpdateWindow(bool), which builds one
 * combined model for the selected views and one per placeholder instance, then turns each loaded
 * property into an editor row. Editor edits are saved through these models, the designer is
 * notified, and the values are reloaded. The b* and disable* flags mute the events this window
 * causes itself, so updates do not feed back into each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.UI
{
    internal class DockablePropertyWindow : UserControl, IDesignControl
    {
        /// <summary>
        /// Shared by every instance of the window, so at most one flyout is tracked at a time;
        /// CreateFlyoutPanel closes the previous one before storing the new one.
        /// </summary>
        public static FlyoutEditPanel ActiveFlyoutEditPanel;

        /// <summary>
        /// The plr view being edited; assigned in SetPlrView, and cleared by ResetDesignMode only
        /// while design mode is active.
        /// </summary>
        private PlrView plrView;
        private PlrManager plrManager;

        /// <summary>
        /// Editors in pnlProperties, in row order; they are saved together by
        /// ApplyPropertySettings.
        /// </summary>
        private List<PropertyEditor> propEditors = new List<PropertyEditor>();
        /// <summary>
        /// Placeholder editors, in row order across all placeholder models; PlEditorOnChanged pairs
        /// them with plModels by index, and UpdatePlaceholderValues pairs them with
        /// PlaceholderInstances by index.
        /// </summary>
        private List<PropertyEditor> plEditors = new List<PropertyEditor>();

        private ISelectionService selectionService;
        private IComponentChangeService componentChangeService;
        /// <summary>
        /// Snapshot of the selection taken by the last UpdateWindow(bool); null means no snapshot
        /// yet, which ViewsChanged treats as changed.
        /// </summary>
        private List<ContainedView> selectedContainedViews;

        /// <summary>
        /// True while this window writes editor values itself, so the editors' Changed handlers do
        /// not save those values back.
        /// </summary>
        private bool disableChangeEvents;
        /// <summary>
        /// True while this window raises the designer's PropertiesApplied, so
        /// DesignerOnPropertiesApplied does not rebuild in response.
        /// </summary>
        private bool disablePropertiesApplied;

        /// <summary>
        /// True only between SetDesignMode and ResetDesignMode, that is, while the designer events
        /// are subscribed.
        /// </summary>
        private bool bDesignMode;

        private bool bIgnoreCheckChanged;
        private bool bIgnoreSelectionChanged;
        /// <summary>
        /// Set while this window makes the chosen plr view the main design view, so UpdatePlrViews
        /// skips the refill that this change could cause.
        /// </summary>
        private bool bBlockUpdate;
        private bool bBlockIndexChanged;
        /// <summary>
        /// Set while this window saves into the views, so ComponentChanged does not reload values
        /// during the save.
        /// </summary>
        private bool bIgnoreComponentChanged;

        private IViewHost3 host;
        /// <summary>
        /// Takes the place of cbView in the layout and is itself replaced on every UpdateViewTree,
        /// so this field always points at the current instance.
        /// </summary>
        private ViewTreeCombobox viewTreeCombobox;

        private IPropertyModel model;
        private List<IPropertyModel> plModels = new List<IPropertyModel>();

        private IContainer components;
        private TableLayoutPanel pnlProperties;
        private ComboBox cbPlrView;
        private ComboBox cbView;
        private TableLayoutPanel pnlPlaceholders;
        private Button btnConfigurePlaceholders;
        private Panel panel1;

        /// <summary>
        /// cbView only reserves the layout slot for the view tree combobox. Setting
        /// cbPlrView.Enabled to false after hooking EnabledChanged also disables the tree combobox
        /// and the configure button until plr views are listed.
        /// </summary>
        public DockablePropertyWindow(IViewHost3 host, PlrManager plrManager)
        {
            InitializeComponent();
            this.host = host;
            this.plrManager = plrManager;

            viewTreeCombobox = ReplaceWithViewTreeCombobox(cbView, host);
            viewTreeCombobox.CheckChanged += ViewTreeCombobox_CheckChanged;

            cbPlrView.SelectedIndexChanged += CbPlrView_SelectedIndexChanged;
            cbPlrView.EnabledChanged += CbPlrView_EnabledChanged;
            cbPlrView.Enabled = false;
        }

        /// <summary>
        /// ResetDesignMode runs on disposal to unhook the designer events; the shared flyout is
        /// closed here as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);

            if (disposing)
            {
                ResetDesignMode();
                DisposeFlyoutEditPanel();
                selectedContainedViews = null;
            }
        }

        /// <summary>
        /// Swaps ctrl for a new ViewTreeCombobox in the same parent. The new control takes ctrl's
        /// bounds, anchoring, docking, tab index and child index, then ctrl is disposed. The child
        /// index matters because Dock=Top order follows it; a different index would move the
        /// combobox above or below its neighbours. ctrl must have a parent. The host comes from
        /// plrView when set, otherwise from host as IViewHost3, which may be null.
        /// </summary>
        private ViewTreeCombobox ReplaceWithViewTreeCombobox(Control ctrl, IViewHost host)
        {
            var vtc = new ViewTreeCombobox(plrView?.ViewHost3 ?? host as IViewHost3);
            vtc.Location = ctrl.Location;
            vtc.Size = ctrl.Size;
            vtc.Anchor = ctrl.Anchor;
            vtc.Dock = ctrl.Dock;
            vtc.TabIndex = ctrl.TabIndex;

            var p = ctrl.Parent;
            var childIndex = p.Controls.GetChildIndex(ctrl);
            p.Controls.Remove(ctrl);
            p.Controls.Add(vtc);
            p.Controls.SetChildIndex(vtc, childIndex);

            ctrl.Dispose();

            return vtc;
        }

        /// <summary>
        /// Rebuilds the tree combobox and checks the ids of the snapshot selection;
        /// bIgnoreCheckChanged keeps this programmatic check from being pushed back to the designer
        /// as a new selection.
        /// </summary>
        public void ReloadViews()
        {
            bIgnoreCheckChanged = true;

            UpdateViewTree();
            viewTreeCombobox.CheckedViewIds = selectedContainedViews?.Select(x => x.Guid.ToString());

            bIgnoreCheckChanged = false;
        }

        /// <summary>
        /// Makes the designer select the main controls of the views with the given ids. Ids that
        /// are not GUIDs, unknown views and views without a main control are skipped. Returns
        /// whether the new set differs from the current one, e.g. current {A,B} and ids {A,C}: the
        /// counts are equal but B is missing, so true. The query is deferred and is re-evaluated by
        /// Count, Contains and ToArray.
        /// </summary>
        private bool SelectViews(IEnumerable<string> viewIds)
        {
            if (plrView == null)
            {
                return false;
            }

            bIgnoreSelectionChanged = true;
            var controlsToBeSelected = viewIds.Select(x =>
            {
                if (Guid.TryParse(x, out var g))
                {
                    return plrView.GetContainedView(g);
                }

                return null;
            }).Where(y => y != null).Select(x => x.View.MainControl).Where(m => m != null);

            // Selection is set even when unchanged; bIgnoreSelectionChanged keeps
            // SelectionServiceOnSelectionChanged from rebuilding for this self-made change.
            var service = plrView.Designer.DesignerHost.GetService(typeof(ISelectionService)) as ISelectionService;
            var selectedComponents = service.GetSelectedComponents();
            var bChanged = selectedComponents.Count != controlsToBeSelected.Count();
            if (!bChanged)
            {
                foreach (var component in selectedComponents)
                {
                    if (!controlsToBeSelected.Contains(component))
                    {
                        bChanged = true;
                        break;
                    }
                }
            }

            service.SetSelectedComponents(controlsToBeSelected.ToArray());

            bIgnoreSelectionChanged = false;
            return bChanged;
        }

        /// <summary>
        /// The handler is moved to the new instance so that the disposed combobox keeps no
        /// subscription. The host is passed only in design mode; otherwise the combobox gets
        /// plrView's host or none.
        /// </summary>
        private void UpdateViewTree()
        {
            viewTreeCombobox.CheckChanged -= ViewTreeCombobox_CheckChanged;
            viewTreeCombobox = ReplaceWithViewTreeCombobox(viewTreeCombobox, bDesignMode ? host : null);
            viewTreeCombobox.CheckChanged += ViewTreeCombobox_CheckChanged;
        }

        /// <summary>
        /// User-checked views become the designer selection. The window is rebuilt without
        /// reloading the tree, which would replace the combobox the user is interacting with.
        /// </summary>
        private void ViewTreeCombobox_CheckChanged(object sender, EventArgs e)
        {
            if (bIgnoreCheckChanged)
            {
                return;
            }

            SelectViews(viewTreeCombobox.CheckedViewIds);

            UpdateWindow(false);
        }

        /// <summary>
        /// Design mode means the plr view has a designer host. Nothing is done if the view and the
        /// mode are both unchanged. Otherwise the old subscriptions go first, then the new ones,
        /// then a full rebuild with tree reload.
        /// </summary>
        private void SetPlrView(PlrView plrView)
        {
            var bDesignMode = plrView?.Designer?.DesignerHost != null;
            if (this.plrView == plrView && this.bDesignMode == bDesignMode)
            {
                return;
            }

            ResetDesignMode();

            this.plrView = plrView;
            if (bDesignMode)
            {
                SetDesignMode();
            }

            UpdateWindow(true);
        }

        /// <summary>
        /// Needs plrView with a designer host that provides both services. PropertiesApplied and
        /// UpdatePropertyWindow go to the same handler.
        /// </summary>
        private void SetDesignMode()
        {
            selectionService = (ISelectionService)plrView.Designer.DesignerHost.GetService(typeof(ISelectionService));
            selectionService.SelectionChanged += SelectionServiceOnSelectionChanged;
            componentChangeService = (IComponentChangeService)plrView.Designer.DesignerHost.GetService(typeof(IComponentChangeService));
            componentChangeService.ComponentChanged += ComponentChangeServiceOnComponentChanged;

            plrView.Designer.PropertiesApplied += DesignerOnPropertiesApplied;
            plrView.Designer.UpdatePropertyWindow += DesignerOnPropertiesApplied;

            bDesignMode = true;
        }

        /// <summary>
        /// Must run while plrView still refers to the old view, because it unhooks from that view's
        /// designer.
        /// </summary>
        private void ResetDesignMode()
        {
            if (bDesignMode)
            {
                selectionService.SelectionChanged -= SelectionServiceOnSelectionChanged;
                componentChangeService.ComponentChanged -= ComponentChangeServiceOnComponentChanged;
                plrView.Designer.PropertiesApplied -= DesignerOnPropertiesApplied;
                plrView.Designer.UpdatePropertyWindow -= DesignerOnPropertiesApplied;

                selectionService = null;
                componentChangeService = null;
                plrView = null;
                selectedContainedViews = null;
            }

            bDesignMode = false;
        }
        /// <summary>
        /// Makes the manager's main design view current, then lists every plr view in design mode
        /// and selects the current one. The index is -1 if the current view is not listed. The
        /// combo is enabled only when the list has items, which through EnabledChanged also sets
        /// the tree combobox and the button.
        /// </summary>
        private void UpdatePlrViews()
        {
            if (bBlockUpdate)
            {
                return;
            }

            SetPlrView(plrManager.GetMainDesignPlrView());

            cbPlrView.Items.Clear();
            int iSelect = -1;
            foreach (var containedView in plrManager.GetAllPlrViews(host))
            {
                if (containedView.View is PlrView plr && plr.Designer.IsInDesignMode)
                {
                    cbPlrView.Items.Add(new PlrViewForCombo { ViewName = containedView.View.ViewName, PlrView = plr });
                    if (plrView == plr)
                    {
                        iSelect = cbPlrView.Items.Count - 1;
                    }
                }
            }

            // Keeps this programmatic selection from calling SetMainDesignPlrView again.
            bBlockIndexChanged = true;
            cbPlrView.SelectedIndex = iSelect;
            bBlockIndexChanged = false;

            cbPlrView.Enabled = cbPlrView.Items.Count > 0;
        }

        /// <summary>
        /// A user choice becomes the manager's main design view, then the window's current view;
        /// bBlockUpdate suppresses UpdatePlrViews during the manager call.
        /// </summary>
        private void CbPlrView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bBlockIndexChanged)
            {
                return; 
            }

            if (!(cbPlrView.SelectedItem is PlrViewForCombo pc))
            {
                return;
            }

            bBlockUpdate = true;
            plrManager.SetMainDesignPlrView(pc.PlrView);
            bBlockUpdate = false;
            
            SetPlrView(pc.PlrView);
        }

        /// <summary>
        /// Keeps the tree combobox and the configure button in step with the plr view combo.
        /// </summary>
        private void CbPlrView_EnabledChanged(object sender, EventArgs e)
        {
            viewTreeCombobox.Enabled = cbPlrView.Enabled;
            btnConfigurePlaceholders.Enabled = viewTreeCombobox.Enabled;
        }

        private void DisposeFlyoutEditPanel()
        {
            if (ActiveFlyoutEditPanel == null)
            {
                return;
            }

            if (!ActiveFlyoutEditPanel.IsDisposed)
            {
                ActiveFlyoutEditPanel.Close();
            }

            ActiveFlyoutEditPanel = null;
        }

        public static void CloseAllFlyouts()
        {
            if (ActiveFlyoutEditPanel == null)
            {
                return;
            }
            if (!ActiveFlyoutEditPanel.IsDisposed)
            {
                ActiveFlyoutEditPanel.Close();
            }

            ActiveFlyoutEditPanel = null;
        }

        /// <summary>
        /// Closes any open flyout first, so only the new one stays referenced.
        /// </summary>
        public static FlyoutEditPanel CreateFlyoutPanel(Control ownerControl, PropertyValueChanged propertyChangedHandler, ConflictingProperty property, IViewHost3 host)
        {
            CloseAllFlyouts();

            ActiveFlyoutEditPanel = new FlyoutEditPanel(ownerControl, propertyChangedHandler, property, host);
            return ActiveFlyoutEditPanel;
        }

        /// <summary>
        /// Hiding clears both panels with empty models; showing rebuilds everything, including the
        /// tree.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (!Visible)
            {
                UpdateWindow(null, new List<IPropertyModel>());
            }
            else
            {
                UpdateWindow(true);
            }
        }

        /// <summary>
        /// Ignores selections made by SelectViews, and rebuilds only when the selected views differ
        /// from the snapshot.
        /// </summary>
        private void SelectionServiceOnSelectionChanged(object sender, EventArgs eventArgs)
        {
            if (bIgnoreSelectionChanged)
            {
                return;
            }

            if (ViewsChanged())
            {
                UpdateWindow(true);
            }
        }

        /// <summary>
        /// A change made outside this window refreshes the values in the existing editors without
        /// rebuilding the rows.
        /// </summary>
        private void ComponentChangeServiceOnComponentChanged(object sender, ComponentChangedEventArgs componentChangedEventArgs)
        {
            if (bIgnoreComponentChanged)
            {
                return;
            }

            UpdatePropertyValues();
            UpdatePlaceholderValues();
        }

        /// <summary>
        /// Reloads the combined values of the current selection into the existing property editors;
        /// does nothing outside design mode.
        /// </summary>
        private void UpdatePropertyValues()
        {
            if (selectionService == null)
            {
                return;
            }

            var views = selectionService.GetSelectedComponents().OfType<Control>().Select(GetViewFromControl).Where(view => view != null).ToList();
            UpdateValuesInEditors(views, propEditors);
        }

        /// <summary>
        /// Runs only when there is exactly one editor per placeholder instance, so editor i can be
        /// paired with instance i. Each pass hands UpdateValuesInEditors a one-element list holding
        /// that editor.
        /// </summary>
        private void UpdatePlaceholderValues()
        {
            if (plEditors.Count != plrView.PlaceholderInstances.Count)
            {
                return;
            }

            var plEditor = new List<PropertyEditor>();
            for (int i = 0; i < plrView.PlaceholderInstances.Count; i++)
            {
                var views = plrView.PlaceholderInstances[i].ViewIds.GetIds().Select(y => plrView.GetViewInstance(y)).Where(vi => vi != null).Select(x => x.View).ToList();
                plEditor.Clear();
                plEditor.Add(plEditors[i]);
                UpdateValuesInEditors(views, plEditor);
            }

        }

        /// <summary>
        /// Loads a combined model over the views and gives each editor the value found for its
        /// descriptor. A null result leaves that editor unchanged. disableChangeEvents keeps these
        /// assignments from being saved back.
        /// </summary>
        private CombinedPropertyModel UpdateValuesInEditors(List<IView> views, List<PropertyEditor> editors)
        {
            SuspendLayout();
            disableChangeEvents = true;

            var propModel = new CombinedPropertyModel(views.Select(view => new ViewPropertyModel(view, plrView)).ToList<IPropertyModel>());
            var props = new PropertyCollection(propModel.Load());

            foreach (var editor in editors)
            {       
                var computedValue = props.Get(editor.Value.Descriptor);
                if (computedValue != null)
                {
                    editor.Value = editor.Value.NewPropertyWithValue(computedValue);
                }
            }

            disableChangeEvents = false;
            ResumeLayout();

            return propModel;
        }

        /// <summary>
        /// Compares the designer's current views with the snapshot by count, then by membership, so
        /// order does not matter: snapshot {A,B} and current {B,A} gives false. Without a selection
        /// service it reports no change.
        /// </summary>
        private bool ViewsChanged()
        {
            if (selectedContainedViews == null)
            {
                return true;
            }

            if (selectionService == null)
            {
                return false;
            }

            var views = selectionService.GetSelectedComponents().OfType<Control>().Select(GetViewFromControl).Where(view => view != null).ToList();
            if (selectedContainedViews.Count != views.Count)
            {
                return true;
            }

            foreach (var cv in selectedContainedViews)
            {
                if (!views.Contains(cv.View))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selected controls are mapped to views, where the surface stands for the plr view itself,
        /// and then to contained instances. These form the property model. A placeholder instance
        /// gets a model only if at least one of its views exists and is among plrView's sub-views.
        /// Its Tag carries the instance to the editors. Without a selection service both panels are
        /// emptied.
        /// </summary>
        private void UpdateWindow(bool bReloadViews)
        {
            SuspendLayout();
            disableChangeEvents = true;

            panel1.Visible = false;

            if (selectionService != null)
            {
                var views = selectionService.GetSelectedComponents().OfType<Control>().Select(GetViewFromControl).Where(view => view != null).ToList();
                selectedContainedViews = views.Select(x => plrView.GetViewInstance(x)).Where(y => y != null).Cast<ContainedView>().ToList();

                var propModel = new CombinedPropertyModel(selectedContainedViews.Select(cv => new ViewPropertyModel(cv.View, plrView)).ToList<IPropertyModel>());

                var all = ContainedView.GetAllSubViews(null, true, plrView);
                var plModels = new List<IPropertyModel>();
                for(int i = 0; i < plrView.PlaceholderInstances.Count; i++)
                {
                    var plInst = plrView.PlaceholderInstances[i];
                    var plViews = plInst.ViewIds.GetIds().Select(y => plrView.GetViewInstance(y)).Where(vi => vi != null).Where(vi => all.Find(z => z.Guid == vi.Guid) != null).ToList();
                    if (plViews.Count > 0)
                    {
                        var model = new CombinedPropertyModel(plViews.Select(cv => new SinglePropertyModel(cv.View, plrView, plInst.PropertyName)).ToList<IPropertyModel>());
                        model.Tag = plInst;
                        plModels.Add(model);
                    }
                }

                if (bReloadViews)
                {
                    ReloadViews();
                }

                UpdateWindow(propModel, plModels);
            }
            else
            {
                UpdateWindow(null, new List<IPropertyModel>());
            }

            disableChangeEvents = false;
            panel1.Visible = true;

            ResumeLayout();
        }

        /// <summary>
        /// Replaces both panels: the property rows for prModel, then the placeholder rows for all
        /// plModels.
        /// </summary>
        internal void UpdateWindow(IPropertyModel prModel, List<IPropertyModel> plModels)
        {
            UpdatePropWindow(prModel);
            UpdatePlWindow(plModels);
        }

        private void UpdatePropWindow(IPropertyModel prModel)
        {
            ClearControls(pnlProperties);

            model = prModel;

            UpdatePropPanels();
        }

        private void UpdatePlWindow(List<IPropertyModel> plModels)
        {
            ClearControls(pnlPlaceholders);

            this.plModels = plModels;

            UpdatePlPanels();
        }

        /// <summary>
        /// After the editor rows, an empty label fills the next row.
        /// </summary>
        private void UpdatePropPanels()
        {
            propEditors.Clear();

            int row = 0;
                       
            UpdatePanel(ref row, ref propEditors, model, pnlProperties);

            pnlProperties.Controls.Add(new Label(), 0, row);
        }

        /// <summary>
        /// All placeholder models share one row counter and one editor list, so the rows continue
        /// across models in plModels order.
        /// </summary>
        private void UpdatePlPanels()
        {
            plEditors.Clear();
            int row = 0;
            foreach (var model in plModels)
            {
                UpdatePanel(ref row, ref plEditors, model, pnlPlaceholders);
            }

            pnlPlaceholders.Controls.Add(new Label(), 0, row);
        }

        /// <summary>
        /// Adds a label and an editor row for each property loaded from m, starting at the given
        /// row, and advances row. In dynamic edit mode an editor is enabled only when its property
        /// can be dynamic and plrView has a placeholder with that descriptor name; otherwise every
        /// editor is enabled. The editor control's Tag is m.Tag, which PlEditorOnChanged reads
        /// back.
        /// </summary>
        private void UpdatePanel(ref int row, ref List<PropertyEditor> editors, IPropertyModel m , TableLayoutPanel p)
        {
            if (m == null)
            {
                return;
            }

            var bEditMode = plrManager.DynamicEditMode;
            var bProperties = p == pnlProperties;

            var factory = new PropertyEditorFactory();            
            var props = m.Load();
            int start = editors.Count;

            editors.AddRange(props.Select(property =>
            {
                var editor = factory.CreateEditor(plrView.ViewHost3, property.Descriptor);
                if (bProperties)
                {
                    editor.Changed += PropEditorOnChanged;
                }
                else
                {
                    editor.Changed += PlEditorOnChanged;
                }

                editor.Value = property;
                editor.Control.Enabled = !bEditMode || (property.CanBeDynamic && plrView.HasPlaceholder(property.Descriptor.Name));
                editor.Control.Tag = m.Tag;
                return editor;
            }
            ).ToList());

            // Only the editors added by this call get rows, because earlier models already placed
            // theirs.
            for (int i = start; i < editors.Count; i++)
            {
                var editor = editors[i];

                string sLabel = string.Empty;
                if (bProperties)
                {
                    sLabel = $"{editor.Value.Descriptor.Text}:";
                }
                else if (row >= 0 && row < plrView.PlaceholderInstances.Count)
                {
                    sLabel = PlaceholderInstanceViewModel.GetDisplayName(plrView.PlaceholderInstances[row], plrView);
                }
                
                var label = new Label { Text = sLabel, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true};
                p.Controls.Add(label, 0, row);

                editor.Control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                p.Controls.Add(editor.Control, 1, row);
                
                p.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                row++;
            }
        }

        /// <summary>
        /// The design surface control stands for the plr view itself; any other control maps to its
        /// Tag if that is an IView, otherwise to null.
        /// </summary>
        private IView GetViewFromControl(Control control)
        {
            var view = control.Tag as IView;

            if (control is PlrSurface)
            {
                return plrView;
            }

            return view;
        }

        private void ClearControls()
        {
            ClearControls(pnlProperties);
            ClearControls(pnlPlaceholders);
        }

        /// <summary>
        /// The children are copied before clearing because the collection changes as they are
        /// removed. They are disposed only after Clear, together with any editor controls.
        /// </summary>
        private void ClearControls(TableLayoutPanel p)
        {
            var controls = new List<Control>();
            foreach (Control control in p.Controls)
            {
                controls.Add(control);
            }

            p.Controls.Clear();
            p.RowStyles.Clear();
            
            foreach (var control in controls)
            {
                control.Dispose();
            }
        }

        private void ClearEditors()
        {
            foreach (var editor in propEditors)
            {
                editor.Changed -= PropEditorOnChanged;
            }

            propEditors.Clear();

            foreach (var editor in plEditors)
            {
                editor.Changed -= PlEditorOnChanged;
            }

            plEditors.Clear();

        }

        /// <summary>
        /// Saves every property editor's value, then notifies the designer with the guard set, then
        /// reloads property and placeholder values. Last, each selected view's main control gets
        /// its current Size and Location written back through its TypeDescriptor properties, with
        /// change events muted.
        /// </summary>
        private void PropEditorOnChanged(object sender, EventArgs eventArgs)
        {
            if (disableChangeEvents)
            {
                return;
            }

            ApplyPropertySettings();

            disablePropertiesApplied = true;
            plrView.Designer.OnPropertiesApplied(this, new EventArgs());
            disablePropertiesApplied = false;

            UpdatePropertyValues();
            UpdatePlaceholderValues();

            disableChangeEvents = true;
            var views = selectionService.GetSelectedComponents().OfType<Control>().Select(GetViewFromControl).Where(view => view != null).ToList();
            UpdateSize(views);
            UpdateLocation(views);
            disableChangeEvents = false;
        }

        private void UpdateSize(List<IView> views)
        {
            foreach (var view in views)
            {
                SetProperty(view.MainControl, "Size", new Size(view.MainControl.Width, view.MainControl.Height));
            }
        }

        private void UpdateLocation(List<IView> views)
        {
            foreach (var view in views)
            {
                SetProperty(view.MainControl, "Location", new Point(view.MainControl.Left, view.MainControl.Top));
            }
        }

        /// <summary>
        /// The property must exist on the control, since the descriptor looked up by name is used
        /// without a check.
        /// </summary>
        private void SetProperty(Control control, string propertyName, object value)
        {
            TypeDescriptor.GetProperties(control)[propertyName].SetValue(control, value);
        }

        /// <summary>
        /// The sender is either a PropertyEditor or a ConflictingPropertyControl. Either way a
        /// PlaceholderInstance tag and a value are needed, or the change is ignored. The editor's
        /// index in plEditors selects the model in plModels.
        /// </summary>
        private void PlEditorOnChanged(object sender, EventArgs eventArgs)
        {
            if (disableChangeEvents)
            {
                return;
            }
            var propEditor = sender as PropertyEditor;
            var editorControl = propEditor?.Control;
            var tag = editorControl?.Tag;
            var propertyValue = propEditor?.Value;

            if (tag == null)
            {
                editorControl = sender as ConflictingPropertyControl;
                tag = (editorControl as ConflictingPropertyControl)?.Tag;
                propertyValue = (editorControl as ConflictingPropertyControl)?.Value;
            }

            if(!(tag is PlaceholderInstance pi) || propertyValue == null)
            {
                return;
            }
            bIgnoreComponentChanged = true;

            // For a ConflictingPropertyControl sender, this matches only if some placeholder
            // editor's control is that control; otherwise nothing is saved.
            int index = plEditors.FindIndex(x => x.Control == editorControl);
            
            if (index >= 0 && index < plModels.Count)
            {
                plModels[index].Save(new List<Property> { propertyValue });

                // Counts the models whose instance shares a view with this one and has the same
                // property name; the count includes this instance. More than one, e.g. P1 {v1,v2}
                // and P2 {v2} both on "Text", means the editor rows can change, so the window is
                // rebuilt. Otherwise only the values are reloaded.
                var currentModelViewIds = pi.ViewIds.Elements.Select(x => x.ViewId);
                if (plModels.FindAll(x => { 
                    if (x.Tag is PlaceholderInstance pplInstance)
                    {
                        return pplInstance.ViewIds.Elements.Select(y => y.ViewId).Intersect(currentModelViewIds).Count() > 0
                            && pplInstance.PropertyName == pi.PropertyName; 
                        }
                        return false;
                    }).Count > 1 || sender is ConflictingPropertyControl)
                {
                    // editor count could change
                    UpdateWindow(false);
                }
                else
                {
                    UpdatePlaceholderValues();
                }
            }

            bIgnoreComponentChanged = false;

            disablePropertiesApplied = true;        // avoid endless recursion
            plrView.Designer.OnPropertiesApplied(this, new EventArgs());
            disablePropertiesApplied = false;

            // After the designer is notified, the other placeholder instances are informed and the
            // designer selection is synced.
            UpdatePlaceholderValues();
            UpdatePropertyValues();

            OnPlaceholdersChanged();

            plrView.Designer.SyncSelection();
        }

        /// <summary>
        /// Saves the value of every property editor, not just the edited one, into the combined
        /// model; model must be set.
        /// </summary>
        private void ApplyPropertySettings()
        {
            bIgnoreComponentChanged = true;
            model.Save(propEditors.Select(editor => editor.Value).ToList());
            bIgnoreComponentChanged = false;
        }

        /// <summary>
        /// Designer-reported changes rebuild the rows without reloading the tree, unless this
        /// window raised the event itself.
        /// </summary>
        private void DesignerOnPropertiesApplied(object sender, EventArgs eventArgs)
        {
            if (disablePropertiesApplied)
            {
                return;
            }

            UpdateWindow(false);
        }

        private void OnPlaceholdersChanged()
        {
            plrView.InformAllOnPlaceholdersUpdated();
        }

        /// <summary>
        /// Refills the plr view combo, which may switch the current view, then rebuilds the tree
        /// with the current snapshot checked.
        /// </summary>
        public void OnDesigningPlrViewsUpdated(PlrView maingDesigningPlrView)
        {
            UpdatePlrViews();
            ReloadViews();
        }

        private void Instance_DynamicEditModeChanged(bool value)
        {
            if (Visible)
            {
                UpdateWindow(false);
            }
        }

        /// <summary>
        /// Opens the placeholder dialog modally, rebuilds the rows once it closes, and then
        /// disposes it.
        /// </summary>
        private void btnConfigurePlaceholders_Click(object sender, EventArgs e)
        {
            if (plrView == null)
            {
                return;
            }

            var form = new PlaceholderForm(plrView, null);
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
            UpdateWindow(false);
            form.Dispose();
        }   

        /// <summary>
        /// With Dock=Top, controls added later sit higher, so top to bottom the order is cbPlrView,
        /// button, pnlPlaceholders, cbView, pnlProperties; this is why ReplaceWithViewTreeCombobox
        /// keeps the child index.
        /// </summary>
        private void InitializeComponent()
        {
            pnlProperties = new TableLayoutPanel();
            cbPlrView = new ComboBox();
            cbView = new ComboBox();
            pnlPlaceholders = new TableLayoutPanel();
            btnConfigurePlaceholders = new Button();
            panel1 = new Panel();
            SuspendLayout();
            // 
            // pnlProperties
            // 
            pnlProperties.AutoSize = true;
            pnlProperties.ColumnCount = 2;
            pnlProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            pnlProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            pnlProperties.Dock = DockStyle.Top;
            pnlProperties.Location = new Point(0, 65);
            pnlProperties.Name = "pnlProperties";
            pnlProperties.RowCount = 1;
            pnlProperties.RowStyles.Add(new RowStyle());
            pnlProperties.RowStyles.Add(new RowStyle());
            pnlProperties.Size = new Size(406, 0);
            pnlProperties.TabIndex = 4;
            // 
            // cbPlrView
            // 
            cbPlrView.Dock = DockStyle.Top;
            cbPlrView.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPlrView.FormattingEnabled = true;
            cbPlrView.Location = new Point(0, 0);
            cbPlrView.Name = "cbPlrView";
            cbPlrView.Size = new Size(406, 21);
            cbPlrView.TabIndex = 12;
            // 
            // cbView
            // 
            cbView.Dock = DockStyle.Top;
            cbView.DropDownStyle = ComboBoxStyle.DropDownList;
            cbView.FormattingEnabled = true;
            cbView.Location = new Point(0, 44);
            cbView.Name = "cbView";
            cbView.Size = new Size(406, 21);
            cbView.TabIndex = 13;
            // 
            // pnlPlaceholders
            // 
            pnlPlaceholders.AutoSize = true;
            pnlPlaceholders.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlPlaceholders.ColumnCount = 2;
            pnlPlaceholders.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            pnlPlaceholders.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            pnlPlaceholders.Dock = DockStyle.Top;
            pnlPlaceholders.Location = new Point(0, 44);
            pnlPlaceholders.Name = "pnlPlaceholders";
            pnlPlaceholders.RowCount = 1;
            pnlPlaceholders.RowStyles.Add(new RowStyle());
            pnlPlaceholders.Size = new Size(406, 0);
            pnlPlaceholders.TabIndex = 13;
            // 
            // btnConfigurePlaceholders
            // 
            btnConfigurePlaceholders.Dock = DockStyle.Top;
            btnConfigurePlaceholders.Location = new Point(0, 21);
            btnConfigurePlaceholders.Name = "btnConfigurePlaceholders";
            btnConfigurePlaceholders.Size = new Size(406, 23);
            btnConfigurePlaceholders.TabIndex = 14;
            btnConfigurePlaceholders.Text = "Configure variables";
            btnConfigurePlaceholders.UseVisualStyleBackColor = true;
            btnConfigurePlaceholders.Click += btnConfigurePlaceholders_Click;
            // 
            // panel1
            // 
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(200, 100);
            panel1.TabIndex = 0;
            // 
            // DockablePropertyWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(pnlProperties);
            Controls.Add(cbView);
            Controls.Add(pnlPlaceholders);
            Controls.Add(btnConfigurePlaceholders);
            Controls.Add(cbPlrView);
            Name = "DockablePropertyWindow";
            Size = new Size(406, 382);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
