using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using qualelia.Client.Data;
using qualelia.Client.View;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using System.Xml;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Base for one orbit curve: results move from newData into paintData, or into pauseData while
    /// the chart is paused; paintData entries are also copied into buffer.
    /// </summary>
    internal abstract class ItemCurve : IItem, IDisposable
    {
        #region members
        protected Manager manager;
        protected CurveSettings settings;
        protected Painter painter;

        protected IChannelInfo2 iInspectra;
        
        
        protected LinkedList<CurveData> buffer;
        protected int skipCounter;
        public static string InitialName = Properties.Resources.Curve;
        protected LinkedList<CurveData> newData;
        protected LinkedList<CurveData> pauseData;
        protected LinkedList<CurveData> paintData;
        protected float fctFill;
        protected ClientInfo clientInfo;

        protected long previousX;
        #endregion

        #region constructor/destructor
        public ItemCurve(Manager manager, CurveSettings settings, bool createChannels)
        {   
            this.manager = manager;
            this.settings = settings;

            // Subclasses create clientInfo here; it must run before UpdateClientInfoAndChannels,
            // which clones and resets clientInfo.
            InitOrbit();

            newData = new LinkedList<CurveData>();
            pauseData = new LinkedList<CurveData>();
            paintData = new LinkedList<CurveData>();

            iInspectra = null;
            // With createChannels false, clientInfo and the channel are left for a later
            // UpdateClientInfoAndChannels call.
            if (createChannels) UpdateClientInfoAndChannels();
           
            buffer = new LinkedList<CurveData>();

            fctFill = 0f;

        }

        protected abstract void InitOrbit();

        public virtual void Dispose()
        {
            ResetClientInfo();
            
            RemoveChannel();
        }
        
        #endregion

        #region IItem_Members
        public string LegendName
        {
            get { return settings.LegendName;}
        }
        public LinkedList<CurveData> Buffer
        {
            get { return buffer; }
        }
        public ClientInfo ClientInfo
        {
            get { return clientInfo; }
        }
        public CurveSettings CreateSettings()
        {
            return settings.Clone() as CurveSettings;
        }
        public void ApplySettings(CurveSettings newSettings, SettingsActions actions)
        {
            CurveSettings oldSettings = settings;
            // The item keeps its own clone, so later changes to the caller's object do not reach
            // it.
            settings = newSettings.Clone() as CurveSettings;

            if (oldSettings.EqualsVisualSettings(newSettings) == false)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }

            bool clientInfoChanged = UpdateClientInfoAndChannels();

            // The non-visual branch runs when EqualsNonVisualSettings returns false, that is when
            // the settings differ.
            if (clientInfoChanged || oldSettings.EqualsNonVisualSettings(newSettings) == false)
            {
                // Clearing comes before ResetAdvanceParameters, so the next read starts again from
                // previousX = -1 with an empty curve.
                ClearPaintData();
                ResetAdvanceParameters();

                actions.calcPaintData = true;
                actions.InvalidateAll = true;

                // Runs after the reset so the subclass sees cleared data and the new settings.
                ApplySettingsHelp();

                if (clientInfoChanged)
                    actions.layout = true;
            }
        }
        protected abstract void ApplySettingsHelp();
        public abstract ProfileBaseType ProfileType { get; }

        public CurveSettings Settings { get { return settings; } set { settings = value; } }
        public int XAxis { get { return settings.XAxis; } set { settings.XAxis = value; } }
        public int YAxis { get { return settings.YAxis; } set { settings.YAxis = value; } }
        public bool LicenseRequired { get { return false; } }
        public int ColorIndex {
            get { return settings.ColorIndexOrbit; }
            set { settings.ColorIndexOrbit = value; }
        }
        public string Name { get { return settings.Name; } }
        public abstract Bitmap Bitmap { get; }
        public abstract string Unit { get; }
        public float FillFactor { get { return fctFill; } }

        private string GetTickLabel(int tickIndex)
        {
            AbSettings abSettings = manager.AbManager.CreateSettings();

            int iAxis = settings.XAxis;
            if (iAxis < 0 || iAxis >= abSettings.AxisSettingsList.Count) return string.Empty;
            AxisBaseSettings axisSetting = abSettings.AxisSettingsList[iAxis];

            if (tickIndex < 0 || tickIndex >= axisSetting.TickList.ticks.Count) return string.Empty;

            return axisSetting.TickList.ticks[tickIndex].Label.GetDisplayString(manager.View.Host);
        }

        public virtual bool UpdateClientInfoAndChannels()
        {
            bool bPropertiesChanged = false;

            // Snapshot taken before the reset so the new info can be compared with the old one.
            ClientInfo currentClientInfo = clientInfo.Clone();
            ResetClientInfo();
            CreateClientInfo(settings.SpecificSettings.Id);

            // check if properties have changed
            if (clientInfo == null || !clientInfo.EqualsNotOverride(currentClientInfo))
            {
                bPropertiesChanged = true;
            }

            if (manager.View.OfflineHost == false)
            {
                // The channel is rebuilt only when none is held or its Id differs from the
                // configured Id; an unchanged Id keeps the existing reference.
                if (iInspectra is null || iInspectra.Id != settings.SpecificSettings.Id)
                {
                    RemoveChannel();
                    CreateChannel();
                    bPropertiesChanged = true;
                }
            }

            // check for change in X unit
            if (manager.AcManager.MainAxis != null && 
                manager.AcManager.MainAxis.labelType == AxisValueLabelType.Unit && 
                manager.AcManager.MainAxis.UpdateLabel())
            {
                bPropertiesChanged = true;   
                manager.AdditionalLegend.UnitUpdated();  
            }

            return bPropertiesChanged;
        }

        public bool IsActive()
        {
            if (manager.View.OfflineHost)
                return true; //offline always valid

            // Online, the item is active only while a channel reference exists and reports itself
            // valid.
            return iInspectra != null && iInspectra.Valid;
                
        }

        private void CreateChannel()
        {
            if (manager.View.OfflineHost)
                return;

            var host = manager.View.Host;
            qualelia.View.Utility.DelayProvider provider = manager.View.Provider;
            IChannelInfo2[] infos = null;
            ((IDataProvider2)provider).AddReferencesEx(new string[] { settings.SpecificSettings.Id }, out infos);
            if (infos != null && infos.Length > 0)
                iInspectra = infos[0];
        }

        private void RemoveChannel()
        {
            if (manager.View.OfflineHost)
                return;

            if (iInspectra == null)
                return;
            string[] removeList = { iInspectra.Id };
            // Releases the provider reference taken in CreateChannel, so each create is balanced
            // by one remove.
            manager.View.Provider.RemoveReferences(removeList);
            iInspectra = null;
        }
        
        /// <summary>
        /// Advances from previous point advanceX to new point specified by advanceInfos.
        /// All the results between those points are read. This method assumes that
        /// a measurement is being handled. If this is not the case the performance
        /// might drop dramatically (especially if there is a lot of data in IInspectraChannelData)
        /// Because IInspectraChannelData does not handle reading a range of x values well
        /// (it normally proceeds to read the newest results because some are missing)
        /// </summary>
        /// <param name="advanceInfos">The advance infos, the first one holds the new advance X point</param>
        public virtual void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Read before the offline check, so an empty advanceInfos throws even offline.
            long x = advanceInfos[0].AdvanceTime;
            if (manager.View.OfflineHost)
                return;
            IInspectraChannelInfo port = this.iInspectra as IInspectraChannelInfo;
            if (port == null)
                return;
            IInspectraChannelData data = port.GetInspectraData();
            if (data == null)
                return;
            // The range runs from the last processed X; previousX = -1 reads from the start of
            // acquisition. previousX is not updated here; the subclass sets it after this call.
            var range = new TimeRange(previousX, x);
            
            var iter = data.Read(ref range) as IInspectraChannelDataIterator;
            if (iter != null)
            {
                iter.GotoX(range.Begin);
                while (iter.IsEob() == false)
                {
                    // With skipping on, only results where skipCounter is 0 are used. With
                    // NrToSkip = 2, one result in three is taken.
                    if (settings.EnableResultSkipping == false || skipCounter == 0)
                    {
                        InspectraRepetitiveResult res = iter.CurrentResultValue as InspectraRepetitiveResult;

                        bool newMeasurement = res != null && res.ResultType == RepetitiveResultType.Header;
                        bool lostResult = res != null && res.ResultType == RepetitiveResultType.LostResult;

                        // A Header result starts a new measurement and clears the curve. Lost
                        // results and results of other types are dropped without any effect.
                        if (res != null && !newMeasurement && !lostResult)
                            AddTo(new CurveData(res), newData);
                        else if (newMeasurement)
                        {
                            ClearPaintData();
                            manager.Invalidate();
                        }
                    }
                    if (settings.EnableResultSkipping)
                        AdvanceSkipCounter();

                    iter.Next();
                }
            }
        }
        public virtual void AdvanceTime(long x)
        {
            if (manager.View.OfflineHost)
                return;
            IInspectraChannelInfo port = this.iInspectra as IInspectraChannelInfo;
            if (port == null)
                return;
            IInspectraChannelData data = port.GetInspectraData();
            if (data == null)
                return;
            var range = new TimeRange(previousX, x);

            var iter = data.Read(ref range) as IInspectraChannelDataIterator;
            if (iter != null)
            {
                iter.GotoX(range.Begin);
                while (iter.IsEob() == false)
                {
                    if (settings.EnableResultSkipping == false || skipCounter == 0)
                    {
                        InspectraRepetitiveResult res = iter.CurrentResultValue as InspectraRepetitiveResult;

                        bool newMeasurement = res != null && res.ResultType == RepetitiveResultType.Header;
                        bool lostResult = res != null && res.ResultType == RepetitiveResultType.LostResult;

                        if (res != null && !newMeasurement && !lostResult)
                            AddTo(new CurveData(res), newData);
                        else if (newMeasurement)
                        {
                            ClearPaintData();
                            manager.Invalidate();
                        }
                    }
                    if (settings.EnableResultSkipping)
                        AdvanceSkipCounter();

                    iter.Next();
                }
            }
        }
        /// <summary>
        /// Offline counterpart of AdvanceTime: the caller feeds one recorded result at a time, and
        /// the same skip and header rules apply.
        /// </summary>
        public virtual void AdvanceTimeOffline(InspectraRepetitiveResult result)
        {
            if (!manager.View.OfflineHost)
                return;

            if (settings.EnableResultSkipping == false || skipCounter == 0)
            {
                bool newMeasurement = result != null && result.ResultType == RepetitiveResultType.Header;
                bool lostResult = result != null && result.ResultType == RepetitiveResultType.LostResult;

                if (result != null && !newMeasurement && !lostResult)
                    AddTo(new CurveData(result), newData);
                else if (newMeasurement)
                {
                    ClearPaintData();
                    manager.Invalidate();
                }
            }
            if (settings.EnableResultSkipping)
                AdvanceSkipCounter();
        }

        /// <summary>
        /// Advances the skipCounter.
        /// E.g.: nrToSkip = 2
        /// Advance:        skipCounter=0
        /// AdvanceTime:    skipCounter=1
        /// AdvanceTime:    skipCounter=2
        /// AdvanceTime:    skipCounter=0
        /// AdvanceTime:    skipCounter=1
        /// AdvanceTime:    skipCounter=2
        /// AdvanceTime:    skipCounter=0
        /// </summary>
        private void AdvanceSkipCounter()
        {
            // skipCounter cycles 0..NrToSkip; with NrToSkip = 0 it stays 0 and nothing is skipped.
            if (skipCounter < settings.NrToSkip)
                skipCounter++;  // just increment skipCounter
            else
                skipCounter = 0; // reset stepcounter to 0
        }

        /// <summary>
        /// Resets the advance parameters for advancing in time.
        /// previousX after this operation will be -1,
        /// meaning the next call of AdvanceTime() will loop from the beginning of acquisition.
        /// </summary>
        public virtual void ResetAdvanceParameters()
        {
            previousX = -1;      
            skipCounter = 0;
        }

        /// <summary>
        /// Adds a CurveData object to a list of CurveData objects.
        /// Buffer size is taken care of by IItem code. Buffersize thus does not 
        /// need to be known by IInspectraChannelDataIterator.
        /// </summary>
        /// <param name="cData">The new datapoint to add</param>
        /// <param name="list">The list to add it to</param>
        protected virtual void AddTo(CurveData cData, LinkedList<CurveData> list)
        {
            // only needed when list == paintData, 
            // if paintData is paused, take care the buffer doesn't overflow
            if (list == paintData)
            {
                // paintData is capped at PlaneCount entries, oldest dropped first. If PlaneCount
                // is 0 the list is emptied before each add, so it holds only the newest entry.
                while (list.Count >= manager.LayoutManager.PlaneCount)
                {
                    list.RemoveFirst();
                }
            }
            list.AddLast(cData);
            
            // only needed when list == paintData
            if (list == paintData)
            {
                 // buffer is a separate history of painted results capped at BufferSize, oldest
                 // first. If BufferSize is 0 or less, the buffer is emptied before each add.
                 while (buffer.Count > 0 && buffer.Count >= settings.BufferSize)
                    buffer.RemoveFirst();
                 buffer.AddLast(cData);
            }
        }

        /// <summary>
        /// Checks if new data has arrived since previous advancetime
        /// </summary>
        /// <returns>true when new data is available</returns>
        public bool HasNewData()
        {
            return newData.Count > 0;
        }

        /// <summary>
        /// AddNewData processes incoming data.
        /// Either the data is added to the paintData buffer, 
        /// either to the data buffer for when the chart in unpaused.
        /// </summary>
        public void AddNewData(bool calc)
        {
            // check if there is new data
            if (HasNewData())
            {
                // While paused, results go to pauseData without drawing; pauseData itself is not
                // capped by AddTo.
                if (manager.Paused)
                {
                    // chart is paused, add new data to pauseData
                    foreach (CurveData cData in newData)
                        AddTo(cData, pauseData);
                }
                else
                {
                    // not paused: add new data to paintData
                    // calculate xplane
                    foreach (CurveData cData in newData)
                    {   
                        AddTo(cData, paintData);

                        // With calc false the painter is not updated; a later CalcPaintData call
                        // rebuilds it from paintData.
                        if (calc)
                        {
                            //all ready to paint new data
                            painter.Add(cData);
                        }
                    }
                }
                // delete all new data, all new data added -> already calc.
                newData.Clear();
            }
        }

        /// <summary>
        /// Unpause the item.
        /// Adsd all new data - the result of clicking on unpause icon
        /// Uses fast method to avoid useless calc.
        /// </summary>
        public void UnPause()
        {
            if (pauseData.Count > 0)
            {
                // Goes through AddTo, so the PlaneCount and BufferSize caps apply; only the newest
                // results remain visible. The painter is not fed here.
                foreach (CurveData cdata in pauseData)
                    AddTo(cdata, paintData);
                pauseData.Clear();
            }
        }

        public void GetVisibleExtremes(out double vMin, out double vMax)
        {
            // If no data is present, the result stays at vMin = +Infinity and vMax = -Infinity;
            // callers must handle this empty state.
            vMax = double.NegativeInfinity;
            vMin = double.PositiveInfinity;

            int numberOfProfilePlanes = manager.LayoutManager.PlaneCount;

            // All of newData is counted, then the newest paintData entries until PlaneCount is
            // reached. With 5 planes and 2 new results, 3 paint results are added.
            List<CurveData> relevantList = new List<CurveData>(Math.Max(numberOfProfilePlanes, newData.Count));
            relevantList.AddRange(newData);
            for (var node = paintData.Last; node != null && relevantList.Count < numberOfProfilePlanes; node = node.Previous)
            {
                relevantList.Add(node.Value);
            }

            foreach (CurveData cData in relevantList)
            {
                vMin = Math.Min(vMin, cData.MinWithoutMargin);
                vMax = Math.Max(vMax, cData.MaxWithoutMargin);
            }
        }

        /// <summary>
        /// Clears a curve. Applied when the chart settings change, or < is dragged.
        /// </summary>
        public virtual void ClearPaintData()
        {
            painter.Clear();
            paintData.Clear();
            newData.Clear();
            buffer.Clear();
            
            // The skip cycle restarts with the next result, so the first result after a clear is
            // used.
            skipCounter = 0;
        }

        /// <summary>
        /// Resets paint data and recreates all paint data based on
        /// paintData. Normally used when the chart 
        /// settings change (eg. data xoffset)
        /// </summary>
        public void CalcPaintData()
        {
            painter.Clear();
            foreach (CurveData cData in paintData)
            {
                painter.Add(cData);
            }
        }

        public virtual double GetNewestClearanceDiameter()
        {
            return 0;
        }

        /// <summary>
        /// Copies paintData into a list on each call, O(n), to index into it.
        /// </summary>
        public CurveData GetCurveData(int recordNumber)
        {
            int index = RecordToPaintDataIndex(recordNumber);
            if (index >= 0 && paintData.Count > index)
            {
                List<CurveData> arr = new List<CurveData>(paintData);
                return arr[index];
            }
            else
                return null;
        }

        public CurveData GetMostRecentCurveData()
        {
            return GetCurveData(manager.LayoutManager.PlaneCount - 1);
        }

        public int RecordToPaintDataIndex(int recordNumber)
        {
            // Record numbers count planes from the oldest slot. With PlaneCount 10 and 4 drawn,
            // record 6 maps to index 0 and record 9 to index 3.
            return recordNumber - (manager.LayoutManager.PlaneCount - NbVisualPlanes);
        }

        /// <summary>
        /// The number of profile planes being drawn
        /// </summary> 
        public int NbVisualPlanes { get { return paintData.Count; } }

        public void Paint(Graphics gfx, int zIndex)
        {
            painter.Paint(gfx, zIndex);
        }

        #endregion

        #region xml

        /// <summary>
        /// Saves the curve to an xml writer
        /// </summary>
        /// <param name="viewHost">The view host</param>
        /// <param name="xmlOut">The xml writer</param>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Curve");
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement(); // Curve
        }
		#endregion

        #region clientinfo
        /// <summary>
        /// Creats a ClientInfo object and stores it into clientInfo member.
        /// </summary>
        /// <param name="id">Id of the X channel</param>
        private void CreateClientInfo(string id)
        {
            int iModuleHandle = AcManager.GetModuleNrOfId(id, manager.View.Host);
            // The existing info is reused only if it is valid and its module matches the Id's
            // module; while loading from XML no update is attempted.
            bool valid = clientInfo.IsValid && clientInfo.ModuleId == iModuleHandle;

            try
            {
                if (!valid && !manager.LoadingFromXML)
                {
                    valid = manager.AcManager.UpdateClientInfo(id, clientInfo);
                }
            }
            finally
            {
                if (!valid)
                    ResetClientInfo();
            }
        }
        /// <summary>
        /// Resets the clientInfo member object
        /// </summary>
        public void ResetClientInfo()
        {
            clientInfo.ResetInfo();
            
            // New client info means a new data source, so the next advance reads from the start.
            previousX = -1;
        }
        #endregion
        #region IItem_Members
        public Manager Manager { get { return manager; } }
        public int DrawPosition { get { return settings.DrawPosition; } }
        #endregion

        public void GetChannels(List<string> channels)
        {
            if (!string.IsNullOrEmpty(settings.SpecificSettings.Id))
                channels.Add(settings.SpecificSettings.Id);

            SpecificOrbitSettings orbitSettings = settings.SpecificSettings as SpecificOrbitSettings;
            if (!string.IsNullOrEmpty(orbitSettings?.SpeedStepResetSignal))
                channels.Add(orbitSettings.SpeedStepResetSignal);
        }

        public void ThrowAwayUnnecessaryData(int newNumberOfPlanes)
        {
            if (paintData == null || newData == null)
                return;

            // Example: 8 paint, 3 new, 6 planes gives toDelete 5: all 3 new results are removed
            // first, then the 2 newest paint results.
            int toDelete = paintData.Count + newData.Count - newNumberOfPlanes;
            if (toDelete <= 0)
                return;

            //throw away less interesting new data first
            int nrFromNewData = Math.Min(newData.Count, toDelete);

            for (int i = 0; i < nrFromNewData; ++i)
                newData.RemoveLast();

            toDelete -= nrFromNewData;

            int nrFromPaintData = Math.Min(paintData.Count, toDelete);

            for (int i = 0; i < nrFromPaintData; ++i)
                paintData.RemoveLast();
        }
    }
}
