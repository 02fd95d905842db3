/*
 * Edits one envelope through a user control. SetEnvelope puts the envelope into a view object
 * whose rows feed the grid, then copies the envelope's scalar fields into the editors. The
 * editors' Validated and ValueChanged handlers write user edits back into that same envelope, and
 * most of them then raise EnvelopeChanged. Two flags block write-backs while SetEnvelope fills the
 * editors: isInvoking covers the condition editor and inUpdate covers the band-count editor. The
 * EnvelopeSource given to the constructor decides which grid columns are shown.
 */
using System;

namespace qualelia.Client
{
    partial class EnvelopeControl
    {
        #region Fields
        /// <summary>
        /// Holds the current envelope and the rows the grid binds to. It starts with a null
        /// envelope, so every handler that reads envView.Envelope returns early until SetEnvelope
        /// supplies one.
        /// </summary>
        private qualelia.Client.IoManager.EnvelopeViewObject envView;
        /// <summary>
        /// Raised after an edit is written into the envelope. The band-count handler does not raise
        /// it; it only reloads the grid.
        /// </summary>
        public EventHandler EnvelopeChanged;
        /// <summary>
        /// Set for the whole of SetEnvelope. Only nudCondition_ValueChanged checks it, so loading
        /// an envelope does not write ConditionNumber back or raise EnvelopeChanged.
        /// </summary>
        private bool isInvoking;
        private cytaRio.Shared.ISimpleProfileGetter profileGetter;
        public cytaRio.Shared.Inspectra.EnvelopeSource InspectraEnvelope;
        /// <summary>
        /// True only while SetEnvelope syncs nudNrBands, so that syncing cannot resize the envelope
        /// through ChangeNrValues.
        /// </summary>
        private bool inUpdate;
        #endregion

        public EnvelopeControl(cytaRio.Shared.ISimpleProfileGetter getter, cytaRio.Shared.Inspectra.EnvelopeSource source)
        {
            this.InitializeComponent();

            InspectraEnvelope = source;

            envView = new qualelia.Client.IoManager.EnvelopeViewObject(null);

            this.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            // The standard-deviation column stays hidden until cbShowStdCol is checked.
            colStd.Visible = false;

            profileGetter = getter;
            toolTip.SetToolTip(btnProfile, IOManagerResources.iomhx);
            // CONFIG_TREE shows the Begin and End columns, and PROFILE_DAT shows the centre and
            // delta frequency columns. Any other source shows neither pair.
            colBegin.Visible = InspectraEnvelope == cytaRio.Shared.Inspectra.EnvelopeSource.CONFIG_TREE;
            colEnd.Visible = InspectraEnvelope == cytaRio.Shared.Inspectra.EnvelopeSource.CONFIG_TREE;
            colCenterFrequency.Visible = InspectraEnvelope == cytaRio.Shared.Inspectra.EnvelopeSource.PROFILE_DAT;
            colDeltaFrequency.Visible = InspectraEnvelope == cytaRio.Shared.Inspectra.EnvelopeSource.PROFILE_DAT;

            if (InspectraEnvelope == cytaRio.Shared.Inspectra.EnvelopeSource.CONFIG_TREE)
            {
                label2.Text = IOManagerResources.iomakp;
                colNr.Caption = IOManagerResources.iombe;
            }
        }

        #region Properties
        public cytaRio.Shared.Inspectra.InspectraEnvelope Envelope
        {
            get { return envView.Envelope; }
        }
        #endregion

