/*
 * Configures an Inspectra capture module in a WinForms control. It adds a linked-modules tab page
 * and a diagnostics tab page to the inherited configMainSession tab control, and builds two link
 * captions that open the band-settings and calculation-settings forms. ReceiveExpressDiagData
 * unpacks an object array from the diagnose provider into an EditedInspectraProfile and passes it
 * to the diagnostics control. HandleDiagnoseData matches band and marker results against that
 * profile by number and passes the matches to the spectrum view. The inherited link, unlink,
 * set-module, tab, link-click and property-change hooks first call the base and then forward to
 * the child controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualelia.Logging;
using qualelia.FFT.Managed;
using qualelia.View.FFT;

namespace qualelia.Client
{
	internal class InspectraExportOptionsControl : IOManagerControlBase
	{
        protected LinkLabel configureBandSettingsLink2;
        private IOManagerControlBase.linkCaption configureBandSettingsPanelCaption;
        protected LinkLabel configureCalculationSettingsLink;
        /// <summary>
        /// Caption panel around configureCalculationSettingsLink; doTestRun shows it only when the
        /// module returns a profile.
        /// </summary>
        private IOManagerControlBase.linkCaption configureCalculationsBandSettingsPanelCaption;
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageLinkedModules;
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageDiagnostics;
        protected InspectraLinkedModulesControl inspectraLinkedModulesControl;
        protected InspectraDiagnosticsControlExAdv inspectraDiagnosticsControl;
        /// <summary>
        /// Shared state between the two diagnostics paths. ReceiveExpressDiagData replaces it, or
        /// sets it to null when the server returns no array, and HandleDiagnoseData only matches
        /// results and updates the spectrum view while it is non-null.
        /// </summary>
        protected EditedInspectraProfile _editedInspectraProfile;

        public InspectraExportOptionsControl()
		{
			// Must run before the ImageIndex assignments, because it creates the two tab pages
			// they set.
			InitializeComponent();
			
			tabPageDiagnostics.ImageIndex = 176;
			tabPageLinkedModules.ImageIndex = 186;
        }


        /// <summary>
        /// Creates the child controls, appends the linked-modules page and then the diagnostics
        /// page to the inherited configMainSession, and wires each link's LinkClicked to its
        /// handler. Layout stays suspended until every property is set, and is then resumed without
        /// an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.configureBandSettingsPanelCaption = new IOManagerControlBase.linkCaption();
            this.configureBandSettingsLink2 = new System.Windows.Forms.LinkLabel();
            this.inspectraDiagnosticsControl = new InspectraDiagnosticsControlExAdv(this);
            this.inspectraLinkedModulesControl = new InspectraLinkedModulesControl();
            this.configureCalculationsBandSettingsPanelCaption = new IOManagerControlBase.linkCaption();
            this.configureCalculationSettingsLink = new System.Windows.Forms.LinkLabel();
            this.tabPageDiagnostics = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabPageLinkedModules = new Crownwood.DotNetMagic.Controls.TabPage();
            this.configMainSession.SuspendLayout();
            this.configureBandSettingsPanelCaption.SuspendLayout();
            this.configureCalculationsBandSettingsPanelCaption.SuspendLayout();
            this.tabPageDiagnostics.SuspendLayout();
            this.SuspendLayout();
            // 
            // configMainSession
            // 
            this.configMainSession.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabPageLinkedModules,
            this.tabPageDiagnostics});
            // 
            // configureBandSettingsPanelCaption
            // 
            this.configureBandSettingsPanelCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.configureBandSettingsPanelCaption.LineColor = System.Drawing.SystemColors.ControlDark;
            this.configureBandSettingsPanelCaption.Controls.Add(this.configureBandSettingsLink2);
            this.configureBandSettingsPanelCaption.Location = new System.Drawing.Point(16, 474);
            this.configureBandSettingsPanelCaption.Name = "bandSettingsPanel";
            this.configureBandSettingsPanelCaption.Size = new System.Drawing.Size(338, 32);
            this.configureBandSettingsPanelCaption.TabIndex = 0;
            // 
            // configureBandSettingsLink2
            // 
            this.configureBandSettingsLink2.AutoSize = true;
            this.configureBandSettingsLink2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.configureBandSettingsLink2.LinkArea = new System.Windows.Forms.LinkArea(0, 50);
            this.configureBandSettingsLink2.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.configureBandSettingsLink2.Location = new System.Drawing.Point(5, 8);
            this.configureBandSettingsLink2.Name = "configureBandSettingsLabel";
            this.configureBandSettingsLink2.Size = new System.Drawing.Size(233, 13);
            this.configureBandSettingsLink2.TabIndex = 0;
            this.configureBandSettingsLink2.TabStop = true;
            this.configureBandSettingsLink2.Text = "Configure the band settings of the current profile";
            this.configureBandSettingsLink2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.onConfigureBandSettingsChanged);
            // 
            // inspectraDiagnosticsControl
            // 
            this.inspectraDiagnosticsControl.Dock = DockStyle.Fill;
            this.inspectraDiagnosticsControl.Location = new System.Drawing.Point(0, 0);
            this.inspectraDiagnosticsControl.Name = "diagnosticsMultiControl";
            this.inspectraDiagnosticsControl.Size = new System.Drawing.Size(706, 516);
            this.inspectraDiagnosticsControl.TabIndex = 0;
            // 
            // configureCalculationsBandSettingsPanelCaption
            // 
            this.configureCalculationsBandSettingsPanelCaption.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.configureCalculationsBandSettingsPanelCaption.BackColor = System.Drawing.SystemColors.Control;
            this.configureCalculationsBandSettingsPanelCaption.LineColor = System.Drawing.SystemColors.ControlDark;
            this.configureCalculationsBandSettingsPanelCaption.Controls.Add(this.configureCalculationSettingsLink);
            this.configureCalculationsBandSettingsPanelCaption.Location = new System.Drawing.Point(16, 474);
            this.configureCalculationsBandSettingsPanelCaption.Name = "configureCalculationsPanel";
            this.configureCalculationsBandSettingsPanelCaption.Size = new System.Drawing.Size(338, 32);
            this.configureCalculationsBandSettingsPanelCaption.TabIndex = 0;
            // 
            // configureCalculationSettingsLink
            // 
            this.configureCalculationSettingsLink.AutoSize = true;
            this.configureCalculationSettingsLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.configureCalculationSettingsLink.LinkArea = new System.Windows.Forms.LinkArea(0, 60);
            this.configureCalculationSettingsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.configureCalculationSettingsLink.Location = new System.Drawing.Point(5, 8);
            this.configureCalculationSettingsLink.Name = "editCalculationsLabel";
            this.configureCalculationSettingsLink.Size = new System.Drawing.Size(274, 17);
            this.configureCalculationSettingsLink.TabIndex = 0;
            this.configureCalculationSettingsLink.TabStop = true;
            this.configureCalculationSettingsLink.Text = "Configure the calculation settings of the current profile";
            this.configureCalculationSettingsLink.UseCompatibleTextRendering = true;
            this.configureCalculationSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.onEditCalculationSettings);
            // 
            // inspectraLinkedModulesControl
            // 
            this.inspectraLinkedModulesControl.Dock = DockStyle.Fill;
            this.inspectraLinkedModulesControl.Location = new System.Drawing.Point(0, 0);
            this.inspectraLinkedModulesControl.Name = "linkedModulesControl";
            this.inspectraLinkedModulesControl.Size = new System.Drawing.Size(706, 516);
            this.inspectraLinkedModulesControl.TabIndex = 0;
            // 
            // tabPageDiagnostics
            // 
            this.tabPageDiagnostics.Controls.Add(this.inspectraDiagnosticsControl);
            this.tabPageDiagnostics.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.Location = new System.Drawing.Point(0, 24);
            this.tabPageDiagnostics.Name = "tabDiagnostics";
            this.tabPageDiagnostics.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.Selected = false;
            this.tabPageDiagnostics.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageDiagnostics.Size = new System.Drawing.Size(706, 516);
            this.tabPageDiagnostics.TabIndex = 5;
            this.tabPageDiagnostics.Title = IOManagerResources.strDiagnostics;
            this.tabPageDiagnostics.ToolTip = "Page";
            // 
            // tabPageLinkedModules
            // 
            this.tabPageLinkedModules.Controls.Add(this.inspectraLinkedModulesControl);
            this.tabPageLinkedModules.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.Location = new System.Drawing.Point(0, 24);
            this.tabPageLinkedModules.Name = "tabLinkedModules";
            this.tabPageLinkedModules.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.SelectTextColor = System.Drawing.Color.Empty;
            this.tabPageLinkedModules.Size = new System.Drawing.Size(706, 516);
            this.tabPageLinkedModules.TabIndex = 4;
            this.tabPageLinkedModules.Title = IOManagerResources.strLinkedModules;
            this.tabPageLinkedModules.ToolTip = "Page";
            // 
            // InspectraExportOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.configMainSession.ResumeLayout(false);
            this.configureBandSettingsPanelCaption.ResumeLayout(false);
            this.configureBandSettingsPanelCaption.PerformLayout();
            this.configureCalculationsBandSettingsPanelCaption.ResumeLayout(false);
            this.configureCalculationsBandSettingsPanelCaption.PerformLayout();
            this.tabPageDiagnostics.ResumeLayout(false);
            this.tabPageLinkedModules.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Does nothing, not even the base call, when there is no module or it is disposed. The
        /// spectrum data is fetched only from providers that implement IDiagnoseProvider3; other
        /// providers go straight to ClearRequests and the base call.
        /// </summary>
        public override void ReceiveExpressDiagData(IDiagnoseProvider diagnoseProvider)
        {
            if (_module == null || _module.IsDisposed())
                return;
            IDiagnoseProvider3 diagnoseProvider3 = diagnoseProvider as IDiagnoseProvider3;
            // Any exception here, such as malformed XML or a cast that does not match the array
            // contents, lands in the empty catch. ClearRequests is then not reached, but
            // base.ReceiveExpressDiagData still runs.
            try
            {
                if (null != diagnoseProvider3)
                {
                    // get the data
                    object[] data = diagnoseProvider3.DoCommandEx(DiagCommandType.Inspectra_Config_Spectrum_Data, _module.ModuleNr) as object[];
                    // Array layout by index: 0 profile XML, 1 and 2 signal ids, 3 analog
                    // functions, 4 their connections, 5 to 7 integers, 8 and 9 offset file names,
                    // 10 markers, 11 session Guid, 12 offset text per marker value.
                    if (data != null)
                    {
                        // A new profile object is created on each call, so no state carries over
                        // from the previous response.
                        _editedInspectraProfile = new EditedInspectraProfile();
                        // first string is the xml from the profile
                        string xmlFromServer = data[0] as string;
                        _editedInspectraProfile.Profile = new InspectraSpectrumProfile();
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xmlFromServer);
                        // LoadFromXml is given FirstChild, so the profile element must be the
                        // first node of the string; a leading XML declaration or comment would
                        // become FirstChild instead.
                        XmlNode node = doc.FirstChild;
                        _editedInspectraProfile.Profile.LoadFromXml(node);

                        // remaining params are the last edited output signals, the analog signal functions and their connections
                        _editedInspectraProfile.LastEditedBandLimitOutputSignal = (SignalId)data[1];
                        _editedInspectraProfile.LastEditedOutputSignal = (SignalId)data[2];
                        var analogFuctions = (Dictionary<int, List<InspectraAnalogSignalFunction>>)data[3];
                        var analogFunctionsConnections = (Dictionary<int, List<int>>)data[4];
                        _editedInspectraProfile.Functions = analogFuctions;
                        _editedInspectraProfile.FunctionConnections = analogFunctionsConnections;
                        // Unboxing with (int) needs a boxed Int32 exactly; a boxed long or short
                        // would throw InvalidCastException and end in the catch.
                        int offsetNrOfLines = (int)data[5];
                        int nPastScans = (int)data[6];
                        int offsetState = (int)data[7];
                        _editedInspectraProfile.OffsetFile = (string)data[8];
                        _editedInspectraProfile.RealNameOffsetFile = (string)data[9];
                        _editedInspectraProfile.Markers = (Dictionary<int, List<CInspectraMarker>>)data[10];
                        _editedInspectraProfile.SessionGuid = (Guid)data[11];
                        _editedInspectraProfile.OffsetForEachMarkerValue = (Dictionary<int, string>)data[12];

                        this.inspectraDiagnosticsControl.SetEditedProfile(_editedInspectraProfile);
                    }
                    else
                    {
                        // Without a profile, HandleDiagnoseData stops matching results and stops
                        // updating the spectrum view until a later response brings data.
                        _editedInspectraProfile = null;
                    }
                }
                diagnoseProvider.ClearRequests();
            }
            catch (Exception)
            {
            }

            base.ReceiveExpressDiagData(diagnoseProvider);
        }


        /// <summary>
        /// Asks for calculation-result data for this module's number, starting at offset 0. It
        /// reads _module.ModuleNr directly, so a module must already be set.
        /// </summary>
        public override DiagnoseRequest OutputDiagData()
        {
            DiagnoseRequest req = new DiagnoseRequest();
            req.Id = _module.ModuleNr;
            req.Offset = 0;
            req.RequestType = DiagnoseRequestType.Inspectra_Calculation_Result_Data;
            return req;
        }

        /// <summary>
        /// Drops data from any server other than the connected one. Only diagnoseData[0], and
        /// within it only the first sub-object, is read, and only when that sub-object carries an
        /// FFT result. Any exception is caught and logged at debug level, so that call updates
        /// nothing.
        /// </summary>
        public override void HandleDiagnoseData(string hostName, int serverId, object[] diagnoseData)
        {
            try
            {
                if (serverId != this._connectedServerID)
                    return;
                // The lists start empty, so when no band or marker result matches, the spectrum
                // view receives empty lists rather than null.
                List<ConfigBandInformation> bandInfoList = new List<ConfigBandInformation>();
                List<BandInformation> calcBandInfoList = new List<BandInformation>();
                List<ConfigMarkerInformation> configMarkerValues = new List<ConfigMarkerInformation>();
                List<MarkerInformation> viewMarkerValues = new List<MarkerInformation>();
                List<TimeInformation> timeInfo = new List<TimeInformation>();
                if (diagnoseData != null && diagnoseData[0] != null)
                {
                    // The cast gives null when the module is not an IocInspectra; the check at the
                    // band stage then skips all band and marker matching.
                    IocInspectra module = _module as IocInspectra;
                    InspectraDiagnoseObject diagObject = diagnoseData[0] as InspectraDiagnoseObject;
                    if (diagObject == null)
                    {
                        qualeliaLogger.DebugFormat("Inspectra diagnose object is null, stack trace = " + Environment.StackTrace);
                    }
                    if (diagObject.SubDiagnoseObjects != null && diagObject.SubDiagnoseObjects.Count > 0 && diagObject.SubDiagnoseObjects[0] != null && diagObject.SubDiagnoseObjects[0].FFTResult != null)
                    {
                        InspectraSubDiagnoseObject subObject = diagObject.SubDiagnoseObjects[0];
                        if (subObject.FFTResult != null)
                            qualeliaLogger.DebugFormat("FFT result received for diagnose for module number " + ((ICaptureModule)module).ModuleNr);
                        if (subObject.InputWithTimeParameters != null)
                        {
                            // Copies each input's statistics together with their active flags.
                            // Entries whose Input array is null are left out.
                            foreach (CInputWithTimeParameters inputWithTime in subObject.InputWithTimeParameters)
                            {
                                TimeInformation timeInformation = new TimeInformation();
                                timeInformation.inputForFFT = inputWithTime.Input;
                                timeInformation.average = inputWithTime.InputSignalAverage;
                                timeInformation.averageActive = inputWithTime.InputSignalAverageActive;
                                timeInformation.min = inputWithTime.InputSignalMinimum;
                                timeInformation.minActive = inputWithTime.InputSignalMinimumActive;
                                timeInformation.max = inputWithTime.InputSignalMaximum;
                                timeInformation.maxActive = inputWithTime.InputSignalMaximumActive;
                                timeInformation.rms = inputWithTime.InputSignalRMS;
                                timeInformation.rmsActive = inputWithTime.InputSignalRMSActive;
                                timeInformation.crest = inputWithTime.InputSignalCrest;
                                timeInformation.crestActive = inputWithTime.InputSignalCrestActive;
                                if (timeInformation.inputForFFT != null)
                                    timeInfo.Add(timeInformation);
                            }
                            
                        }
                        else
                        {
                            // Without per-input parameters, one zero-filled array per average is
                            // built with every statistic inactive. For example, NumberOfAverages 3
                            // and NumberOfSamples 1024 give three arrays of 1024 zeros.
                            for (int i = 0; i < subObject.NumberOfAverages; i++)
                            {
                                TimeInformation timeInformation = new TimeInformation();
                                timeInformation.inputForFFT = new double[subObject.NumberOfSamples];
                                timeInformation.averageActive = false;
                                timeInformation.minActive = false;
                                timeInformation.maxActive = false;
                                timeInformation.rmsActive = false;
                                timeInformation.crestActive = false;
                                if (timeInformation.inputForFFT != null)
                                    timeInfo.Add(timeInformation);
                            }
                        }

                        // Band and marker results are matched only when the server is still the
                        // connected one, the module is an enabled IocInspectra, and an edited
                        // profile exists.
                        if (this._connectedServerID == serverId && module != null && this._module.Enabled && diagObject != null && this._editedInspectraProfile != null)
                        {
                            if (subObject.BandResults != null)
                            {
                                qualeliaLogger.DebugFormat("FFT band result received for diagnose for module number " + ((ICaptureModule)module).ModuleNr);
                                
                                // Only bands the profile reports as used can match. A result whose
                                // BandNumber is not among them makes GetBandWithNumber return
                                // null, and that result is skipped.
                                List<CInspectraBand> bands = _editedInspectraProfile.Profile.GetUsedBands();
                                foreach (InspectraBandResult bandResult in subObject.BandResults)
                                {
                                    int bandNumber = bandResult.BandNumber;
                                    CInspectraBand band = GetBandWithNumber(bands, bandNumber);
                                    if (bandResult != null && band != null)
                                    {
                                        ConfigBandInformation bandInfo = new ConfigBandInformation();
                                        bandInfo.BandNumber = bandNumber;
                                        bandInfo.FirstCalculationReady = subObject.FirstCalculationReady;
                                        bandInfo.Valid = true;
                                        bandInfo.BandName = band.BandName;
                                        
                                        // Peak, peak frequency and RMS values are copied only when
                                        // their active flag is set; otherwise the
                                        // ConfigBandInformation fields keep their defaults.
                                        bandInfo.PeakActive = bandResult.PeakActive;
                                        if (bandInfo.PeakActive)
                                            bandInfo.PeakValue = bandResult.Peak;
                                        bandInfo.PeakFreqActive = bandResult.PeakFreqActive;
                                        if (bandInfo.PeakFreqActive)
                                            bandInfo.PeakFreqValue = bandResult.PeakFreq;

                                        bandInfo.RMSActive = bandResult.RMSActive;
                                        if (bandInfo.RMSActive)
                                            bandInfo.RMSValue = bandResult.RMS;

                                        bandInfo.LowerFreq = bandResult.Lower;
                                        bandInfo.UpperFreq = bandResult.Upper;
                                        // The flag passed to Create is true only when the result
                                        // implements IResultEnableCalculations and reports
                                        // NoResultAndNotHoldingValues; the ?. makes results
                                        // without that interface give false.
                                        BandInformation viewBandInformation = BandInformation.Create(bandResult, GetBandNameWith(bands, bandResult.BandNumber), (bandResult as IResultEnableCalculations)?.NoResultAndNotHoldingValues == true);
                                        calcBandInfoList.Add(viewBandInformation);
                                        //we need 4 events
                                        int nrOfEvents = 4;
                                        List<EventResult> eventResults = bandResult.EventResults;
                                        List<BandEventStatus> statussen = new List<BandEventStatus>();
                                        List<double> eventLimits = new List<double>();
                                        List<double> eventDeadbands = new List<double>();
                                        List<double> eventTimes = new List<double>();
                                        for (int i = 0; i < nrOfEvents; i++)
                                        {
                                            EventResult result = GetEventResultWithNumber(eventResults, i);
                                            // Events 0 to 3 are looked up by EventNumber. A
                                            // missing event is Inactive with limit, deadband and
                                            // time 0. A present event is HighHigh when Value is
                                            // true and HighNormal otherwise. For example, results
                                            // for events 0 (false) and 2 (true) give HighNormal,
                                            // Inactive, HighHigh, Inactive; an event numbered 4 or
                                            // above is never read.
                                            BandEventStatus eventStatus = result != null ? result.Value ? BandEventStatus.HighHigh : BandEventStatus.HighNormal : BandEventStatus.Inactive;
                                            statussen.Add(eventStatus);
                                            eventLimits.Add(result != null ? result.Limit : 0);
                                            eventDeadbands.Add(result != null ? result.DeadBand : 0);
                                            eventTimes.Add(result != null ? result.Time : 0);
                                        }
                                        bandInfo.StatusBandEvents = statussen;
                                        bandInfo.EventsDeadbands = eventDeadbands;
                                        bandInfo.EventsLimits = eventLimits;
                                        bandInfo.EventsTimes = eventTimes;
                                        bandInfoList.Add(bandInfo);
                                    }
                                }
                            }

                            if (subObject.MarkerResults != null)
                            {
                                // Markers are matched by MarkerNumber against the profile's used
                                // markers; unmatched results are skipped in the same way as bands.
                                List<CInspectraMarker> markers = _editedInspectraProfile.Profile.GetUsedMarkers();
                                foreach (MarkerResult markerResult in subObject.MarkerResults)
                                {
                                    int markerNumber = markerResult.MarkerNumber;
                                    CInspectraMarker marker = GetMarkerWithNumber(markers, markerNumber);
                                    if (markerResult != null && marker != null)
                                    {
                                        ConfigMarkerInformation markerInfo = new ConfigMarkerInformation();
                                        markerInfo.MarkerNumber = markerNumber;
                                        markerInfo.FirstCalculationReady = subObject.FirstCalculationReady;
                                        markerInfo.Valid = true;
                                        markerInfo.MarkerName = marker.MarkerName;
                                        markerInfo.Freq = markerResult.Freq;
                                        markerInfo.Value = markerResult.Value;
                                        MarkerInformation viewMarkerInfo = MarkerInformation.Create(markerResult, GetMarkerNameWith(markers, markerResult.MarkerNumber), (markerResult as IResultEnableCalculations)?.NoResultAndNotHoldingValues == true);
                                        viewMarkerValues.Add(viewMarkerInfo);
                                        configMarkerValues.Add(markerInfo);
                                    }
                                }
                            }
                        }
                        
                        // Runs whenever a profile exists, even when the module is disabled; in
                        // that case the lists stay empty.
                        if (_editedInspectraProfile != null)
                            inspectraDiagnosticsControl.InspectraSpectrumView.HandleBandResults(bandInfoList, configMarkerValues);
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Exception in HandleDiagnoseData of inspectra module control: message = " + ex.Message + "   Stack trace " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns an empty string when no band has that number.
        /// </summary>
        private string GetBandNameWith(List<CInspectraBand> bands, int number)
        {
            CInspectraBand band = GetBandWithNumber(bands, number);
            if (band == null)
                return string.Empty;

            return band.BandName;
        }

        /// <summary>
        /// Linear search by Number. When numbers repeat, the first match in list order wins, and
        /// null means no match.
        /// </summary>
        private CInspectraBand GetBandWithNumber(List<CInspectraBand> bands, int inNumber)
        {
            foreach (CInspectraBand band in bands)
            {
                if (band.Number == inNumber)
                    return band;
            }
            return null;
        }

        private string GetMarkerNameWith(List<CInspectraMarker> markers, int number)
        {
            CInspectraMarker marker = GetMarkerWithNumber(markers, number);
            if (marker == null)
                return string.Empty;

            return marker.MarkerName;
        }

        /// <summary>
        /// Linear search by MarkerNumber. The first match wins, and null means no match.
        /// </summary>
        private CInspectraMarker GetMarkerWithNumber(List<CInspectraMarker> markers, int inNumber)
        {
            foreach (CInspectraMarker marker in markers)
            {
                if (marker.MarkerNumber == inNumber)
                    return marker;
            }
            return null;
        }

        /// <summary>
        /// Linear search by EventNumber. The first match wins, and null tells the caller to treat
        /// the event as inactive.
        /// </summary>
        private EventResult GetEventResultWithNumber(List<EventResult> eventResults, int inNumber)
        {
            foreach (EventResult result in eventResults)
            {
                if (result.EventNumber == inNumber)
                    return result;
            }
            return null;
        }




        #region calls
        /// <summary>
        /// The child controls are linked only when the module is an IocInspectra. The spectrum view
        /// receives both this control and the typed module.
        /// </summary>
        protected override void DoCallsOnConfigurationControlLink()
        {
            base.DoCallsOnConfigurationControlLink();

            if (_module is IocInspectra)
            {
                this.inspectraDiagnosticsControl.InspectraSpectrumView.ConfigurationControlLink(this, _module as IocInspectra);
                this.inspectraLinkedModulesControl.ConfigurationControlLink(this);
            }
        }

        protected override void DoCallsOnConfigurationControlUnlink()
        {
            base.DoCallsOnConfigurationControlUnlink();
            // Unlinks the spectrum view unconditionally, regardless of module type.
            this.inspectraDiagnosticsControl.InspectraSpectrumView.ConfigurationControlUnlink();
        }

        protected override void DoCallsOnSetModule()
        {
            base.DoCallsOnSetModule();
            if (_module is IocInspectra)
            {
                this.inspectraDiagnosticsControl.SetModule();
            }
        }

        /// <summary>
        /// Re-runs the same linking that follows a module-number change or a profile value change,
        /// so the linked-modules page reflects the current configuration.
        /// </summary>
        public void RefreshLinkedModules()
        {
            this.inspectraLinkedModulesControl.ConfigurationControlLink(this);
        }
        #endregion

        #region select tab
        /// <summary>
        /// Puts the linked-modules page at the given index and the diagnostics page right after it.
        /// For example, index 2 gives linked modules at 2 and diagnostics at 3. Each page is
        /// removed before being reinserted, so it never appears twice.
        /// </summary>
        protected override void onSelectTab(int index)
        {
            base.onSelectTab(index);
            if (this.configMainSession.TabPages.IndexOf(this.tabPageLinkedModules) != index)
            {
                if (this.configMainSession.TabPages.Contains(this.tabPageLinkedModules))
                    this.configMainSession.TabPages.Remove(this.tabPageLinkedModules);
                this.configMainSession.TabPages.Insert(index, this.tabPageLinkedModules);
            }
            index++;

            // Moves the diagnostics page to the position right after the linked-modules page.
            if (this.configMainSession.TabPages.IndexOf(this.tabPageDiagnostics) != index)
            {
                if (this.configMainSession.TabPages.Contains(this.tabPageDiagnostics))
                    this.configMainSession.TabPages.Remove(this.tabPageDiagnostics);
                this.configMainSession.TabPages.Insert(index, this.tabPageDiagnostics);
            }
            index++;
        }
        #endregion select tab

        #region link clicked
        /// <summary>
        /// After the base handler, opens the calculation-settings form, the same form as
        /// onEditCalculationSettings, for the module's Overview. It requires _module to be an
        /// IocInspectra, since the as cast otherwise yields null.
        /// </summary>
        protected override void onConfigureConnectionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.onConfigureConnectionsLinkClicked(sender, e);
            IocInspectra inspectraModule = _module as IocInspectra;
            openModuleConfigForm(IOManagerHandler.configurationForms.lorderelConfigureCalculationSettings, inspectraModule.Overview);
        }

        /// <summary>
        /// After the base handler, opens the module configuration for the Inspectra module's
        /// Overview.
        /// </summary>
        protected override void onRestartLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.onRestartLinkClicked(sender, e);

            IocInspectra inspectraModule = _module as IocInspectra;
            this.openModuleConfig(inspectraModule.Overview);
        }

        /// <summary>
        /// Runs the diagnostics control's test run. The calculation-settings caption stays visible
        /// only while the module has a profile.
        /// </summary>
        protected override void doTestRun()
        {
            base.doTestRun();
            var sessionModule = _module as IocInspectra;
            InspectraSpectrumProfile profile = sessionModule.GetProfile();
            this.inspectraDiagnosticsControl.DoTestRun();
            if (profile != null)
                this.configureCalculationsBandSettingsPanelCaption.Show();
            else
                this.configureCalculationsBandSettingsPanelCaption.Hide();
        }
        #endregion

        #region property changed
        /// <summary>
        /// Dispatches on the changed property's name string, so these literals must match the
        /// property names exactly. A ModuleNr change relinks the linked modules. A SpeedSignal
        /// change lets the module react and then signals a definition change. FilledEnveloping
        /// refreshes the grid and expands all items only when a preprocessing type other than None
        /// is chosen.
        /// </summary>
        protected override void configure_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.configure_PropertyValueChanged(s, e);

            var sessionModule1 = this.configure.SelectedObject as IocInspectra;
            string propName = e.ChangedItem.PropertyDescriptor.Name;
            if (propName == "ModuleNr")
            {
                this.inspectraLinkedModulesControl.ConfigurationControlLink(this);
            }
            else if (propName == "SpeedSignal")
            {
                // Assigns the IocInspectra reference to an IocIfd variable; a null selection skips
                // the speed-signal handling.
                IocIfd ifd_module = sessionModule1;
                if (ifd_module != null)
                {
                    ifd_module.HandleSpeedSignalSelectionChanged();
                    this.DefinitionChanged();
                }
            }
            else if (propName == "FilledEnveloping")
            {
                if (sessionModule1.FilledEnveloping.Type != SpecificPreprocessType.None)
                {
                    this.configure.Refresh();
                    this.configure.ExpandAllGridItems();
                }
            }
        }
        #endregion

        #region private funcs
        private void onConfigureBandSettingsChanged(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IocInspectra inspectraModule = _module as IocInspectra;
            openModuleConfigForm(IOManagerHandler.configurationForms.lorderelConfigureBandSettings, inspectraModule.Overview);
        }

        private void onEditCalculationSettings(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IocInspectra inspectraModule = _module as IocInspectra;
            openModuleConfigForm(IOManagerHandler.configurationForms.lorderelConfigureCalculationSettings, inspectraModule.Overview);
        }
        #endregion private funcs

        #region IGetDataFromView implemention
        /// <summary>
        /// After the base handling of a profile change, relinks the linked-modules control so it
        /// picks up the new profile.
        /// </summary>
        protected override void fireValueChanged(object s, InspectraProfileBase oldProf, InspectraProfileBase newProf, int num)
        {
            base.fireValueChanged(s, oldProf, newProf, num);
            this.inspectraLinkedModulesControl.ConfigurationControlLink(this);
        }
        #endregion IGetDataFromView implemention

    }
}
