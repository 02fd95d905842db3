using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Data;
using cytaRio.Shared.Inspectra;


namespace qualelia.View.FFT
{
    /// <summary>
    /// The class providing the temporary backwards compatibility.
    /// These methods are more useful in the future when FFT-View and Offline-View will be a single view.
    /// </summary>
    public class OfflineBackwardsCompatibility
    {
        /// <summary>
        /// Get the profile and inputs from the main curve (Id) of current manager. Also include all other
        /// curves of manager.
        /// </summary>
        /// <param name="m">Manager that has curves with setting that we want to retrieve.</param>
        /// <param name="mainProfileAndInputs">Returns profile and inputs corresponding with master curve, <c>null</c> if no master curve.</param>
        /// <returns>Returns profiles and inputs for all curves.</returns>
        public static List<SpectrumProfileAndInputs> GetProfileAndInputs(Manager m, out SpectrumProfileAndInputs mainProfileAndInputs)
        {
            // Set before any early return so callers always get null when no main curve applies.
            mainProfileAndInputs = null;

            //create result list
            List<SpectrumProfileAndInputs> profileAndInputsList = new List<SpectrumProfileAndInputs>();

            //we need curve settings
            if ((qualelia.View.FFT.FFTView.ViewMode)m.View.Mode != FFTView.ViewMode.SingleCurve)
                return profileAndInputsList;

            //get synchronization curve
            Curve synCurve = m.AcManager.GetSynchronizationCurve();
            // Without a synchronization curve there is no main curve to report, so nothing is
            // built.
            if (synCurve == null)
                return profileAndInputsList;

            // create spectrum settings for each curve
            for (int i = 0; i < m.AcManager.Curves.Count; i++)
            {
                Curve cur = m.AcManager.Curves[i];

                //get settings
                //Do not use the profile as it is too high in the spectral unit hierachy and therefore we don't get the window factor
                InspectraSpectrumCalculationProperties calcProps = new InspectraSpectrumCalculationProperties(cur.FFTSettings.UseAllBins);
                // Copying into a fresh object keeps the curve's own calculation properties
                // unmodified by the profile.
                Curve.GetSpectrumCalculationProperties(cur.FFTSettings).CopyEverythingTo(calcProps);

                //INS-15138: Spectrum unit must correct with windowfactor and windowingFactorSquared. FFT results are corrected with this factor, but CurveSettings are not.
                InspectraSpectrumProfile profile = new InspectraSpectrumProfile();
                // Names are 1-based by position, e.g. the third curve becomes "<ProfileSignal> 3",
                // so they change if curves are reordered.
                profile.ProfileName = Properties.Resources.ProfileSignal + " " + (i + 1);
                profile.OverruleCalculationProperties(calcProps);
                // Must come after OverruleCalculationProperties so the unit is corrected with the
                // window factors just applied.
                profile.UpdateSpectrumUnitBasedOnFactor();

                // add to profiles and inputs
                SpectrumProfileAndInputs pi = new SpectrumProfileAndInputs();
                pi.Profile = profile;
                // Empty ids are replaced by the unassigned marker so consumers never see an empty
                // string.
                pi.DataId = !String.IsNullOrEmpty(cur.DataId) ? cur.DataId : SpecialSignalValues.UnassignedIdString;
                pi.AdvanceId = !String.IsNullOrEmpty(cur.AdvanceId) ? cur.AdvanceId : SpecialSignalValues.UnassignedIdString;
                pi.Id = cur.GetCurveId();
                profileAndInputsList.Add(pi);
            }

            // Matched by curve id; stays null if the synchronization curve is not among the
            // manager's curves.
            mainProfileAndInputs = profileAndInputsList.Find(x => x.Id == synCurve.GetCurveId());

            return profileAndInputsList;
        }

        /// <summary>
        /// Update the curves of the manager.
        /// This updates the curve and performs the action and repaint to update the view.
        /// </summary>
        /// <param name="m">Manager that has curves with setting that we want to update.</param>
        /// <param name="profileAndInputs">List of profile and inputs settings that need to be applied to curves.</param>
        public static void UpdateProfileAndInputs(Manager m, List<SpectrumProfileAndInputs> profileAndInputs)
        {
            // Edits go to a settings copy and take effect only through ApplySettings, so the live
            // curves are untouched until then.
            AcSettings acSettings = m.AcManager.CreateSettings();
            foreach (SpectrumProfileAndInputs pi in profileAndInputs)
            {
                FFTCurveSettings curveSetting = acSettings.curveSettingsList.Find(x => x.CurveId == pi.Id) as FFTCurveSettings;
                // Profiles whose id matches no current curve are ignored silently.
                if (curveSetting == null)
                    continue;

                //set the profile
                Curve.ApplySpectrumCalculationProperties(pi.Profile.CalculationProperties, curveSetting);

                //set signals
                curveSetting.DataId = pi.DataId;
                curveSetting.AdvanceId = pi.AdvanceId;
                // Resetting the id forces it to be rebuilt from DataId and AdvanceId instead of
                // keeping the old signal.
                curveSetting.InspectraId = PdaId.CreateInspectraId(0);//empty INSPECTRA value to make sure it will be updated with DataId and AdvanceId
            }

            // Apply the new settings
            var actions = new SettingsActions(false, false);
            var updatedObject = new ManagerUpdatedObject(false);
            // Actions and updatedObject are filled in by this call; they must be passed on in the
            // two steps below, in this order.
            m.AcManager.ApplySettings(acSettings, actions, updatedObject, true);

            //perform the actions and that will include the set of the settingsStorage
            m.PerformActions(actions);

            //update the AllSlavesForm because it could have changed the name and duplicated the spectrum
            m.View.AllSlavesManager.ManagerUpdated(updatedObject, false);
        }
    }
}
