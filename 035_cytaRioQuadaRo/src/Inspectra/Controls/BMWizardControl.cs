/*
 * Hosts an IInspectraGenerate control in the left panel of a fixed split layout and adds Generate
 * and Undo buttons that apply it to the current profile, in band or marker mode as chosen by the
 * owning BMWizardForm's WizardMode. The generate control raises events when its configuration or
 * the profile's bands or markers change. The handlers here refresh the button states and ask the
 * wizard form to refresh its grids. The profile is shared with the form and replaced through
 * ProfileChanged, which also clears the undo history, while insert positions reported by the
 * generate control become the form's InsertBand or InsertMarker.
 */
using System;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// Generate inside this control per Run trough the Bands - MarkersControl.
    /// </summary>
    internal partial class BMWizardControl : UserControl, ISaveToRegistry
    {

        #region Consructor

        /// <summary>
        /// Class refered to by BandWizard
        /// </summary>
        private BMWizardForm wizardForm;
        /// <summary>
        /// The generate control must also be a Control, because it is cast with 'as' and docked
        /// into Panel1; passing anything else makes the cast yield null and the Dock assignment
        /// throw a NullReferenceException.
        /// </summary>
        internal BMWizardControl(BMWizardForm wizardForm, IInspectraGenerate generateControl, InspectraSpectrumProfile profile)
        {
            // Must run before the rest of the constructor, since splitContainer1 and both buttons
            // are created there.
            InitializeComponent();
            this.wizardForm = wizardForm;
            this.generateControl = generateControl;
            this.generateControl.ConfigurationChanged += generateControl_ConfigurationChanged;
            this.generateControl.BandsInProfileChanged += generateControl_BandsInProfileChanged;
            this.generateControl.MarkersInProfileChanged += generateControl_MarkersInProfileChanged;
            this.generateControl.ChangeInsertPosition += generateBandsControl_ChangeInsertPosition;
            this.profile = profile;
            //make the generateControl control full docked
            (generateControl as Control).Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(generateControl as Control);
            splitContainer1.IsSplitterFixed = true;
        }

        /// <summary>
        /// Reached from Dispose only when disposing is true and the designer components container
        /// is not null; it detaches the configuration, bands and markers handlers from the generate
        /// control.
        /// </summary>
        private void CustomDispose()
        {
            if (generateControl != null)
            {
                generateControl.ConfigurationChanged -= generateControl_ConfigurationChanged;
                generateControl.BandsInProfileChanged -= generateControl_BandsInProfileChanged;
                generateControl.MarkersInProfileChanged -= generateControl_MarkersInProfileChanged;
            }
        }
        #endregion

        #region Implementation

        IInspectraGenerate generateControl;

        private void generateControl_ConfigurationChanged(object sender, EventArgs e)
        {
            UpdateGenerateButtonState();
        }

        private void generateControl_BandsInProfileChanged(object sender, EventArgs e)
        {
            //as soon as we generated bands we must create them inside the BandControl (Datagridview in form)
            if (wizardForm.BandControl != null)
            {
                wizardForm.BandControl.DecideOnNewRowVisibility();
            }
            // The bands just changed, so the undo availability is recomputed before the form is
            // told about the change.
            UpdateUndoButtonState();
            wizardForm.BandsChanged(true);
        }

        /// <summary>
        /// An out-of-range index, such as -1 or one equal to the list's Count, leaves the previous
        /// InsertBand or InsertMarker unchanged. In mode None nothing is updated.
        /// </summary>
        private void generateBandsControl_ChangeInsertPosition(int index)
        {
            if (wizardForm.WizardMode == WizardFormMode.Bands)
            {
                if (index >= 0 && index < this.profile.ProfileBands.Count)
                {
                    CInspectraBand b = this.profile.ProfileBands[index];
                    this.wizardForm.InsertBand = b;
                }
            }
            else if (wizardForm.WizardMode == WizardFormMode.Marker)
            {
                if (index >= 0 && index < this.profile.ProfileMarkers.Count)
                {
                    CInspectraMarker m = this.profile.ProfileMarkers[index];
                    this.wizardForm.InsertMarker = m;
                }
            }
        }

        private void generateControl_MarkersInProfileChanged(object sender, EventArgs e)
        {
            //as soon as we generated Markers we must create them inside the MarkerControl (Datagridview in form)
            if (wizardForm.MarkerControl != null)
            {
                wizardForm.MarkerControl.DecideOnNewRowVisibility();
            }
            UpdateUndoButtonState();
            wizardForm.MarkersChanged(true);
        }

        /// <summary>
        /// Updates the button states
        /// </summary>
        public void UpdateButtonsState()
        {
            UpdateUndoButtonState();
            UpdateGenerateButtonState();
        }

        /// <summary>
        /// Updates the undo Button state
        /// </summary>
        public void UpdateUndoButtonState()
        {
            // Undo is tied to the active mode's history. In mode None the button is disabled, and
            // a mode matching none of these branches leaves it as it was.
            if (wizardForm.WizardMode == WizardFormMode.Bands)
            {
                btUndo.Enabled = generateControl.CanUndoBands(profile);
            }
            else if (wizardForm.WizardMode == WizardFormMode.Marker)
            {
                btUndo.Enabled = generateControl.CanUndoMarkers(profile);
            }
            else if (wizardForm.WizardMode == WizardFormMode.None)
            {
                btUndo.Enabled = false;
            }
        }

        /// <summary>
        /// Updates the Generate Button state
        /// </summary>
        public void UpdateGenerateButtonState()
        {
            // Generate stays enabled only while the current configuration would produce at least
            // one band, or one marker in marker mode.
            btGenerate.Enabled = wizardForm.WizardMode == WizardFormMode.Marker
                ? generateControl.GetNumberOfMarkers() > 0
                : generateControl.GetNumberOfBands() > 0;
        }

        /// <summary>
        /// information about the current inspectra profile
        /// </summary>
        private InspectraSpectrumProfile profile;

        /// <summary>
        /// Pass on the InspectraProfile to local copy and clear undo history
        /// </summary>
        /// <param name="profile">the inspectra profile</param>
        public void ProfileChanged(InspectraSpectrumProfile profile)
        {
            // Reference comparison, so passing the same profile again keeps the undo history
            // intact.
            if (this.profile == profile)
            {
                return;
            }
            this.profile = profile;
            this.generateControl.ResetUndoHistory();
            UpdateUndoButtonState();
        }

        private void btGenerate_Click(object sender, EventArgs e)
        {
            if (this.wizardForm.WizardMode == WizardFormMode.Bands)
            {
                
                
                //generate the bands based on the current configuration
				int previousBandNr = this.wizardForm.InsertBand == null ? this.wizardForm.Bands.Count : this.wizardForm.InsertBand.Number;
                int numberBands;
                // previousBandNr is the band count when appending, or the insert band's Number
                // when inserting; with 5 bands and no insert band it is 5, and UpdateBandControl
                // then receives 5 and the count actually generated.
                this.generateControl.GenerateBands(profile, this.wizardForm.Config, this.wizardForm.CurrentBand, this.wizardForm.InsertBand, out numberBands);
				this.wizardForm.UpdateBandControl(previousBandNr, numberBands);
                // numberBands is what was really created. If the configuration asks for 5 bands
                // but only 3 fit, 3 < 5 and the limit message quoting CurrentMaximumNumberOfBands
                // is shown.
                if (numberBands < this.generateControl.GetNumberOfBands())
                {
                    MessageBox.Show(this.wizardForm.BandControl.FindForm(),
                        string.Format(Gui.Properties.Resources.MaxNbBandsReachedMessage,
                        this.profile.CurrentMaximumNumberOfBands),
                        Gui.Properties.Resources.MaxNbBandsReachedCaption);
                }
            }
            else if (this.wizardForm.WizardMode == WizardFormMode.Marker)
            {
				//generate the markers based on the current configuration
				int previousMarkerNr = this.wizardForm.InsertMarker == null ? this.wizardForm.Markers.Count : this.wizardForm.InsertMarker.MarkerNumber;
				int numberMarkers;
				// Same flow as for bands, except that the insert position comes from the insert
				// marker's MarkerNumber and the limit check compares against GetNumberOfMarkers.
				this.generateControl.GenerateMarkers(profile, this.wizardForm.Config, this.wizardForm.CurrentMarker, this.wizardForm.InsertMarker, out numberMarkers);
				this.wizardForm.UpdateMarkerControl(previousMarkerNr, numberMarkers);
				if (numberMarkers < this.generateControl.GetNumberOfMarkers())
                {
                    MessageBox.Show(this.wizardForm.BandControl.FindForm(),
                        string.Format(Gui.Properties.Resources.MaxNbMarkersReachedMessage,
                        InspectraSpectrumProfile.GlobalMaxNumberOfBands),
                        Gui.Properties.Resources.MaxNbMarkersReachedCaption);
                }
            }
            // Runs after either mode, and also in mode None where nothing was generated, so the
            // form's comboboxes are rebuilt after every click.
            this.wizardForm.ReInitComboboxes(false);
        }

        public void SaveToRegistry()
        {
            // Persistence is delegated only when the hosted generate control implements
            // ISaveToRegistry; otherwise this call does nothing.
            if (generateControl is ISaveToRegistry savable)
            {
                savable.SaveToRegistry();
            }
        }

        #endregion

        private void btUndo_Click(object sender, EventArgs e)
        {
            // Each mode undoes only its own history against the current profile and configuration.
            // In mode None the click does nothing, and no button state is updated in this handler.
            if (this.wizardForm.WizardMode == WizardFormMode.Bands)
            {
                this.generateControl.UndoBands(profile, this.wizardForm.Config);
            }
			else if (this.wizardForm.WizardMode == WizardFormMode.Marker)
			{
				this.generateControl.UndoMarkers(profile, this.wizardForm.Config);
			}
        }

    }
}
