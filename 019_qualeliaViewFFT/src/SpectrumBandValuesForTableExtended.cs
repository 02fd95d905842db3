/*
 * Adds two toggles to a band row of the spectrum table: whether the band is shown and whether it
 * is collapsed. Both read the band's metadata from the view through the slave manager, keyed by
 * this row's curve guid and band number. They change a clone, write it back and redraw the chart.
 * Turning the band on or off also updates the colour zone when the curve is a spectrum slave
 * curve.
 */
namespace qualelia.View.FFT
{
    using System;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using qualelia.View.Utility;
    using cytaRio.Shared.Inspectra;
    using Size = System.Drawing.Size;

    /// <summary>
    /// similar to SpectrumBandValuesForTable but allows to toggle the "ShowBand" metadata value
    /// </summary>
    public class SpectrumBandValuesForTableExtended : SpectrumBandValuesForTable
    {
        #region Protected Fields

        protected SpectrumSlaveAcManager spectrumSlaveAcManager;

        #endregion Protected Fields

        #region Public Constructors

        public SpectrumBandValuesForTableExtended(SpectrumSlaveAcManager spectrumSlaveAcManager)
        {
            this.spectrumSlaveAcManager = spectrumSlaveAcManager;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Reports false when the view has no metadata for this band.
        /// </summary>
        public bool Enabled
        {
            get
            {
                var spectrumBandMetadata = GetSpectrumBandMetadata();

                if (spectrumBandMetadata == null) return false;

                return spectrumBandMetadata.ShowBand;
            }
            set
            {
                // Any exception raised while updating is caught and dropped, so the steps after
                // the failing one, including the chart redraw, do not run.
                try
                {
                    var spectrumBandMetadata = GetSpectrumBandMetadata();
                    if (spectrumBandMetadata == null) return;
                    // Nothing is saved, zoned or redrawn when the value is unchanged.
                    if (spectrumBandMetadata.ShowBand == value) return;

                    spectrumBandMetadata.ShowBand = value;
                    SaveSpectrumBandMetadata(spectrumBandMetadata);

                    SetDeltaZoneState(value);

                    spectrumSlaveAcManager.SlaveManager.Chart.Invalidate();
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }

        public bool Collapsed
        {
            get
            {
                var spectrumBandMetadata = GetSpectrumBandMetadata();

                if (spectrumBandMetadata == null) return false;

                return spectrumBandMetadata.ShowCollapsed;
            }
            set
            {
                // Follows the same read, change and save sequence as Enabled, but without the
                // colour-zone update and without catching exceptions.
                var spectrumBandMetadata = GetSpectrumBandMetadata();

                if (spectrumBandMetadata == null) return;
                if (spectrumBandMetadata.ShowCollapsed == value) return;

                spectrumBandMetadata.ShowCollapsed = value;
                SaveSpectrumBandMetadata(spectrumBandMetadata);

                spectrumSlaveAcManager.SlaveManager.Chart.Invalidate();
            }
        }

        #endregion Public Properties

        #region Private Methods

        private void SaveSpectrumBandMetadata(ViewBandMetadata spectrumBandMetadata)
        {
            spectrumSlaveAcManager.SlaveManager.View.UpdateSpectrumBandMetadata(curveGuid, spectrumBandMetadata);
        }

        private ViewBandMetadata GetSpectrumBandMetadata()
        {
            var spectrumBandMetadata = spectrumSlaveAcManager.SlaveManager.View
                .GetSpectrumBandMetadata(curveGuid, BandNumber);

            if (spectrumBandMetadata == null) return null;

            // Returns a copy, so edits made by the setters reach the view only through
            // SaveSpectrumBandMetadata.
            return spectrumBandMetadata.Clone();
        }

        private void SetDeltaZoneState(bool bShowBand)
        {
            //Only SpectrumSlaveCurve uses delta zone.
            bool bResult = (spectrumSlaveAcManager.GetCurveWithId(curveGuid) as SpectrumSlaveCurve) != null;
            // Other curve types leave the colour zone untouched.
            if (bResult == false)
                return;

            BandsAndEventsSettings bandsAndEventsSettings = spectrumSlaveAcManager.SlaveManager.View.GetBandsAndEventsSettings();
            if (bandsAndEventsSettings == null)
                return;

            // The settings decide from the new show state whether the zone is enabled in the
            // slave.
            bool bDelta = bandsAndEventsSettings.MustEnableZoneInSlave(bShowBand);

            spectrumSlaveAcManager.SlaveManager.View.EnableColorZone(curveGuid, BandNumber, bDelta);
        }

        #endregion Private Methods
    }
}
