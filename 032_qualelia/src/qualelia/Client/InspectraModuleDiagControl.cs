/*
 * Shows Inspectra diagnostics for one module in an extra tab of the inherited inner tab control
 * and keeps that tab filled with data from the diagnose provider. The constructor builds the tab
 * and places the multi-object control in it. UpdateDiagram fetches the profile and signal data
 * through DoCommandEx, stores them as m_diagnoseResult and passes them to that control.
 * HandleDiagnoseData later turns incoming band results into event items for the band events
 * control, but only while m_diagnoseResult is set, so an UpdateDiagram that returns a non-null
 * result must come first. The remaining overrides keep the hosted control in step with module
 * updates, clearing, tab reordering, edits and property changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using cytaRio;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Generic;
using cytaRio.Shared.Gui.Inspectra;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Inspectra.Controls.Grid;
using cytaRioDriver;
using qualelia.ViewInterfaces;
using qualelia.Logging;
using qualelia.View.FFT;
using qualelia.FFT.Managed;
using qualelia;
using qualelia.IoConfiguration;
using System.Collections;
using cytaRio.Shared.Gui.Properties;
using System.Resources;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Inspectra.EventBand;

namespace qualelia.Client
{
    /// <summary>
    /// Relies on DiagnoseTabPageControlBase for moduleObject, innerTabControl, propertyGrid,
    /// diagSettingsControl and requestTypeDiagnose, which this class reads but never assigns.
    /// </summary>
    class InspectraModuleDiagControl : DiagnoseTabPageControlBase
    {
        private InspectraDiagnoslSignalsControl m_signalsTable;

        protected InspectraDiagnoseMultiObjectsControl diagnosticsMultiControl;
        protected Crownwood.DotNetMagic.Controls.TabPage tabDiagnostics;
        /// <summary>
        /// Last result built by UpdateDiagram. It is null before the first fetch and after a fetch
        /// that returned no result, and HandleDiagnoseData skips all band work while it is null.
        /// </summary>
        protected DiagnoseResult m_diagnoseResult;

        public InspectraModuleDiagControl()
        {
            // Hooks the inherited settings control's encoder button so it asks
            // GetEncoderSettingsControl for the type to use.
            diagSettingsControl.EncoderSettingsBtnFunc += GetEncoderSettingsControl;

            InitTab();

            InitComponent();

            tabDiagnostics.ImageIndex = 176;
        }

        /// <summary>
        /// Ignores its argument and always returns the analog-signal grid interface type, so every
        /// encoder settings request resolves to that type.
        /// </summary>
        private Type GetEncoderSettingsControl(object d)
        {
            return typeof(IInspectraSignalGridAnalogSignal);
        }

        /// <summary>
        /// Creates the child controls and adds the diagnostics tab. The property setup sits between
        /// SuspendLayout and ResumeLayout(false) so no layout pass runs on half-configured
        /// controls.
        /// </summary>
        private void InitTab()
        {
            m_signalsTable = new InspectraDiagnoslSignalsControl();
            diagnosticsMultiControl = new InspectraDiagnoseMultiObjectsControl(this);
            tabDiagnostics = new Crownwood.DotNetMagic.Controls.TabPage();

            innerTabControl.SuspendLayout();
            this.m_signalsTable.SuspendLayout();
            tabDiagnostics.SuspendLayout();
            this.SuspendLayout();

            //
            // innerTabControl
            //
            innerTabControl.TabPages.AddRange(
                  new Crownwood.DotNetMagic.Controls.TabPage[] { tabDiagnostics });

            // 
            // diagnosticsMultiControl
            // 
            this.diagnosticsMultiControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagnosticsMultiControl.Location = new System.Drawing.Point(0, 0);
            this.diagnosticsMultiControl.Name = "diagnosticsMultiControl";
            this.diagnosticsMultiControl.Size = new System.Drawing.Size(706, 516);
            this.diagnosticsMultiControl.TabIndex = 0;
            // 
            // tabDiagnostics
            // 
            tabDiagnostics.Controls.Add(this.diagnosticsMultiControl);
            tabDiagnostics.InactiveBackColor = System.Drawing.Color.Empty;
            tabDiagnostics.InactiveTextBackColor = System.Drawing.Color.Empty;
            tabDiagnostics.InactiveTextColor = System.Drawing.Color.Empty;
            tabDiagnostics.Location = new System.Drawing.Point(0, 24);
            tabDiagnostics.Name = "tabDiagnostics";
            tabDiagnostics.SelectBackColor = System.Drawing.Color.Empty;
            tabDiagnostics.Selected = false;
            tabDiagnostics.SelectTextBackColor = System.Drawing.Color.Empty;
            tabDiagnostics.SelectTextColor = System.Drawing.Color.Empty;
            tabDiagnostics.Size = new System.Drawing.Size(706, 516);
            tabDiagnostics.TabIndex = 5;
            // The tab title comes from the resources, so it follows the resource culture.
            tabDiagnostics.Title = IOManagerResources.tabDiagnostics;
            tabDiagnostics.ToolTip = "Page";
            //
            // DiagWhatControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            // Passing false resumes layout without forcing an immediate pass. Only m_signalsTable
            // gets an explicit PerformLayout.
            innerTabControl.ResumeLayout(false);
            this.m_signalsTable.ResumeLayout(false);
            this.m_signalsTable.PerformLayout();
            tabDiagnostics.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Asks the provider for this module's Inspectra diagnose result as an object array and
        /// unpacks it by fixed position into a new DiagnoseResult, which is then handed to the
        /// hosted control.
        /// </summary>
        public override void UpdateDiagram(IDiagnoseProvider diagProvider)
        {
            // With no module bound, or with a removed module, nothing is fetched and the base
            // update is skipped as well.
            if (moduleObject == null || moduleObject.IsRemoved())
                return;

            // Only IDiagnoseProvider3 offers DoCommandEx. For other providers nothing is fetched,
            // but requests are still cleared and the base update still runs.
            IDiagnoseProvider3 diag = diagProvider as IDiagnoseProvider3;
            try
            {
                if (diag != null)
                {
                    object[] result = diag.DoCommandEx(DiagCommandType.UpdateInspectraDiagnoseResult,
                        moduleObject.ModuleNr) as object[];

                    if (result != null)
                    {
                        m_diagnoseResult = new DiagnoseResult();
                        // Slot 0 holds the spectrum profile as XML text. The document's first
                        // child node is passed to LoadFromXml.
                        string xml = result[0] as string;
                        m_diagnoseResult.Profile = new InspectraSpectrumProfile();

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(xml);

                        XmlNode topNode = xmlDoc.FirstChild;
                        m_diagnoseResult.Profile.LoadFromXml(topNode);

                        // The casts depend on the provider's slot order. Slots 1 and 2 hold the
                        // event and test signal ids, 3 and 4 the int-keyed analog signal functions
                        // and error-relevant information, 8 and 9 the compilation error and error
                        // XML, 10 the average markers, 11 the event result Guid and 12 the unit
                        // vector band names. A slot holding another type throws
                        // InvalidCastException.
                        m_diagnoseResult.EventSignalId = (SignalId)result[1];
                        m_diagnoseResult.TestSignalId = (SignalId)result[2];

                        Dictionary<int, List<InspectraAnalogSignalFunction>> analogSignalFunctions
                            = (Dictionary<int, List<InspectraAnalogSignalFunction>>)result[3];

                        Dictionary<int, List<int>> errorRelevantInfo
                              = (Dictionary<int, List<int>>)result[4];

                        m_diagnoseResult.AnalogSignalFunctions = analogSignalFunctions;

                        m_diagnoseResult.ErrorRelevantInformation = errorRelevantInfo;

                        m_diagnoseResult.CompilationErrorAsXml = (string)result[8];
                        m_diagnoseResult.ErrorAsXml = (string)result[9];

                        m_diagnoseResult.AverageMarkerInfo
                            = (Dictionary<int, List<CInspectraMarker>>)result[10];

                        m_diagnoseResult.EventResultGuid = (Guid)result[11];

                        m_diagnoseResult.BandNamesUnitvector = (Dictionary<int, string>)result[12];

                        // The hosted control receives the result only after every slot has been
                        // read.
                        diagnosticsMultiControl.SetDiagnoseResult(m_diagnoseResult);
                    }
                    else
                    {
                        // A null answer clears the result, so HandleDiagnoseData skips band
                        // updates until the next successful fetch.
                        m_diagnoseResult = null;
                    }
                }
                // Pending requests are cleared whether or not a result came back.
                diagProvider.ClearRequests();
            }
            catch (Exception)
            {
            }
            // Reached even when the try block caught an exception, because the catch does nothing
            // and falls through.
            base.UpdateDiagram(diagProvider);
        }

        /// <summary>
        /// moduleObject must be set, because its ModuleNr becomes the request Id. The Offset is
        /// fixed at 0.
        /// </summary>
        public override DiagnoseRequest GetDiagnoseRequest()
        {
            return new DiagnoseRequest()
            {
                Id = moduleObject.ModuleNr,
                Offset = 0,
                RequestType = DiagnoseRequestType.InspectraDiagnose,
            };
        }

        /// <summary>
        /// Builds time information and band event items from the first sub-object of the first
        /// diagnose object, then passes the band items to the band events control. Data for any
        /// other request type returns at once.
        /// </summary>
        public override void HandleDiagnoseData(string xml, int requestType, object[] objects)
        {
            try
            {
                if (requestType != requestTypeDiagnose)
                    return;

                List<InspectraBandEventsItem> bandEventsToUpdate = new List<InspectraBandEventsItem>();
                List<BandInformation> spectrumsToUpdate = new List<BandInformation>();
                List<UnitvectorEventsItem> unitvectorsToUpdate = new List<UnitvectorEventsItem>();
                List<TimeInformation> timeInformations = new List<TimeInformation>();

                if (objects != null && objects[0] != null)
                {
                    InspectraModuleObject inspectraModule = this.moduleObject as InspectraModuleObject;

                    InspectraDiagnoseObject inspectraDiagnoseObject = objects[0] as InspectraDiagnoseObject;
                    if (inspectraDiagnoseObject == null)
                    {
                        qualeliaLogger.DebugFormat("Inspectra diagnose object is null, stack trace = {0}",
                                Environment.StackTrace);
                    }

                    // Processing continues only when sub-object 0 exists and carries an FFT
                    // result. Any further sub-objects are never read.
                    if (inspectraDiagnoseObject.SubDiagnoseObjects != null && inspectraDiagnoseObject.SubDiagnoseObjects.Count > 0
                        && inspectraDiagnoseObject.SubDiagnoseObjects[0] != null && inspectraDiagnoseObject.SubDiagnoseObjects[0].FFTResult != null)
                    {
                        InspectraSubDiagnoseObject inspectraSubDiagnoseObject = inspectraDiagnoseObject.SubDiagnoseObjects[0];

                        if (inspectraSubDiagnoseObject.FFTResult != null)
                        {
                            qualeliaLogger.DebugFormat("FFT result received for diagnose for module number " + inspectraModule.ModuleNr.ToString());
                        }
                        // With per-input time parameters, each input becomes one TimeInformation
                        // holding its statistic values and active flags. Inputs without sample
                        // data are dropped.
                        if (inspectraSubDiagnoseObject.InputWithTimeParameters != null)
                        {
                            foreach (CInputWithTimeParameters input in inspectraSubDiagnoseObject.InputWithTimeParameters)
                            {
                                TimeInformation timeInfo = new TimeInformation();

                                timeInfo.inputForFFT = input.Input;
                                timeInfo.average = input.InputSignalAverage;

                                timeInfo.averageActive = input.InputSignalAverageActive;

                                timeInfo.min = input.InputSignalMinimum;
                                timeInfo.minActive = input.InputSignalMinimumActive;

                                timeInfo.max = input.InputSignalMaximum;
                                timeInfo.maxActive = input.InputSignalMaximumActive;

                                timeInfo.rms = input.InputSignalRMS;
                                timeInfo.rmsActive = input.InputSignalRMSActive;

                                timeInfo.crest = input.InputSignalCrest;
                                timeInfo.crestActive = input.InputSignalCrestActive;

                                if (timeInfo.inputForFFT != null)
                                {
                                    timeInformations.Add(timeInfo);
                                }
                            }
                        }
                        else
                        {
                            // Without time parameters, one zero-filled buffer of NumberOfSamples
                            // is made per average, with every statistic inactive. For example,
                            // NumberOfAverages 3 and NumberOfSamples 1024 give three arrays of
                            // 1024 zeros.
                            for (int u = 0; u < inspectraSubDiagnoseObject.NumberOfAverages; u++)
                            {
                                TimeInformation timeInfo = new TimeInformation();

                                timeInfo.inputForFFT = new double[inspectraSubDiagnoseObject.NumberOfSamples];
                                timeInfo.averageActive = false;
                                timeInfo.minActive = false;
                                timeInfo.maxActive = false;
                                timeInfo.rmsActive = false;
                                timeInfo.crestActive = false;

                                if (timeInfo.inputForFFT != null)
                                {
                                    timeInformations.Add(timeInfo);
                                }
                            }
                        }

                        // Band events are built only for an enabled Inspectra module that has a
                        // profile loaded by UpdateDiagram and band results present.
                        if (requestTypeDiagnose == requestType && inspectraModule != null && inspectraModule.Enabled
                            && inspectraDiagnoseObject != null && m_diagnoseResult != null
                            && inspectraSubDiagnoseObject.BandResults != null)
                        {
                            qualeliaLogger.DebugFormat("FFT band result received for diagnose for module number " + inspectraModule.ModuleNr.ToString());
                            // The profile's used bands supply the band names. A band result whose
                            // number matches no used band is skipped.
                            List<CInspectraBand> m_usedBands = this.m_diagnoseResult.Profile.GetUsedBands();


                            foreach (InspectraBandResult bandResult in inspectraSubDiagnoseObject.BandResults)
                            {
                                int bandNumber = bandResult.BandNumber;
                                CInspectraBand currentBand = GetInspectraBand(m_usedBands, bandNumber);

                                if (bandResult != null && currentBand != null)
                                {
                                    InspectraBandEventsItem bandEvents = new InspectraBandEventsItem();
                                    bandEvents.BandNumber = bandNumber;
                                    bandEvents.FirstCalculationReady = inspectraSubDiagnoseObject.FirstCalculationReady;
                                    bandEvents.Valid = true;
                                    bandEvents.BandName = currentBand.BandName;
                                    bandEvents.PeakActive = bandResult.PeakActive;
                                    // Peak, peak frequency and RMS are copied only when their
                                    // active flag is set, so inactive values keep the item's
                                    // defaults.
                                    if (bandEvents.PeakActive)
                                    {
                                        bandEvents.PeakValue = bandResult.Peak;
                                    }
                                    bandEvents.PeakFreqActive = bandResult.PeakFreqActive;
                                    if (bandEvents.PeakFreqActive)
                                    {
                                        bandEvents.PeakFreqValue = bandResult.PeakFreq;
                                    }
                                    bandEvents.RMSActive = bandResult.RMSActive;
                                    if (bandEvents.RMSActive)
                                    {
                                        bandEvents.RMSValue = bandResult.RMS;
                                    }
                                    bandEvents.LowerFreq = bandResult.Lower;
                                    bandEvents.UpperFreq = bandResult.Upper;

                                    // If the band result does not implement
                                    // IResultEnableCalculations, the third argument is false.
                                    BandInformation bandInfo = BandInformation.Create(bandResult,
                                        GetBandName(m_usedBands, bandResult.BandNumber),
                                        (bandResult as IResultEnableCalculations)?.NoResultAndNotHoldingValues ?? false);

                                    spectrumsToUpdate.Add(bandInfo);

                                    // Every band always gets four event slots, numbered 0 to 3. A
                                    // missing event gives Default status with limit, dead band and
                                    // time 0. For example, with only events 0 and 2 present, slots
                                    // 1 and 3 read Default, 0, 0, 0.
                                    int numberOfEvents = 4;
                                    List<EventResult> eventResults = bandResult.EventResults;
                                    List<BandEventStatus> eventStatus = new List<BandEventStatus>();
                                    List<double> limits = new List<double>();
                                    List<double> deadBands = new List<double>();
                                    List<double> times = new List<double>();

                                    for (int i = 0; i < numberOfEvents; i++)
                                    {
                                        EventResult result = GetResultEvent(eventResults, i);

                                        // A present event maps its boolean Value to EventValueTrue
                                        // or EventValueFalse.
                                        BandEventStatus eventStat =
                                            result != null
                                            ? (result.Value ? BandEventStatus.EventValueTrue : BandEventStatus.EventValueFalse)
                                            : BandEventStatus.Default;

                                        eventStatus.Add(eventStat);
                                        limits.Add(result != null ? result.Limit : 0.0);
                                        deadBands.Add(result != null ? result.DeadBand : 0.0);
                                        times.Add(result != null ? result.Time : 0);
                                    }
                                    bandEvents.StatusBandEvents = eventStatus;
                                    bandEvents.EventsDeadbands = deadBands;
                                    bandEvents.EventsLimits = limits;
                                    bandEvents.EventsTimes = times;
                                    bandEventsToUpdate.Add(bandEvents);
                                }
                            }
                        }
                        // Runs whenever a result is loaded. When the module is disabled or no band
                        // matched, the list passed is empty.
                        if (m_diagnoseResult != null)
                        {
                            this.diagnosticsMultiControl.BandEventsControl.UpdateBands(bandEventsToUpdate, unitvectorsToUpdate);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while unpacking is only logged at debug level, so the band display
                // keeps its previous state.
                qualeliaLogger.DebugFormat("Exception in HandleDiagnoseData of inspectra module control: message = {0}   Stack trace {1}",
                    e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns an empty string when no used band has the given number.
        /// </summary>
        private string GetBandName(List<CInspectraBand> usedBandSettings, int bandNumber)
        {
            CInspectraBand band = GetInspectraBand(usedBandSettings, bandNumber);
            if (band == null)
                return string.Empty;

            return band.BandName;
        }

        /// <summary>
        /// Linear search that returns the first used band whose Number matches, or null if none
        /// does.
        /// </summary>
        private CInspectraBand GetInspectraBand(List<CInspectraBand> usedBandSettings, int bandNumber)
        {
            foreach (CInspectraBand inspectraBand in usedBandSettings)
            {
                if (inspectraBand.Number == bandNumber)
                {
                    return inspectraBand;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first event with the given number, or null. Later events with the same
        /// number are never seen.
        /// </summary>
        private EventResult GetResultEvent(List<EventResult> eventResults, int eventNumber)
        {
            foreach (EventResult result in eventResults)
            {
                if (result.EventNumber == eventNumber)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// After the base update, the band events control is rebound to the module, but only when
        /// the module is an InspectraModuleObject.
        /// </summary>
        protected override void updateModuleControl()
        {
            base.updateModuleControl();

            if (this.moduleObject is InspectraModuleObject)
                diagnosticsMultiControl.BandEventsControl.UpdateModule(this, (InspectraModuleObject)this.moduleObject);
        }

        protected override void clearModuleControl()
        {
            base.clearModuleControl();
            // The band events control is cleaned up after the base has cleared its own state.
            diagnosticsMultiControl.BandEventsControl.CleanupModuleControl();
        }

        //only call from GUI
        protected override void reorderTab(int tabIndex)
        {
            // Moves the diagnostics tab to tabIndex when it sits elsewhere, removing it first so
            // it never appears twice. For example, a tab at index 1 with tabIndex 3 is removed and
            // then inserted at 3 in the shortened list.
            base.reorderTab(tabIndex);

            if (this.innerTabControl.TabPages.IndexOf(this.tabDiagnostics) != tabIndex)
            {
                if (innerTabControl.TabPages.Contains(tabDiagnostics))
                {
                    this.innerTabControl.TabPages.Remove(tabDiagnostics);
                }
                this.innerTabControl.TabPages.Insert(tabIndex, tabDiagnostics);
            }
            tabIndex++;
        }

        protected override void EditReceivedSignal()
        {
            base.EditReceivedSignal();
            // The hosted signal list is refreshed after the base has handled the received signal.
            this.diagnosticsMultiControl.RefreshSignals();
        }

        protected override void HandleAfterEdit()
        {
            base.HandleAfterEdit();
            // Changed signals are saved only for an Inspectra module object, and only after the
            // base edit handling.
            if (this.moduleObject is InspectraModuleObject)
                this.diagnosticsMultiControl.SaveChangedSignals();
        }

        /// <summary>
        /// For an Inspectra module object, a change to NominalSpeed, NumberOfPolePairs or
        /// CurrentSignal refreshes the grid. A change to SpeedSignal re-checks parsing and re-adds
        /// the module signals. Both groups then refresh the hosted signals, while any other
        /// property returns before that.
        /// </summary>
        protected override void propertiesValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.propertiesValueChanged(s, e);

            InspectraModuleObjectBase obj = this.propertyGrid.SelectedObject as InspectraModuleObjectBase;

            if (obj == null)
                return;

            String propertyName = e.ChangedItem.PropertyDescriptor.Name;
            switch (propertyName)
            {
                case "NominalSpeed":
                case "NumberOfPolePairs":
                case "CurrentSignal":

                    if (obj != null)
                        this.propertyGrid.Refresh();
                    break;

                case "SpeedSignal":

                    if (obj != null)
                    {
                        // Parsing is checked before the signals are re-added.
                        obj.CheckIfParsingRequired();
                        ReAddModuleSignals();
                    }
                    break;

                default:
                    return;
            }
            //handle these cases, too
            this.diagnosticsMultiControl.RefreshSignals();
        }
    }
}
