/*
 * Adapts a PQU measurement module to the phasor diagram. The module id is kept in pquSettings.
 * RefreshClientInfo turns that id into a module number, fetches its PQUInfo through the host's
 * IPQUInfoProvider service, and passes it to clientInfo. The Update methods then fill caller-owned
 * lists of phasors, power vectors, symmetry vectors and single values with signal ids read from
 * clientInfo. Those methods do nothing until a refresh has stored a non-null info and clientInfo
 * is valid, so the refresh must come first. The grid type in the module info decides which graphs,
 * tab titles and inputs apply. Existing list entries are matched by input and function and reused;
 * missing ones are created when their ids exist, and entries outside the current inputs have their
 * ids blanked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.PQU;

namespace PhasorDiagram
{
    /// <summary>
    /// The <see cref="Grid"/> implementation for qualeliaPQU-S measurement units.
    /// </summary>
    public class PQUGrid : Grid
    {
        // Attributes
        public PQUClientInfo clientInfo;      // The current client grid information.

        /// <summary>
        /// Holds the module id that Id, EmptyGridId, HasConfiguredGrid and the XML methods all
        /// read; LoadFromXml replaces this object instead of changing it.
        /// </summary>
        public PQUSettings pquSettings;
        /// <summary>
        /// Module info from the last RefreshClientInfo that resolved a module number; while it is
        /// null every Update method is inert, and a later refresh that finds no module number
        /// leaves it unchanged.
        /// </summary>
        private PQUInfo info;
        internal PQUGrid(GridManager gridManager) : base(gridManager)
        {
            // Both objects exist from construction on, so Title, Id and the Update guards can
            // dereference them before any refresh or XML load.
            clientInfo = new PQUClientInfo();
            pquSettings = new PQUSettings();
            this.gridManager = gridManager;
        }

        internal override void Dispose()
        {

        }

        internal override string Title
        {
            get
            {
                // GridInfo is read only when clientInfo is valid; the cast expects a PQUInfo,
                // whose Name becomes the title, while an invalid client gives an empty title.
                if (clientInfo.IsValid)
                {
                    return ((PQUInfo)this.clientInfo.GridInfo).Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        internal override string GetTabControlTitle(GraphType graphType)
        {
            // True when clientInfo or its GridInfo is missing or the grid type is Undefined; in
            // those cases the three phase graphs get the PowerP1, PowerP2 and PowerP3 titles,
            // otherwise PowerP12, PowerP23 and PowerP31.
            bool hasStudiedSignals = clientInfo == null || clientInfo.GridInfo == null ||
                                     clientInfo.GridInfo.GridType == PQUGridType.Undefined;
            switch (graphType)
            {
                case GraphType.Phasors: return Properties.Resources.Phasor;
                case GraphType.PowerAll: return Properties.Resources.Power;
                // The piqua type keeps the PowerP1 title even with known grid info, e.g. piqua
                // gives PowerP1 while theg gives PowerP12; the second operand is only evaluated
                // when the first is false, so GridInfo is non-null there.
                case GraphType.PowerP1: return hasStudiedSignals || clientInfo.GridInfo.GridType == PQUGridType.piqua ? Properties.Resources.PowerP1 : Properties.Resources.PowerP12;
                case GraphType.PowerP2: return hasStudiedSignals ? Properties.Resources.PowerP2 : Properties.Resources.PowerP23;
                case GraphType.PowerP3: return hasStudiedSignals ? Properties.Resources.PowerP3 : Properties.Resources.PowerP31;
                case GraphType.Symmetry: return Properties.Resources.Symmetry;
            }
            // Any graph type without a case gets an empty title.
            return string.Empty;
        }

        /// <summary>
        /// Null and empty ids both count as no grid, the same test HasConfiguredGrid applies.
        /// </summary>
        internal override bool EmptyGridId => string.IsNullOrEmpty(pquSettings.Id);

        internal override string Id
        {
            get => pquSettings.Id;
            set => pquSettings.Id = value;
        }

        /// <summary>
        /// Returns whatever pquSettings holds now, so a reference taken before LoadFromXml keeps
        /// pointing at the older settings object.
        /// </summary>
        internal override SpecificSettings SpecificSettings => pquSettings;

        /// <summary>
        /// Builds the list in tab order, phasors, power graphs, then symmetry, each gated by its
        /// own flag in the manager's DisplaySettings.
        /// </summary>
        internal override List<GraphType> GetConfiguredGraphTypes()
        {
            List<GraphType> graphTypes = new List<GraphType>();
            GridDisplaySettings gridSettings = gridManager.DisplaySettings;
            if(gridSettings.ShowPQUPhasor)
                graphTypes.Add(GraphType.Phasors);
            if (gridSettings.ShowPQUPower)
            {
                // Without client or grid info all four power graphs are listed, the same set as
                // for Undefined and theg.
                if (clientInfo != null && clientInfo.GridInfo != null)
                {
                    //For PiQUa only one power graph (P1) is created.
                    if (clientInfo.GridInfo.GridType == PQUGridType.Undefined ||
                        clientInfo.GridInfo.GridType == PQUGridType.theg)
                    {
                        graphTypes.Add(GraphType.PowerAll);
                        graphTypes.Add(GraphType.PowerP1);
                        graphTypes.Add(GraphType.PowerP2);
                        graphTypes.Add(GraphType.PowerP3);
                    }
                    else
                    {
                        // Every other grid type, piqua included, gets PowerP1 alone.
                        graphTypes.Add(GraphType.PowerP1);
                    }
                }
                else
                {
                    graphTypes.Add(GraphType.PowerAll);
                    graphTypes.Add(GraphType.PowerP1);
                    graphTypes.Add(GraphType.PowerP2);
                    graphTypes.Add(GraphType.PowerP3);
                }
            }
            // Symmetry is added whenever its flag is set, whatever the grid type, while
            // GetSupportedGraphTypes lists it only for Undefined.
            if (gridSettings.ShowPQUSymmetry)
                graphTypes.Add(GraphType.Symmetry);

            return graphTypes;
        }

        /// <summary>
        /// Lists what the module can show, independent of display settings; GetPowerVectorInputs
        /// derives its inputs from this list. Example: theg gives Phasors, PowerAll, P1, P2, P3;
        /// Undefined adds Symmetry; piqua gives Phasors and P1; missing grid info gives Phasors
        /// only.
        /// </summary>
        internal override List<GraphType> GetSupportedGraphTypes()
        {
            List<GraphType> graphTypes = new List<GraphType>();
            graphTypes.Add(GraphType.Phasors);
            if (clientInfo != null && clientInfo.GridInfo != null)
            {
                //For PiQUa only one power graph (P1) is created.
                if (clientInfo.GridInfo.GridType == PQUGridType.Undefined ||
                    clientInfo.GridInfo.GridType == PQUGridType.theg)
                {
                    graphTypes.Add(GraphType.PowerAll);
                    graphTypes.Add(GraphType.PowerP1);
                    graphTypes.Add(GraphType.PowerP2);
                    graphTypes.Add(GraphType.PowerP3);
                    if (clientInfo.GridInfo.GridType == PQUGridType.Undefined)
                    {
                        graphTypes.Add(GraphType.Symmetry);
                    }
                }
                else
                {
                    graphTypes.Add(GraphType.PowerP1);
                }
            }
            return graphTypes;
        }

        internal override void RefreshClientInfo()
        {
            // A negative module number means the id resolves to no module; the early return leaves
            // info and clientInfo as they were.
            int pquModuleNr = Grid.GetModuleNrOfId(pquSettings.Id, gridManager.Manager.View.Host3);
            // If no PQU module nr is retrieved, then no update is required.
            if (pquModuleNr < 0)
            {
                return;
            }
            // GetPQUInfo can return null, which keeps the Update methods idle until a later
            // refresh stores a real info.
            info = GetPQUInfo(pquModuleNr, gridManager.Manager.View.Host3);
            this.clientInfo.UpdateInfo(info);
        }

        public bool HasPQUModule(string id)
        {
            // Without the IPQUInfoProvider service on the host, every id is reported as not
            // belonging to a PQU module.
            var pquProvider = this.gridManager.Manager.View.Host3.GetService(typeof(qualelia.Client.Data.IPQUInfoProvider)) as qualelia.Client.Data.IPQUInfoProvider;
            if (pquProvider != null)
            {
                var isPqu = pquProvider.IsPQUSignalId(id);
                return isPqu;
            }
            return false;
        }

        /// <summary>
        /// Static so it needs only a host; the as casts make it return null when the provider
        /// service is absent or its result is not a PQUInfo.
        /// </summary>
        public static PQUInfo GetPQUInfo(int moduleNr, qualelia.Client.View.IViewHost3 host)
        {
            var pquProvider = host.GetService(typeof(qualelia.Client.Data.IPQUInfoProvider)) as qualelia.Client.Data.IPQUInfoProvider;
            if (pquProvider != null)
            {
                var pquInfo = pquProvider.GetPQUInfo(moduleNr) as PQUInfo;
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
            // Only the stored id is checked and clientInfo is not consulted, so this is already
            // true before any refresh.
            return !string.IsNullOrEmpty(pquSettings.Id);
        }

        /// <summary>
        /// Updates the phasors with the current id's, by obtaining an id from the client info of the PQU module.
        /// </summary>
        internal override void UpdatePhasors(List<Phasor> phasors)
        {
            // All three conditions hold only after a RefreshClientInfo that produced a PQUInfo;
            // otherwise the list is left untouched.
            if (this.clientInfo != null && clientInfo.IsValid && info != null)
            {
                PQUGridType gridType = info.GetGridInfo().GridType;
                // The input array for this grid type decides which phasors may be shown; the
                // Contains checks below and the final id clearing both use it.
                var inputs = PQUGridUtility.GetPQUInputArrayOfStudiedSignals(gridType, true, true);
                // First disable all phasors
                phasors.ForEach(x => x.Enabled = inputs.Contains(x.Input));
                // Now obtain the id and enable the ones that are present
                for (int i = 0; i < inputs.Length; i++)
                {
                    PQUInput input = inputs[i];
                    string amplitudeId = this.clientInfo.GetId(PhasorValue.Amplitude, input);
                    string phaseId = this.clientInfo.GetId(PhasorValue.Phase, input);
                    string frequencyId = this.clientInfo.GetId(PhasorValue.Frequency, input);

                    Phasor phasor; 
                    // A phasor is created only when both amplitude and phase ids exist; a missing
                    // frequency id does not block it. If either id is missing, an existing phasor
                    // is still found and receives the empty id, but no new one is made.
                    if(!string.IsNullOrEmpty(amplitudeId) && !string.IsNullOrEmpty(phaseId))
                    {
                        phasor = GetOrCreatePhasor(phasors, input);
                    }
                    else
                    {
                        phasor = GetPhasor(phasors, input);
                    }

                    if (phasor != null)
                    {
                        // FrequenyId is assigned even when empty, so a frequency id that
                        // disappeared from the client info is cleared too.
                        phasor.AmplitudeId = amplitudeId; phasor.PhaseId = phaseId; phasor.FrequenyId = frequencyId;
                    }

                }

                //Empty the ids of the disabled input
                foreach (var phasor in phasors)
                {
                    // Phasors whose input is not used by this grid type stay in the list but lose
                    // all three ids, matching the Enabled flag set before the loop.
                    if(!inputs.Contains(phasor.Input))
                    {
                        phasor.AmplitudeId = string.Empty;
                        phasor.PhaseId = string.Empty;
                        phasor.FrequenyId = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by input that returns the first match or null; with duplicate inputs only
        /// the first entry is ever found.
        /// </summary>
        internal Phasor GetPhasor(List<Phasor> phasors, PQUInput input)
        {
            foreach (Phasor p in phasors)
            {
                if (p.Input == input)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// A new phasor is enabled and appended to the caller's list, so the next call finds it
        /// through GetPhasor instead of creating another.
        /// </summary>
        private Phasor GetOrCreatePhasor(List<Phasor> phasors, PQUInput input)
        {
            //Try to find existing phasor
            Phasor p = GetPhasor(phasors, input);
            if (p != null)
                return p;

            //Create a new phasor
            p = new Phasor(gridManager, input, false);
            p.Enabled = true;
            phasors.Add(p);

            return p;
        }

        /// <summary>
        /// Fills one vector per pair of input and function: theg's four inputs times four functions
        /// give up to 16 vectors, piqua's single Input1 gives up to 4.
        /// </summary>
        internal override void UpdatePowerVectors(List<PowerVector> powerVectors)
        {
            if (this.clientInfo != null && clientInfo.IsValid && info != null)
            {
                PQUGridType gridType = info.GetGridInfo().GridType;
                // Inputs follow GetSupportedGraphTypes: PowerAll maps to resultant1, and PowerP1
                // to PowerP3 map to Input1 to Input3.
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
                        // Only fundamental reactive power carries an angle, so it also needs a
                        // FundamentalAngle id before a vector is created; the other functions keep
                        // an empty PhaseId.
                        if (powerFunction == PQUAnalogSignalFunction.ReactivePowerFundamental)
                        {
                            angleId = this.clientInfo.GetPowerId(PowerValue.FundamentalAngle, input);
                            haveValidAngle = !string.IsNullOrEmpty(angleId);
                        }

                        Vector vector;
                        // Creation needs a valid amplitude and, for fundamental reactive power, a
                        // valid angle; an existing vector is still updated when its ids are gone,
                        // which blanks them.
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
                    // Vectors of inputs that are no longer supported keep their place in the list
                    // but lose their ids.
                    if (!inputs.Contains(vector.Input))
                    {
                        vector.AmplitudeId = string.Empty;
                        vector.PhaseId = string.Empty;
                    }
                }
                // Sorting uses PowerVector's own comparison, so newly appended vectors move to
                // their ordered place.
                powerVectors.Sort();
            }
        }

        /// <summary>
        /// Example: for piqua the supported list holds Phasors and PowerP1, so only Input1 is
        /// returned.
        /// </summary>
        private List<PQUInput> GetPowerVectorInputs()
        {
            List<PQUInput> inputs = new List<PQUInput>();
            var graphTypes = GetSupportedGraphTypes();
            if (graphTypes.Contains(GraphType.PowerAll))
                inputs.Add(PQUInput.resultant1);
            if (graphTypes.Contains(GraphType.PowerP1))
                inputs.Add(PQUInput.Input1);
            if (graphTypes.Contains(GraphType.PowerP2))
                inputs.Add(PQUInput.Input2);
            if (graphTypes.Contains(GraphType.PowerP3))
                inputs.Add(PQUInput.Input3);
            return inputs;
        }

        /// <summary>
        /// A new list on every call; its fixed order sets the order of the inner loop in
        /// UpdatePowerVectors.
        /// </summary>
        private static List<PQUAnalogSignalFunction> GetPowerVectorFunctions()
        {
            return new List<PQUAnalogSignalFunction>() {
                PQUAnalogSignalFunction.ActivePowerFundamental, PQUAnalogSignalFunction.ApparentPower,
                PQUAnalogSignalFunction.ReactivePower, PQUAnalogSignalFunction.ReactivePowerFundamental
            };
        }

        /// <summary>
        /// Matches on both input and function and returns the first such vector, or null when no
        /// vector has that pair.
        /// </summary>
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

        /// <summary>
        /// Appends an enabled vector for the pair when none exists; since the list belongs to the
        /// caller, the addition persists across calls.
        /// </summary>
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
        /// Unlike power vectors, every symmetry vector is enabled, and one is created for each pair
        /// of symmetry value and input whether or not ids exist; missing ids only leave that vector
        /// with empty ids.
        /// </summary>
        internal override void UpdateSymmetryVectors(List<SymmetryVector> symmetryVectors)
        {
            if (this.clientInfo != null && clientInfo.IsValid && info != null)
            {
                PQUGridType gridType = info.GetGridInfo().GridType;
                var symValues = SymmetryVector.GetSymmetryValues();
                var inputs = SymmetryVector.GetSymmetryInputs();
                // First enable all vectors
                symmetryVectors.ForEach(x => x.Enabled = true);

                // Now obtain the id and enable the ones that are present
                for (int i = 0; i < symValues.Count; i++)
                {
                    SymmetryValue symValue = symValues[i];
                    // The symmetry value is turned into the signal function that, together with
                    // the input, identifies the vector in the list.
                    PQUAnalogSignalFunction symmFunction = SymmetryVector.ConvertSymmetryValueToFunction(symValue);
                    for (int j = 0; j < inputs.Count; ++j)
                    {
                        PQUInput input = inputs[j];
                        // Each value is queried under its own input; only SymmetryRatio is always
                        // looked up under the SymmetryRatio input.
                        string amplitudeId = this.clientInfo.GetSymmetryId(symValue, bAmplitude: true, input: symValue == SymmetryValue.SymmetryRatio ? PQUInput.SymmetryRatio : input);
                        string phaseId = this.clientInfo.GetSymmetryId(symValue, bAmplitude: false, input: symValue == SymmetryValue.SymmetryRatio ? PQUInput.SymmetryRatio : input);

                        // Always creates when absent, so after the loops the list holds a vector
                        // for every pair of symmetry value and input.
                        Vector vector = GetOrCreateSymmetryVector(symmetryVectors, input, symmFunction);

                        if (vector != null)
                        {
                            // Both ids must be present; if either one is missing both are blanked,
                            // so a vector never carries an amplitude without its phase.
                            bool validIds = !string.IsNullOrEmpty(amplitudeId) && !string.IsNullOrEmpty(phaseId);
                            vector.AmplitudeId = validIds ? amplitudeId : string.Empty; vector.PhaseId = validIds ? phaseId : string.Empty;
                        }

                    }
                }
                // Orders the list by SymmetryVector's own comparison after new entries were
                // appended.
                symmetryVectors.Sort();
            }
        }

        internal SymmetryVector GetSymmetryVector(List<SymmetryVector> symmetryVectors, PQUInput input, PQUAnalogSignalFunction function)
        {
            foreach (SymmetryVector s in symmetryVectors)
            {
                if (s.Input == input && s.Function == function)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a SymmetryVector with the given input and function.
        /// If none is found, a new SymmetryVector is created with this particular input and function, and added to the given list.
        /// </summary>
        internal Vector GetOrCreateSymmetryVector(List<SymmetryVector> symmetryVectors, PQUInput input, PQUAnalogSignalFunction symmetryFunction)
        {
            //Try to find existing vector
            SymmetryVector v = GetSymmetryVector(symmetryVectors, input, symmetryFunction);
            if (v != null)
                return v;

            //Create a new vector
            v = new SymmetryVector(gridManager, symmetryFunction, input, false);
            v.Enabled = true;
            symmetryVectors.Add(v);

            return v;
        }

        internal override void UpdateSingleValues(Dictionary<PQUInput, List<SingleValue>> singleValues)
        {
            // Add the symmetry input.
            if (singleValues.Count == 0)
            {
                // The SymmetryRatio key is added only when the dictionary is empty, and the
                // indexer lookup further down requires that key.
                singleValues.Add(PQUInput.SymmetryRatio, new List<SingleValue>());
            }

            if (this.clientInfo != null && clientInfo.IsValid && info != null)
            {
                var gridType = info.GetGridInfo().GridType;
                List<PQUAnalogSignalFunction> singleValueFunctions = new List<PQUAnalogSignalFunction>();
                singleValueFunctions.Add(PQUAnalogSignalFunction.NegativePhaseSequenceRatio);
                singleValueFunctions.Add(PQUAnalogSignalFunction.ZeroPhaseSequenceRatio);


                // The list comes straight from the dictionary, so values created below are stored
                // in it directly.
                List<SingleValue> symValues = singleValues[PQUInput.SymmetryRatio];

                // For each input enable the ones that are present
                for (int j = 0; j < singleValueFunctions.Count; ++j)
                {
                    PQUAnalogSignalFunction singleValueFunction = singleValueFunctions[j];
                    // GetSymmetryRatioId gets true for the negative sequence ratio and false for
                    // the zero sequence ratio.
                    bool isNegative = singleValueFunction == PQUAnalogSignalFunction.NegativePhaseSequenceRatio;
                    string valueId = this.clientInfo.GetSymmetryRatioId(isNegative);

                    // Created whether or not an id exists, so both single values are present after
                    // any valid update; a missing id only leaves Id blank.
                    var singleValue = GetOrCreateSingleValue(symValues, PQUInput.SymmetryRatio, singleValueFunction);

                    if (singleValue != null)
                    {
                        bool validIds = !string.IsNullOrEmpty(valueId);
                        singleValue.Id = validIds ? valueId : string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the input key is absent or its list has no value with that function;
        /// Find returns the first match.
        /// </summary>
        internal SingleValue GetSingleValue(Dictionary<PQUInput, List<SingleValue>> singleValues, PQUInput input, PQUAnalogSignalFunction function)
        {
            List<SingleValue> singleValueList;
            if (singleValues.TryGetValue(input, out singleValueList))
            {
                SingleValue value = singleValueList.Find(x => x.Function == function);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches by both input and function before creating; a new value is enabled and appended
        /// to the given list.
        /// </summary>
        private SingleValue GetOrCreateSingleValue(List<SingleValue> singleValues, PQUInput input, PQUAnalogSignalFunction function)
        {
            SingleValue symmValue = null;

            for (int j = 0; j < singleValues.Count; ++j)
            {
                if (singleValues[j].Input == input && singleValues[j].Function == function)
                {
                    return singleValues[j];
                }
            }

            symmValue = new SingleValue(gridManager, function, input, false);
            symmValue.Enabled = true;
            singleValues.Add(symmValue);

            return symmValue;
        }

        internal override void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            // Only the module id is written, through the settings object.
            pquSettings.SaveToXml(xmlOut);
        }

        internal override void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            // Replaces the settings object with a newly loaded one; clientInfo and info are not
            // refreshed here, so RefreshClientInfo must follow before the new id takes effect.
            pquSettings = PQUSettings.LoadFromXml(xmlIn);
        }
    }
}
