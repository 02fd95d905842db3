/*
 * Provides drop-down editors for profile and preprocessing properties, plus a painter for signal
 * edit fields. The painter draws an icon and either a static value or a signal id with the
 * signal's name. Each editor reads the FilledProfileItem chosen by the property's
 * FilledProfileAttribute index and fills a ListBox with name-sorted entries and a trailing
 * placeholder string. It shows the list through IWindowsFormsEditorService.DropDownControl. In the
 * selection handler, a real entry closes the drop-down, while the placeholder opens a
 * module-specific dialog whose resulting item goes into a field. EditValue resets these shared
 * fields before each drop-down and reads them after it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;
using cytaRio.Shared.Ioma;
using cytaRio.Shared.Preprocessing;
using cytaRio.Shared.SpectrumCompute;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Manager;
using qualelia.IoConfiguration;
using DevExpress.XtraEditors;
using qualelia.View;
using qualelia.View.Utility;
using cytaRio.Shared.IomaLib.Ioma;


namespace qualelia.Client
{
    /// <summary>
    /// Paints the edit text itself: an icon at the left edge of the content area, followed by the
    /// value text.
    /// </summary>
    class ButtonEditProfilePainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
    {
        protected override void DrawText(ControlGraphicsInfoArgs e)
        {
            var viewInfo = e.ViewInfo as PopupBaseEditViewInfo;
            // Only StaticOrSignalValue values are drawn here; for any other edit value the method
            // draws nothing.
            var staticValue = viewInfo.EditValue as StaticOrSignalValue;
            var item = viewInfo.Item as RepositoryItemSignalEdit;
            if (staticValue != null)
            {
                string text;
                Image image;
                if (staticValue.IsStatic())
                {
                    text = staticValue.StaticValue.ToString();
                    // Image 0 of the shared list marks a static value and image 1 marks a signal
                    // reference.
                    image = RepositoryItemDynValueEdit.ImageList.Images[0];
                }
                else
                {
                    CSignal signal = item.Module.Config.Search(staticValue.SignalId);
                    // The signal id is always shown, with the configured name appended when the
                    // lookup succeeds; for example, id 12 named Speed shows "12 Speed", and an
                    // unknown id 12 shows just "12".
                    text = staticValue.SignalId.ToString() + (signal == null ? "" : " " + signal.Name);
                    image = RepositoryItemDynValueEdit.ImageList.Images[1];
                }

                Rectangle textRect = viewInfo.ContentRect;
                Point imagePos = viewInfo.ContentRect.Location;
                // The image sits 1 pixel in from the left and is centred vertically; a 20-pixel
                // content height with a 16-pixel image gives a Y offset of 2.
                imagePos = new Point(imagePos.X + 1, imagePos.Y + (textRect.Height - image.Height) / 2);
                int right = textRect.Right;
                // The text starts 4 pixels after the image, and the width shrinks so the right
                // edge is unchanged; for content spanning X 0 to 100 and a 16-pixel image, the
                // text runs from X 21 with width 79.
                textRect.X = imagePos.X + image.Width + 4;
                textRect.Width = right - textRect.X;
                e.Graphics.DrawImageUnscaled(image, imagePos);
                viewInfo.PaintAppearance.DrawString(e.Cache, text, textRect);
            }
        }
    }

    public class ProfileTypeConverter : IProfileEditor
    {
        private Control mControlReference;
        private IProfileController mController;
        private IWindowsFormsEditorService EditorService;
        /// <summary>
        /// Placeholder entry added after the profiles; the handler recognises it by comparing the
        /// selected item with this string.
        /// </summary>
        string emptyValue;
        ProfileManager mManager;
        /// <summary>
        /// Profile returned by the dialog opened from the placeholder; EditValue uses it once the
        /// drop-down has closed.
        /// </summary>
        ProfileBase profileUnknown;
        FilledProfileItem filledProfile;

        internal ProfileTypeConverter(Control ctrl, IProfileController profileController)
        {
            mControlReference = ctrl;
            mController = profileController;
        }

        /// <summary>
        /// Returns the chosen ProfileBase, or a fallback when the placeholder was picked; it
        /// returns null unless the instance is an InspectraModule with a valid
        /// FilledProfileAttribute.
        /// </summary>
        public Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            EditorService =
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var cont = context.Instance as ProfileContainerBase;
            var inspectra = cont as InspectraModule;
            filledProfile = null;
            profileUnknown = null;
            // Only the first FilledProfileAttribute counts; an index outside FilledFromCollection
            // leaves filledProfile null, which makes the method return null.
            foreach (var attr in context.PropertyDescriptor.Attributes)
            {
                if (attr is FilledProfileAttribute fpa)
                {
                    var profIndex = fpa.Index;
                    if (profIndex < 0 || profIndex >= cont.FilledFromCollection.Count) break;

                    filledProfile = cont.FilledFromCollection[profIndex];
                    break;
                }
            }

            if (cont != null && filledProfile != null && inspectra != null)
            {
                mManager = cont.Root.ProfileManager;
                List<ProfileBase> profiles = new List<ProfileBase>();
                foreach (var profile in mManager.GetInspectraProfiles(inspectra.InspectraType, true))
                {
                    profiles.Add(profile);
                }

                // The list box is filled from this sorted list in the same order, so an index into
                // profiles is also the list box index.
                profiles.Sort((a, b) => a.ProfileName.CompareTo(b.ProfileName));

                //Create list box to use as editor
                using (ListBox lbox = new ListBox())
                {
                    foreach (var item in profiles)
                        lbox.Items.Add(item);
                    
                    // The placeholder comes last, so its list index is profiles.Count.
                    emptyValue = "<" + IOManagerResources.None + ">";
                    lbox.Items.Add(emptyValue);

					var profile = filledProfile.FilledProfile.Profile;
					// Derive list index for currently selected profile
					var index = profiles.IndexOf(profile);

                    // IndexOf gives -1 when the current profile is not among the listed profiles,
                    // and then nothing is preselected.
                    if (index >= 0)
                        lbox.SelectedIndex = index;

                    // The handler is attached only after the preselection, so setting
                    // SelectedIndex does not open a dialog or close the drop-down.
                    lbox.SelectedIndexChanged += lbox_SelectedIndexChanged;

                    // Display drop-down and process resulting data
                    EditorService.DropDownControl(lbox);
                    // DropDownControl returns once the drop-down closes, and the handler is
                    // detached before the outcome is read.
                    lbox.SelectedIndexChanged -= lbox_SelectedIndexChanged;
                    // A profile picked directly from the list takes precedence over everything
                    // else.
                    if (lbox.SelectedItem is ProfileBase pres)
                    {
                        value = pres;
                    }
                    else
                    {
                        // After the placeholder, the dialog's profile is used if the manager still
                        // holds it; otherwise the current profile is kept if still present, or
                        // else null is returned.
                        if (profileUnknown != null && mManager.Profiles.Contains(profileUnknown))
                            value = profileUnknown;
                        else
                        {
                            ProfileBase res1 = filledProfile.FilledProfile.Profile;
                            if (mManager.Profiles.Contains(res1))
                                value = res1;
                            else
                                value = null;
                        }
                    }
                }
                return value;
            }
            return null;
        }

        private void lbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // FreeMemory's result serves as the container; if it is not a ProfileContainerBase, or
            // no profile item is set, the drop-down closes.
            var container = mController.FreeMemory() as ProfileContainerBase;
            if (filledProfile == null || container == null)
            {
                EditorService.CloseDropDown();
                return;
            }

            ListBox selectbox = sender as ListBox;

            // Only the placeholder opens an editing dialog; any other selection closes the
            // drop-down in the else branch.
            if (selectbox.SelectedItem != null && selectbox.SelectedItem.Equals(emptyValue) && this.mController != null)
            {
                // Only dialogs exposing Changed set this flag; the merging receiver, merging cycle
                // and AI cycle branches leave it false.
                bool ch = false;
                if (container.ModuleType == ModuleType.PulseReceiver)
                {
                    var pulseContainer = container as IPulseReceiverContainer;
                    // Each branch casts the container to its module interface and passes the
                    // matching sub-profile of the filled profile and an evaluation context.
                    using (FormPulseReceiverProfiles form = new FormPulseReceiverProfiles(mController, mManager, pulseContainer, true, this.filledProfile.FilledProfile.SpectrumProfile, PropertiesEditorEvalContext.Signals))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        ch = form.Changed;
                        // Kept so EditValue can return this profile when the list selection is
                        // still the placeholder.
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.MergingReceiver)
                {
                    var mergeContainer = container as IMergingReceiverContainer;
                    using (FormMergingProfile form = new FormMergingProfile(mController, mManager, mergeContainer, true, this.filledProfile.FilledProfile.SpectrumTeachProfile, PropertiesEditorEvalContext.SignalsProperties))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.OrbitModule)
                {
                    var orbitContainer = container as IOrbitContainer;
                    using (FormOrbitReceiverProfiles form = new FormOrbitReceiverProfiles(mController, mManager, orbitContainer, true, this.filledProfile.FilledProfile.OrbitProfile, PropertiesEditorEvalContext.OrbitSignals))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        ch = form.Changed;
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.ConditionMonitoring)
                {
                    var procCondContainer = container as IProcCondContainer;
                    using (FormProcCondProfile form = new FormProcCondProfile(mController, mManager, procCondContainer, true, this.filledProfile.FilledProfile.ProcessConditionProfile))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        ch = form.Changed;
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.EpicCycleDetection)
                {
                    var cycleContainer = container as ICycleContainer;
                    using (FormCycleProfile form = new FormCycleProfile(mController, mManager, cycleContainer, true, this.filledProfile.FilledProfile.CycleProfile, CycleEditorEvalContext.Signals))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        ch = form.Changed;
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.MergingCycle)
                {
                    var mergeCycleContainer = container as IMergingCycleContainer;
                    using (FormCycleTeachProfile form = new FormCycleTeachProfile(mController, mManager, mergeCycleContainer, true, this.filledProfile.FilledProfile.CycleTeachProfile, PropertiesEditorEvalContext.SignalsProperties))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.AiCycleDetection)
                {
                    var cycleAiContainer = container as ICycleAIContainer;
                    using (FormCycleAIProfile form = new FormCycleAIProfile(mController, mManager, cycleAiContainer, true, this.filledProfile.FilledProfile.CycleAIProfile, CycleEditorEvalContext.Signals))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                else if (container.ModuleType == ModuleType.CalculationModule)
                {
                    var CalcContainer = container as ICalculationContainer;
                    using (FormCalcProfile form = new FormCalcProfile(mController, mManager, CalcContainer, true, this.filledProfile.FilledProfile.ComputationProfile))
                    {
                        form.StartPosition = FormStartPosition.CenterParent;
                        EditorService.ShowDialog(form);
                        ch = form.Changed;
                        profileUnknown = form.GetCurrentProfile();
                    }
                }

                // The container is refilled from the profile only when the dialog reported a
                // change.
                if (ch && filledProfile != null)
                {
                    mController.FillFromProfileIndex(filledProfile);
                }
            }
            else
            {
                EditorService.CloseDropDown();
            }
        }
    }

    /// <summary>
    /// Same drop-down pattern as the profile editor, but the property value is a preprocessing name
    /// string.
    /// </summary>
    public class PreprocessTypeConverter : IPreprocessEditor
    {
        private Control mControlReference;
        private IProfileController mController;
        FilledProfileItem filledProfile;
        private IWindowsFormsEditorService EditorService;
        string emptyValue;
        PreprocessingManager mPreprocessingManager;
        /// <summary>
        /// Preprocessing returned by the dialog opened from the placeholder; EditValue returns its
        /// name if the manager still contains it.
        /// </summary>
        Preprocessing.CPreprocessSettings preprocessUnknown;
        internal PreprocessTypeConverter(Control ctrl, IProfileController profileController)
        {
            mControlReference = ctrl;
            mController = profileController;
        }

        /// <summary>
        /// A value that is not a string returns null before the drop-down is shown.
        /// </summary>
        public Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            EditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            var value2 = value as string;
            if (value2 == null)
                return null;

            // assume that context.Instance always returns an object that implements ProfileContainerBase
            var container = context.Instance as ProfileContainerBase;
            filledProfile = null;
            preprocessUnknown = null;
            foreach(var attr in context.PropertyDescriptor.Attributes)
            {
                if (attr is FilledProfileAttribute fpa)
                {
                    var profIndex = fpa.Index;
                    // An out-of-range attribute index leaves filledProfile null, so the method
                    // returns null.
                    if (profIndex < 0 || profIndex >= container.FilledFromCollection.Count) break;

                    filledProfile = container.FilledFromCollection[profIndex];
                    break;
                }
            }

            if (container != null && filledProfile != null)
            {
                mPreprocessingManager = container.Root.PreprocessingManager;
                List<Preprocessing.CPreprocessSettings> prepros = new List<Preprocessing.CPreprocessSettings>();
                foreach (var prep in mPreprocessingManager.Preprocessings)
                {
                    prepros.Add(prep.Value);
                }

                //remove hidden ones
                prepros.RemoveAll(x => !x.IsPublic);
                // The list box shows entries in this order, so indices into prepros match list box
                // indices.
                prepros.Sort((a, b) => a.Name.CompareTo(b.Name));

                //Create list box to use as editor
                using (ListBox lbox = new ListBox())
                {
                    foreach (var item in prepros)
                        lbox.Items.Add(item);

                    // A TYPE_NONE entry follows the public preprocessings; selecting it yields an
                    // empty string.
                    CPreprocessSettings prep0 = new CPreprocessSettings(Preprocessing.SpecificPreprocessType.TYPE_NONE);
                    lbox.Items.Add(prep0);

                    // The placeholder is last, at list index prepros.Count + 1.
                    emptyValue = "<" + IOManagerResources.PreprocFirst + ">";
                    lbox.Items.Add(emptyValue);


                    // Matching is by exact name; for an unknown or empty name, res is null and
                    // IndexOf returns -1, so nothing is preselected, not even the TYPE_NONE entry.
                    var res = prepros.Find(a => (a.Name == value2));
                    // Derive list index for currently selected preprocessing
                    var index = prepros.IndexOf(res);

                    if (index >= 0)
                        lbox.SelectedIndex = index;

                    // Attached after the preselection so that setting SelectedIndex does not
                    // trigger the handler.
                    lbox.SelectedIndexChanged += lbox_SelectedIndexChanged;

                    // Display drop-down and process resulting data
                    EditorService.DropDownControl(lbox);
                    lbox.SelectedIndexChanged -= lbox_SelectedIndexChanged;
                    // TYPE_NONE maps to String.Empty, and any other settings object maps to its
                    // Name.
                    if (lbox.SelectedItem is CPreprocessSettings pres)
                    {
                        if (pres.SpecificPreprocessType == Preprocessing.SpecificPreprocessType.TYPE_NONE)
                            value = String.Empty;
                        else
                            value = pres.Name;
                    }
                    else
                    {
                        // After the placeholder, the dialog's result is used if the manager still
                        // holds it; otherwise the original name is returned unchanged.
                        if (preprocessUnknown != null && mPreprocessingManager.Preprocessings.ContainsValue(preprocessUnknown))
                            value = preprocessUnknown.Name;
                        else
                            value = value2;
                    }
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Runs for each selection change while the drop-down is open.
        /// </summary>
        private void lbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filledProfile == null)
                return;

            ListBox selectbox = sender as ListBox;

            // A cleared selection closes the drop-down and leaves the outcome to EditValue.
            if (selectbox.SelectedItem == null)
            {
                EditorService.CloseDropDown();
                return;
            }

            if (selectbox.SelectedItem.Equals(emptyValue) && this.mController != null)
            {
                mController.FreeMemory();

                // The dialog gets a flag that is true when the manager has no preprocessings at
                // all.
                bool first = mPreprocessingManager.Preprocessings.Count == 0;
                
                // In this branch the selected item is the placeholder string, so the last argument
                // becomes null.
                using (FormPreprocessUpnP form = new FormPreprocessUpnP(mPreprocessingManager, first, selectbox.SelectedItem as Preprocessing.CPreprocessSettings))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    EditorService.ShowDialog(form);
                    preprocessUnknown = form.GetPreprocessing();
                    // RebuildCheck runs only when the dialog reports a change.
                    if (form.Changed && filledProfile != null)
                        this.mController.RebuildCheck(filledProfile); 
                }
            }
            else
            {
                // Choosing a real entry closes the drop-down; EditValue then reads the
                // SelectedItem.
                EditorService.CloseDropDown();
                return;
            }
        }
    } //class PreprocessTypeConverter
} //namespace
