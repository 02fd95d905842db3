/*
 * Adapts a Wago measurement module to the phasor diagram, where this module shows power graphs
 * only. The module id lives in wagoSettings. RefreshClientInfo turns that id into a module number
 * and fetches a WagoInfo through the host's IWagoInfoProvider. UpdatePowerVectors works only once
 * that info is stored and clientInfo is valid. Phasors, symmetry vectors and single values are
 * disposed and removed from the caller's collections on every update, and GetActivePowerValue
 * reads the current value of the power vector for the active graph's input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.Wago;
using cytaRio.Shared.PQU; 

namespace PhasorDiagram
{
    /// <summary>
    /// The <see cref="Grid"/> implementation for wago measurement units.
    /// </summary>
    public class WagoGrid : Grid
    {
        // Attributes
        public WagoClientInfo clientInfo;      // The current client grid information.

        /// <summary>
        /// Holds the module id read by Id, EmptyGridId and HasConfiguredGrid; LoadFromXml replaces
        /// the object instead of changing it.
        /// </summary>
        public WagoSettings wagoSettings;
        /// <summary>
        /// Stays null until a refresh resolves a module, which keeps UpdatePowerVectors inert; a
        /// refresh with no module number keeps the previous value.
        /// </summary>
        private WagoInfo info;
        internal WagoGrid(GridManager gridManager) : base(gridManager)
        {
            clientInfo = new WagoClientInfo();
            wagoSettings = new WagoSettings();
            this.gridManager = gridManager;
        }

        internal override void Dispose()
        {

        }

        internal override string Title
        {
            get
            {
                // An invalid client gives an empty title; otherwise the module name held by
                // clientInfo is shown.
                if (clientInfo.IsValid)
                {
                    return this.clientInfo.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        internal override string GetTabControlTitle(GraphType graphType)
        {
            // Titles here do not depend on the module info, only on the graph type.
            return Grid.GetDefaultTabControlTitle(graphType);
        }

        internal override bool EmptyGridId => string.IsNullOrEmpty(wagoSettings.Id);

        internal override string Id
        {
            get => wagoSettings.Id;
            set => wagoSettings.Id = value;
        }

        internal override SpecificSettings SpecificSettings => wagoSettings;

        /// <summary>
        /// Ignores display settings and always lists PowerP1 to PowerP3, the same list
        /// GetSupportedGraphTypes returns.
        /// </summary>
        internal override List<GraphType> GetConfiguredGraphTypes()
        {
            List<GraphType> graphTypes = new List<GraphType>();
            graphTypes.Add(GraphType.PowerP1);
            graphTypes.Add(GraphType.PowerP2);
            graphTypes.Add(GraphType.PowerP3);
            return graphTypes;
        }

        internal override List<GraphType> GetSupportedGraphTypes()
        {
            List<GraphType> graphTypes = new List<GraphType>();
            graphTypes.Add(GraphType.PowerP1);
            graphTypes.Add(GraphType.PowerP2);
            graphTypes.Add(GraphType.PowerP3);
            return graphTypes;
        }

        internal override void RefreshClientInfo()
        {
            // A negative number means the id names no module; returning early keeps the previous
            // info and clientInfo.
            int wagoModuleNr = Grid.GetModuleNrOfId(wagoSettings.Id, gridManager.Manager.View.Host3);
            // If no Wago module nr is retrieved, then no update is required.
            if (wagoModuleNr < 0)
            {
                return;
            }
            // A null result from GetWagoInfo leaves info null, so power vectors are not updated
            // until a later refresh succeeds.
            info = GetWagoInfo(wagoModuleNr, gridManager.Manager.View.Host3);
            this.clientInfo.UpdateInfo(info);
        }

        public bool HasWagoModule(string id)
        {
            // Without the IWagoInfoProvider service on the host, every id is reported as not being
            // a Wago signal.
            var pquProvider = this.gridManager.Manager.View.Host3.GetService(typeof(qualelia.Client.Data.IWagoInfoProvider)) as qualelia.Client.Data.IWagoInfoProvider;
            if (pquProvider != null)
            {
                var isPqu = pquProvider.IsWagoSignalId(id);
                return isPqu;
            }
            return false;
        }

        public static WagoInfo GetWagoInfo(int moduleNr, qualelia.Client.View.IViewHost3 host)
        {
            // Returns null when the service is missing or its result is not a WagoInfo.
            var pquProvider = host.GetService(typeof(qualelia.Client.Data.IWagoInfoProvider)) as qualelia.Client.Data.IWagoInfoProvider;
            if (pquProvider != null)
            {
                var pquInfo = pquProvider.GetWagoInfo(moduleNr) as WagoInfo;
                return pquInfo;
            }
            return null;
        }

        /// <summary>
        /// Returns if a grid is connected to this stream instance.
        /// If a valid clientInfo has been obtained, then a grid is connected.
        /// </summary>
        /// <returns>True if a grid is present, false otherwise.</returns>
        internal override bool HasConfiguredGrid()
        {
            // Only a stored non-empty id counts, so this is true before any refresh has run.
            return !string.IsNullOrEmpty(wagoSettings.Id);
        }

        /// <summary>
        /// Removes all phasors, because wago only supports power.
        /// </summary>
        internal override void UpdatePhasors(List<Phasor> phasors)
        {
            //Remove all phasors, because wago only supports power
            foreach (var phasor in phasors)
            {
                // Each phasor is disposed before the clear, and the clear acts on the caller's
                // list, leaving it empty for this module.
                phasor.Dispose();
            }
            phasors.Clear();
        }

        internal override void UpdatePowerVectors(List<PowerVector> powerVectors)
        {
            // Same flow as for a PQU module, but the inputs are always Input1, Input2 and Input3,
            // so with all ids present there are up to 3 × 4 = 12 vectors.
            if (this.clientInfo != null && clientInfo.IsValid && info != null)
            {
                WagoFunctionInfo functionInfo = info.WagoFunctionInfo;
                var inputs = this.GetPowerVectorInputs();
                var poweFunctions = GetPowerVectorFunctions();
                // First disable all vectors
                powerVectors.ForEach(x => x.Enabled = inputs.Contains(x.Input));

                // Now obtain the id and enable the ones that are present
                for (int i = 0; i < inputs.Count; i++)
                {
                    PQUInput input = inputs[i];
                    for (int j = 0; j < poweFunctions.Count; ++j)
                    {
                        PQUAnalogSignalFunction powerFunction = poweFunctions[j];
                        PowerValue powerValue = PowerVector.ConvertFunctionToPowerValue(powerFunction);
                        string amplitudeId = this.clientInfo.GetPowerId(powerValue, input);
                        string angleId = string.Empty;
                        bool haveValidAmpl = !string.IsNullOrEmpty(amplitudeId);
                        bool haveValidAngle = true;
                        // Fundamental reactive power also needs a FundamentalAngle id before a
                        // vector is created; the other functions keep an empty PhaseId.
                        if (powerFunction == PQUAnalogSignalFunction.ReactivePowerFundamental)
                        {
                            angleId = this.clientInfo.GetPowerId(PowerValue.FundamentalAngle, input);
                            haveValidAngle = !string.IsNullOrEmpty(angleId);
                        }

                        Vector vector;
                        // A missing amplitude or angle blocks creation, but an existing vector is
                        // still updated, which blanks its ids.
                        if (haveValidAmpl && haveValidAngle)
                        {
                            vector = GetOrCreatePowerVector(powerVectors, input, powerFunction);
                        }
                        else
                        {
                            vector = GetPowerVector(powerVectors, input, powerFunction);
                        }
                        if (vector != null)
                        {
                            vector.AmplitudeId = amplitudeId;
                            vector.PhaseId = angleId;
                        }
                    }
                }

                //Empty the ids of the disabled input
                foreach (var vector in powerVectors)
                {
                    // Vectors of any other input, such as resultant1, stay in the list but lose
                    // their ids.
                    if (!inputs.Contains(vector.Input))
                    {
                        vector.AmplitudeId = string.Empty;
                        vector.PhaseId = string.Empty;
                    }
                }
                // Restores PowerVector's own order after new vectors were appended.
                powerVectors.Sort();
            }
        }

        /// <summary>
        /// Maps PowerP1 to PowerP3 onto Input1 to Input3; since the supported graphs are fixed,
        /// this always returns those three inputs in that order.
        /// </summary>
        private List<PQUInput> GetPowerVectorInputs()
        {
            List<PQUInput> inputs = new List<PQUInput>();
            var graphTypes = GetSupportedGraphTypes();
            if (graphTypes.Contains(GraphType.PowerP1))
                inputs.Add(PQUInput.Input1);
            if (graphTypes.Contains(GraphType.PowerP2))
                inputs.Add(PQUInput.Input2);
            if (graphTypes.Contains(GraphType.PowerP3))
                inputs.Add(PQUInput.Input3);
            return inputs;
        }

        private static List<PQUAnalogSignalFunction> GetPowerVectorFunctions()
        {
            return new List<PQUAnalogSignalFunction>() {
                PQUAnalogSignalFunction.ActivePowerFundamental, PQUAnalogSignalFunction.ApparentPower,
                PQUAnalogSignalFunction.ReactivePower, PQUAnalogSignalFunction.ReactivePowerFundamental
            };
        }

        internal PowerVector GetPowerVector(List<PowerVector> powerVectors, PQUInput input, PQUAnalogSignalFunction function)
        {
            foreach (PowerVector p in powerVectors)
            {
                if (p.Input == input && p.Function == function)
                {
                    return p;
                }
            }
            return null;
        }

        internal PowerVector GetOrCreatePowerVector(List<PowerVector> powerVectors, PQUInput input, PQUAnalogSignalFunction function)
        {
            //Try to find existing powerVector
            PowerVector p = GetPowerVector(powerVectors, input, function);
            if (p != null)
                return p;

            //Create a new powerVector
            p = new PowerVector(gridManager, function, input, false);
            p.Enabled = true;
            powerVectors.Add(p);

            return p;
        }

        /// <summary>
        /// Amplitude of the matching vector's current value, or NaN when no vector matches.
        /// </summary>
        internal double GetActivePowerValueAbs(List<PowerVector> powerVectors, PQUAnalogSignalFunction powerFunction)
        {
            return GetActivePowerValue(powerVectors, powerFunction).Amplitude;
        }

        /// <summary>
        /// Phase of the matching vector's current value, or NaN when no vector matches.
        /// </summary>
        internal double GetActivePowerValuePhase(List<PowerVector> powerVectors, PQUAnalogSignalFunction powerFunction)
        {
            return GetActivePowerValue(powerVectors, powerFunction).Phase;
        }

        internal ComplexNumber GetActivePowerValue(List<PowerVector> powerVectors, PQUAnalogSignalFunction powerFunction)
        {
            // The input follows the active graph type, so the result changes with the graph being
            // shown.
            PQUInput input = GraphPowerManager.GetInput(gridManager.ActiveGraphType);
            // The PQU uses another input name for the active power of all PP's.
            if (input == PQUInput.total1)
            {
                input = PQUInput.resultant1;
            }

            Vector vector = this.GetPowerVector(powerVectors, input, powerFunction);
            if (vector == null)
            {
                // NaN in both parts marks a missing vector, so callers can tell it apart from a
                // real zero reading.
                return new ComplexNumber(double.NaN, double.NaN);
            }
            else
            {
                return vector.CurrentValue;
            }
        }

        internal override void UpdateSymmetryVectors(List<SymmetryVector> symmetryVectors)
        {
            //Wago doesn't support symmetry
            foreach (var s in symmetryVectors)
            {
                // Each symmetry vector is disposed before the caller's list is cleared.
                s.Dispose();
            }
            symmetryVectors.Clear();
           
        }

        internal override void UpdateSingleValues(Dictionary<PQUInput, List<SingleValue>> singleValues)
        {
            // Every value under every key is disposed, then the whole dictionary is emptied,
            // including any SymmetryRatio entry.
            foreach (var key in singleValues)
            {
                foreach (var value in key.Value)
                {
                    value.Dispose();
                }
            }
            singleValues.Clear();
        }

        internal override void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            wagoSettings.SaveToXml(xmlOut);
        }

        internal override void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            // Replaces the settings with a newly loaded instance; a later RefreshClientInfo is
            // needed before the new id reaches clientInfo and info.
            wagoSettings = WagoSettings.LoadFromXml(xmlIn);
        }
    }
}
