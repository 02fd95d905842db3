/*
 * Edits the band settings of an inspection profile: configuration type, number of bands, and for
 * spectrum teach profiles a maximum frequency chosen as either the complete spectrum or a custom
 * value. LoadBands copies the profile into the controls while bLoading is set, so the change
 * handlers do not write those values back. After loading, each handler writes its value into the
 * profile, recalculates the bands where the profile supports it and raises Changed. The
 * constructor flags fix which inputs are shown and whether the type can be edited.
 */
using System;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    public partial class SimpleBandSettingsControl : UserControl
    {
        /// <summary>
        /// Null until LoadBands; UpdateVisibility disables the inputs while it is null.
        /// </summary>
        private InspectraProfileBase profile;
        private bool bShowMax;
        private bool bBandConfigurationEditable;

        /// <summary>
        /// Set while items are added or values loaded, because those raise the change events that
        /// would otherwise write into the profile.
        /// </summary>
        bool bLoading;

        #region Constructor & init

        /// <summary>
        /// Raised after each accepted user edit, even when the profile matched no branch and
        /// nothing was written.
        /// </summary>
        public event EventHandler Changed;

        public SimpleBandSettingsControl(bool bShowMax, bool bBandConfigurationEditable)
        {
            InitializeComponent();

            this.bShowMax = bShowMax;
            this.bBandConfigurationEditable = bBandConfigurationEditable;

            FillCombobox();
        }

        /// <summary>
        /// FixedNumber is offered only when editing is allowed; TeachBands is always offered, so a
        /// read-only control has one entry.
        /// </summary>
        private void FillCombobox()
        {
            bLoading = true;
            if (bBandConfigurationEditable)
            {
                this.comboConfigurationType.Items.Add(
                    new EnumWithName<IncycleBandConfigurationType>(
                        IncycleBandConfigurationType.FixedNumber,
                        EnumUtilityShared.GetStringByEnum(IncycleBandConfigurationType.FixedNumber)));
            }

            this.comboConfigurationType.Items.Add(
                new EnumWithName<IncycleBandConfigurationType>(
                    IncycleBandConfigurationType.TeachBands,
                    EnumUtilityShared.GetStringByEnum(IncycleBandConfigurationType.TeachBands)));
            bLoading = false;
        }

        /// <summary>
        /// Selects the first item with the matching value; with no match, for example FixedNumber
        /// in a read-only control, the selection stays as it was.
        /// </summary>
        private void SelectConfigurationType(IncycleBandConfigurationType t)
        {
            foreach (EnumWithName<IncycleBandConfigurationType> e in this.comboConfigurationType.Items)
            {
                if (e.Value == t)
                {
                    this.comboConfigurationType.SelectedItem = e;
                    break;
                }
            }
        }

        #endregion

        public void UpdateVisibility()
        {
            this.comboConfigurationType.Enabled = bBandConfigurationEditable && profile != null;
            this.nudNumberOfBands.Enabled = profile != null;
            this.nudMaxFreq.Enabled = profile != null;

            this.label2.Visible = bShowMax;
            this.nudMaxFreq.Visible = bShowMax;
            this.radioComplete.Visible = bShowMax;
            this.radioCustom.Visible = bShowMax;
        }

        /// <summary>
        /// ITeachProfile is checked before InspectraCycleProfile, so a profile that is both is
        /// loaded as a teach profile. The spectrum teach check stands apart so that it adds the
        /// frequency settings. With null, the controls keep their old values but become disabled.
        /// </summary>
        public void LoadBands(InspectraProfileBase profile)
        {
            bLoading = true;
            if (profile != null)
            {
                if (profile is ITeachProfile)
                {
                    ITeachProfile p = profile as ITeachProfile;

                    this.nudNumberOfBands.SetValue(p.NumberOfBands);
                    
                    SelectConfigurationType(IncycleBandConfigurationType.TeachBands);
                }
                else if (profile is InspectraCycleProfile)
                {
                    InspectraCycleProfile p = profile as InspectraCycleProfile;

                    this.nudNumberOfBands.SetValue(p.CalculationProperties.FixedNumberOfBands);

                    SelectConfigurationType(p.CalculationProperties.BandConfigurationType);
                }

                if (profile is InspectraSpectrumTeachProfile)
                {
                    InspectraSpectrumTeachProfile p = profile as InspectraSpectrumTeachProfile;

                    this.nudMaxFreq.SetValue(p.TeachCalculationProperties.CustomMaxFrequency);
                    this.radioComplete.Checked = p.TeachCalculationProperties.UseAllTeachFrequencies;
                    // Both radios are set explicitly so the pair agrees with
                    // UseAllTeachFrequencies.
                    this.radioCustom.Checked = !this.radioComplete.Checked;
                }
            }

            this.profile = profile;
            UpdateVisibility();
            bLoading = false;
        }

        

        /// <summary>
        /// Only cycle profiles store the chosen type; other profiles just raise Changed.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bLoading)
                return;
            if (!bBandConfigurationEditable)
                return;

            if (profile is InspectraCycleProfile)
            {
                (this.profile as InspectraCycleProfile).CalculationProperties.BandConfigurationType =
                    (this.comboConfigurationType.SelectedItem as EnumWithName<IncycleBandConfigurationType>).Value;
            }

            FireChanged();
        }

        /// <summary>
        /// The cast to int drops any fraction. Spectrum teach profiles rebuild their bands after
        /// the count changes.
        /// </summary>
        private void extendedNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (bLoading)
                return;

            if (profile is ITeachProfile)
            {
                (profile as ITeachProfile).NumberOfBands = (int)this.nudNumberOfBands.Value;

                if (profile is InspectraSpectrumTeachProfile)
                {
                    (profile as InspectraSpectrumTeachProfile).UpdateBands();
                }
            }
            else if (profile is InspectraCycleProfile)
            {
                (profile as InspectraCycleProfile).CalculationProperties.FixedNumberOfBands = (int) this.nudNumberOfBands.Value;
            }
            FireChanged();
        }

        private void extendedNumericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            if (bLoading)
                return;
            if (!bShowMax)
                return;

            if (profile is InspectraSpectrumTeachProfile)
            {
                InspectraSpectrumTeachProfile p = profile as InspectraSpectrumTeachProfile;

                // The spinner allows four decimal places, converted here from decimal to double.
                p.TeachCalculationProperties.CustomMaxFrequency = (double)this.nudMaxFreq.Value;
                p.UpdateBands();
            }
            FireChanged();
        }

        /// <summary>
        /// Only radioComplete has this handler; choosing Custom unchecks Complete, so it runs for
        /// both choices.
        /// </summary>
        private void radioComplete_CheckedChanged(object sender, EventArgs e)
        {
            if (bLoading)
                return;
            if (!bShowMax)
                return;

            if (profile is InspectraSpectrumTeachProfile)
            {
                InspectraSpectrumTeachProfile p = profile as InspectraSpectrumTeachProfile;

                p.TeachCalculationProperties.UseAllTeachFrequencies = this.radioComplete.Checked;
                p.UpdateBands();
            }

            FireChanged();
        }

        internal void FireChanged()
        {
            // The null-conditional call makes raising the event harmless when nothing is
            // subscribed.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