        #region Functions
        public void SetEnvelope(cytaRio.Shared.Inspectra.InspectraEnvelope env)
        {
            isInvoking = true;
            envView.Envelope = env;
            gridControl.DataSource = envView.EnvelopeRows;
            gridControl.RefreshDataSource();
            gridControl.Invalidate();

            if (env != null)
            {
                // The value is clamped to the editor's range of -1 to 1,000,000, because
                // NumericUpDown throws when Value is set out of range. For example, 2,500,000
                // shows as 1,000,000 and -5 shows as -1.
                this.nudCondition.Value = (decimal)Math.Max((double)this.nudCondition.Minimum, Math.Min((double)this.nudCondition.Maximum, (double)env.ConditionNumber));
            }
            else
            {
                // With no envelope the editor shows -1, its minimum.
                this.nudCondition.Value = -1;
            }

            this.tbProfileName.Text = env?.ProfileName ?? String.Empty;
            this.tbProfileHash.Text = env?.ProfileHash ?? String.Empty;
            this.tbLastLearningTime.Text = env?.LastLearningTime;
            this.tbName.Text = env?.Name ?? String.Empty;
            this.nudLearned.SetValue(env?.NrAveragesLearned ?? 0);
            this.nudToLearn.SetValue(env?.NrAveragesToLearnGoal ?? 0);
            // The control is hidden while it has no envelope.
            this.Visible = env != null;
            inUpdate = true;

            if (env != null)
            {
                // The value is clamped to the range 0 to 1024. An envelope with 2000 values shows
                // 1024, but the envelope itself is not resized, because inUpdate makes the handler
                // return early.
                this.nudNrBands.Value = Math.Max(this.nudNrBands.Minimum, Math.Min(this.nudNrBands.Maximum, env.Values.Count));
            }

            inUpdate = false;
            // GetProfile is queried on every load. The button is enabled only if a profile exists
            // at that moment.
            this.btnProfile.Enabled = profileGetter.GetProfile() != null;
            this.nudRMSValue.SetValue(env?.RMSOverall ?? 0.0);
            isInvoking = false;
        }
        #endregion


        #region Event Handlers
        private void nudCondition_ValueChanged(object sender, System.EventArgs e)
        {
            if (isInvoking) return;

            if (this.Envelope == null) return;

            // The (int) cast drops any fraction, so 3.7 is stored as 3.
            int value = (int)this.nudCondition.Value;
            this.Envelope.ConditionNumber = value;
            this.gridControl.RefreshDataSource();
            this.gridControl.Invalidate();
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }
        private void intermediatePanel_Resize(object sender, System.EventArgs e)
        {
            // The grid sits 50 pixels below the panel's top edge. Its height is clamped at 0, so a
            // panel shorter than 50 gives the grid zero height rather than a negative one.
            this.gridControl.Location = new System.Drawing.Point(0, 50);
            this.gridControl.Width = this.intermediatePanel.Width;
            this.gridControl.Height = Math.Max(0, this.intermediatePanel.Height - 50);
        }
        private void cbShowStdCol_CheckedChanged(object sender, System.EventArgs e)
        {
            this.colStd.Visible = this.cbShowStdCol.Checked;
        }
        private void tbName_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;

            envView.Envelope.Name = this.tbName.Text;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tbProfileHash_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;

            envView.Envelope.ProfileHash = this.tbProfileHash.Text;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tbProfileName_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;
            envView.Envelope.ProfileName = this.tbProfileName.Text;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tbLastLearningTime_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;
            envView.Envelope.LastLearningTime = this.tbLastLearningTime.Text;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void nudLearned_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;
            envView.Envelope.NrAveragesLearned = (int)this.nudLearned.Value;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }
        private void nudToLearn_Validated(object sender, EventArgs e)
        {
            if (envView.Envelope == null) return;
            envView.Envelope.NrAveragesToLearnGoal = (int)this.nudToLearn.Value;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void nudNrBands_ValueChanged(object sender, EventArgs e)
        {
            if (inUpdate) return;
            if (envView.Envelope == null) return;
            int newBands = (int)this.nudNrBands.Value;
            int oldBands = envView.Envelope.Values.Count;
            // ChangeNrValues runs only when the count differs. The rows are reloaded in either
            // case, so the grid matches the envelope's current values.
            if (newBands != oldBands)
                envView.Envelope.ChangeNrValues(newBands);
            envView.ReloadBands();
            this.gridViewLimits.RefreshData();
        }

        private void nudRMSValue_Validated(object sender, System.EventArgs e)
        {
            if (envView.Envelope == null) return;
            envView.Envelope.RMSOverall = (double) this.nudRMSValue.Value;
            EnvelopeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void btnProfile_Click(object sender, System.EventArgs e)
        {
            // Fills the text boxes and runs their Validated handlers, so the envelope takes the new
            // values.
            cytaRio.Shared.ProfileBase profile = profileGetter.GetProfile();
            // The profile can be gone even though the button was enabled when SetEnvelope last
            // ran, so a null profile ends the click without changing anything.
            if (profile == null) return;
            this.tbProfileName.Text = profile.Name;
            this.tbProfileHash.Text = profile.HashValue;
            tbProfileName_Validated(this.tbProfileName, EventArgs.Empty);
            tbProfileHash_Validated(this.tbProfileHash, EventArgs.Empty);
        }
        #endregion
    }
}
