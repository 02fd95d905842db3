/*
 * Adds speed-step detection to the orbit curve item. Each result that reaches paintData goes
 * through AddTo, where AdvanceSpeedSteps compares the speeds of the two newest buffered results
 * and records a SpeedStepPoint for every multiple of SpeedStepRPM crossed between them. An
 * optional reset signal channel is read over the same time range as the orbit data, and a new run
 * of true samples clears the recorded steps. The AdvanceTime overrides call the base reader first,
 * then the reset reader, and only then store previousX, so both reads start at the same point.
 * speedStepBuffer, lastSpeed and bResetSpeedStepsTriggered are the state these methods share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml.Schema;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using cytaRio.Shared;
using System.Windows.Forms;
using qualelia.View.Basic;

using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    class ItemOrbitCurve: ItemCurve
    {
        /// <summary>
        /// Steps are appended in detection order, so the oldest sit at the front, where
        /// PruneSpeedStepBuffer removes them.
        /// </summary>
        private List<SpeedStepPoint> speedStepBuffer = new List<SpeedStepPoint>();

        #region Constructor / Destructor
        public ItemOrbitCurve(Manager manager, CurveSettings settings, bool createChannels)
            : base(manager, settings, createChannels)
        {
                iResetSpeedStepSignal = null;
                // The painter must be set before AddNewData, ClearPaintData or CalcPaintData run,
                // because the base class calls it without a null check.
                painter = OrbitPainter.Create(manager, this);
        }
        #endregion

        /// <summary>
        /// Called from the base constructor before any channel is created; the OrbitClientInfo and
        /// Unit properties both depend on clientInfo being an OrbitClientInfo.
        /// </summary>
        protected override void InitOrbit()
        {
            clientInfo = new OrbitClientInfo();
        }

        internal List<SpeedStepPoint> SpeedStepBuffer
        {
            get { return speedStepBuffer; }
        }

        public OrbitClientInfo OrbitClientInfo
        {
            get { return clientInfo as OrbitClientInfo; }
        }

        public override string Unit
        {
            get
            {
                // The sensor unit from the calculation properties is used first; if it is Unknown,
                // the host's channel properties service is asked for the unit of the X channel;
                // otherwise an empty string is returned.
                if (OrbitClientInfo?.OrbitInfo != null)
                {
                    var unit = OrbitClientInfo.OrbitInfo.CalculationProperties.SensorUnit.EnumValue;
                    if (unit != InspectraUnit.Unknown)
                        return EnumUtilityShared.GetStringByEnum(unit);
                    else
                    {
                        var service = manager.View.Host.GetService(typeof(IChannelPropertiesProvider)) as IChannelPropertiesProvider;
                        string channelUnit = service?.GetChannel(OrbitClientInfo.OrbitInfo.XId)?.Unit;
                        if (!string.IsNullOrEmpty(channelUnit))
                            return channelUnit;
                    }
                }

                return string.Empty;
            }
        }

        public override Bitmap Bitmap
        {
            get { return Properties.Resources.small; }
        }
        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Orbit; }
        }

        public override void Dispose()
        {
            // The base call releases the main channel and resets the client info; the reset signal
            // reference is then released separately.
            base.Dispose();
            RemoveResetSpeedStepsChannel();
        }

        protected override void ApplySettingsHelp()
        {
            // Called by the base ApplySettings only when the client info or the non-visual
            // settings changed, so a new direction or step size starts from a fresh lastSpeed.
            ResetSpeedSteps();
        }

        protected SpecificOrbitSettings SpecificOrbitSettings
        {
            get { return settings.SpecificSettings as SpecificOrbitSettings; }
        }

        public override bool UpdateClientInfoAndChannels()
        {
            // A true result tells the caller that a redraw or new layout is needed. Each branch
            // below sets it when the reset signal subscription changes.
            var res = base.UpdateClientInfoAndChannels();

            // try to find speedsteps signal
            if (!SpecificOrbitSettings.EnableSpeedSteps)
            {
                if (iResetSpeedStepSignal != null)
                {
                    RemoveResetSpeedStepsChannel();
                    res = true;
                }
            }
            else if (iResetSpeedStepSignal == null)
            {
                // if no signal being monitored, try to add one
                if (!string.IsNullOrEmpty(SpecificOrbitSettings.SpeedStepResetSignal))
                    CreateResetSpeedStepsChannel();

                // if a signal was found, update manager to properly display colors
                if (iResetSpeedStepSignal != null)
                    res = true;
            }
            else if (iResetSpeedStepSignal.Id != SpecificOrbitSettings.SpeedStepResetSignal)
            {
                RemoveResetSpeedStepsChannel();
                CreateResetSpeedStepsChannel();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Uses only the first channel info the provider returns; if none comes back, the field
        /// stays null and the next UpdateClientInfoAndChannels tries again.
        /// </summary>
        private void CreateResetSpeedStepsChannel()
        {
            var host = manager.View.Host;
            qualelia.View.Utility.DelayProvider provider = manager.View.Provider;
            IChannelInfo2[] infos = null;
            ((IDataProvider2)provider).AddReferencesEx(new string[] { SpecificOrbitSettings.SpeedStepResetSignal }, out infos);
            if (infos != null && infos.Length > 0)
                iResetSpeedStepSignal = infos[0];
        }

        private void RemoveResetSpeedStepsChannel()
        {
            if (iResetSpeedStepSignal == null)
                return;
            string[] removeList = { iResetSpeedStepSignal.Id };

            manager.View.Provider.RemoveReferences(removeList);
            iResetSpeedStepSignal = null;
        }
        
        /// <summary>
        /// Advances from previous point advanceX to new point specified by x.
        /// All the results between those points are read. This method assumes that
        /// a measurement is being handled. If this is not the case the performance
        /// might drop dramatically (especially if there is a lot of data in IInspectraChannelData)
        /// Because IInspectraChannelData does not handle reading a range of x values well
        /// (it normally proceeds to read the newest results because some are missing)
        /// </summary>
        /// <param name="x">The new advance X point</param>
        public override void AdvanceTime(long x)
        {
            if (manager.View.OfflineHost)
                return;

            IInspectraChannelInfo port = this.iInspectra as IInspectraChannelInfo;
            if (port == null)
            {
                return;
            }

            IInspectraChannelData data = port.GetInspectraData();
            if (data == null)
            {
                return;
            }
            
            // The base call reads the orbit results from previousX up to x. previousX is stored
            // only after the reset signal has been read over the same range.
            base.AdvanceTime(x);
            AdvanceResetSpeedsSteps(x);
            previousX = x;
        }
        public override void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (manager.View.OfflineHost)
                return;

            IInspectraChannelInfo port = this.iInspectra as IInspectraChannelInfo;
            if (port == null)
            {
                return;
            }

            var inspData = port.GetInspectraData();
            if (inspData == null)
            {
                return;
            }

            base.AdvanceTime(advanceInfos);
            if (iResetSpeedStepSignal != null)
                AdvanceResetSpeedsSteps(advanceInfos[iResetSpeedStepSignal.ProviderId].AdvanceTime);
            previousX = advanceInfos[0].AdvanceTime;
        }
        public override void AdvanceTimeOffline(InspectraRepetitiveResult result)
        {
            if (!manager.View.OfflineHost)
                return;

            base.AdvanceTimeOffline(result);
            // Offline data arrives one result per call, so the result's X becomes the end of the
            // reset read and the start of the next one. A null result changes neither.
            if (result != null)
            {
                AdvanceResetSpeedsSteps(result.X);
                previousX = result.X;
            }
        }
        public override void ResetAdvanceParameters()
        {
            base.ResetAdvanceParameters();
            // Clearing the trigger lets the first true sample after a restart count as a new
            // reset.
            bResetSpeedStepsTriggered = false;
            ResetSpeedSteps();
        }
        protected override void AddTo(CurveData cData, LinkedList<CurveData> list)
        {
            base.AddTo(cData, list);
            // Steps are evaluated only when data enters paintData, which also appends it to
            // buffer. Data held in pauseData is evaluated later, when UnPause moves it through
            // AddTo.
            if (list == paintData)
                AdvanceSpeedSteps();
        }

        public override void ClearPaintData()
        {
            base.ClearPaintData();
            speedStepBuffer.Clear();
        }

        public override double GetNewestClearanceDiameter()
        {
            // newData is checked first because it holds results not yet moved into paintData. The
            // fallback when both lists are empty is 1.0.
            if (newData.Count > 0)
                return (newData.Last.Value.Result as InspectraOrbitResult).ClearanceDiameter;
            else if (paintData.Count > 0)
                return (paintData.Last.Value.Result as InspectraOrbitResult).ClearanceDiameter;
            else
                return 1.0;
        }

        IChannelInfo2 iResetSpeedStepSignal;
        /// <summary>
        /// Speed in rpm of the last step recorded. ResetSpeedSteps sets it to 0 for Up and
        /// double.MaxValue for Down, so that GetNextSpeed is then governed by the previous result's
        /// speed.
        /// </summary>
        double lastSpeed = 0;
        private bool bResetSpeedStepsTriggered = false;

        /// <summary>
        /// Returns true when something visible changed, meaning steps were removed or lastSpeed
        /// moved. Example: direction Up, an empty buffer and lastSpeed already 0 gives false.
        /// </summary>
        public bool ResetSpeedSteps()
        {
            bool res = speedStepBuffer.Count > 0;
            speedStepBuffer.Clear();
            double previousSpeed = lastSpeed;
            lastSpeed = SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Up ? 0.0 : double.MaxValue;

            if (lastSpeed != previousSpeed)
                res = true;

            return res;
        }

        private void AdvanceSpeedSteps()
        {
            if (!SpecificOrbitSettings.EnableSpeedSteps)
                return;

            if (!bResetSpeedStepsTriggered)
            {
                // The base AddTo has already appended the new result to buffer, so results3 is the
                // result just added and results2 the one before it.
                var results2 = buffer.Last?.Previous?.Value.Result as InspectraOrbitResult;
                var results3 = buffer.Last?.Value?.Result as InspectraOrbitResult;
                if (results2 == null || results3 == null)
                    return;

                // The inline comments identify the speeds, multiplied by 60, as rpm; a Speed of 25
                // gives 1500.
                double previousSpeed = results2.Speed * 60;   // rpm
                double newSpeed = results3.Speed * 60;  // rpm

                bool rpmGoingUp = SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Up;

                if (rpmGoingUp && previousSpeed >= newSpeed)
                    return; //speed not booking progress

                if (!rpmGoingUp && previousSpeed <= newSpeed)
                    return; //speed not booking progress

                double nextStepRPM = GetNextSpeed(previousSpeed);

                double dStepSize = SpecificOrbitSettings.SpeedStepRPM; // rmp between steps

                if (SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Up)
                {
                    if (newSpeed >= nextStepRPM)
                    {
                        double speedDifference = newSpeed - nextStepRPM;
                        // Example, Up with step 500 and lastSpeed 0: previous 1400 and new 2600
                        // give nextStepRPM 1500, a difference of 1100 and 1 + floor(2.2) = 3
                        // steps, at 1500, 2000 and 2500. lastSpeed ends at 2500.
                        int nbOfSpeedSteps = 1 + (int)Math.Floor(speedDifference / dStepSize);
                        for (int i = 0; i < nbOfSpeedSteps; ++i)
                        {
                            //determine speed for the speedstep;
                            double stepSpeed = nextStepRPM + i * dStepSize;
                            lastSpeed = stepSpeed;


                            // make new speedstep point
                            SpeedStepPoint stepPoint = new SpeedStepPoint();
                            stepPoint.Speed = lastSpeed;
                            // Position of the step between the older and the newer result: for
                            // 1500 it is (1500 - 1400) / (2600 - 1400) = 0.083.
                            stepPoint.Fraction = (stepPoint.Speed - previousSpeed) / (newSpeed - previousSpeed);
                            stepPoint.LowerResult = results2;
                            stepPoint.UpperResult = results3;
                            speedStepBuffer.Add(stepPoint);
                        }
                    }
                }
                else
                {
                    if (newSpeed <= nextStepRPM)
                    {
                        double speedDifference = nextStepRPM - newSpeed;
                        int nbOfSpeedSteps = 1 + (int)Math.Floor(speedDifference / dStepSize);
                        for (int i = 0; i < nbOfSpeedSteps; ++i)
                        {
                            //determine speed for the speedstep;
                            double stepSpeed = nextStepRPM - i * dStepSize;
                            lastSpeed = stepSpeed;

                            // make new speedstep point
                            SpeedStepPoint stepPoint = new SpeedStepPoint();
                            stepPoint.Speed = lastSpeed;
                            // Going down, LowerResult is the newer, slower result, and Fraction is
                            // measured from it. With previous 2600, new 1400 and step 2500 it is 1
                            // - 100 / 1200 = 0.917, the same as (2500 - 1400) / 1200.
                            stepPoint.Fraction = 1 - (previousSpeed - stepPoint.Speed) / (previousSpeed - newSpeed);
                            stepPoint.LowerResult = results3;
                            stepPoint.UpperResult = results2;
                            speedStepBuffer.Add(stepPoint);
                        }
                    }
                }
            }

            // Runs even while a reset is triggered, so old steps still age out while no new ones
            // are detected.
            PruneSpeedStepBuffer();
        }

        private void PruneSpeedStepBuffer()
        {
            // buffer holds at least the result just added. Steps whose lower result is older than
            // the oldest buffered result are removed.
            long t = ((InspectraResult)buffer.First.Value.Result).X;
            while (speedStepBuffer.Count > 0 && speedStepBuffer[0].LowerResult != null && speedStepBuffer[0].LowerResult.X < t)
                speedStepBuffer.RemoveAt(0);
        }

        private double GetNextSpeed(double previousSpeed)
        {
            // Up returns the next multiple of the step strictly above both lastSpeed and
            // previousSpeed. Down returns the next multiple strictly below both, clamped at 0.
            // Example for Down with step 500, lastSpeed 2500 and previous 2600: the candidates are
            // 2000 and 2500, so 2000 is returned.
            double nextRPM1, nextRPM2;
            if (SpecificOrbitSettings.SpeedStepDirection == SpeedDirection.Up)
            {
                double nextRPM = ((int)(this.lastSpeed / SpecificOrbitSettings.SpeedStepRPM) + 1) * SpecificOrbitSettings.SpeedStepRPM;
                nextRPM1 = ((int)(previousSpeed / SpecificOrbitSettings.SpeedStepRPM) + 1) * SpecificOrbitSettings.SpeedStepRPM;
                return Math.Max(nextRPM, nextRPM1);
            }
            else
            {
                double nextRPM = ((int)Math.Ceiling(this.lastSpeed / SpecificOrbitSettings.SpeedStepRPM) - 1) * SpecificOrbitSettings.SpeedStepRPM;
                nextRPM2 = ((int)Math.Ceiling(previousSpeed / SpecificOrbitSettings.SpeedStepRPM) - 1) * SpecificOrbitSettings.SpeedStepRPM;
                return Math.Max(0, Math.Min(nextRPM, nextRPM2));
            }
        }

        private void AdvanceResetSpeedsSteps(long x)
        {
            if (iResetSpeedStepSignal?.Data == null)
                return;

            // Covers the same span as the orbit read because the caller updates previousX only
            // after this method returns.
            var range = new TimeRange(previousX, x);
            IChannelDataIterator iter1 = iResetSpeedStepSignal.Data.Read(ref range);
            if (iter1 == null)
                return;

            bool bMoveToNextPoint = false;

            if (iResetSpeedStepSignal?.Data != null)
            {
                iter1 = iResetSpeedStepSignal.Data.Read(ref range);

                if (iter1 != null)
                {
                    // A true sample triggers only when no trigger is active, so a run of true
                    // samples counts once, even across calls; any false sample clears the trigger
                    // for the next one.
                    iter1.GotoX(range.Begin);
                    while (!iter1.IsEob())
                    {
                        if (iter1.CurrentBool)
                        {
                            if (!bResetSpeedStepsTriggered)
                            {
                                bMoveToNextPoint = true;
                                bResetSpeedStepsTriggered = true;
                            }
                        }    
                        else
                        {
                            bResetSpeedStepsTriggered = false;
                        }
                        iter1.Next();
                    }
                }
                
            }

            // At most one reset happens per call, however many runs were seen. The chart is
            // invalidated only if the reset changed steps or lastSpeed.
            if (bMoveToNextPoint)
            {
                if (ResetSpeedSteps())
                    manager.Chart.Invalidate();
            }
        }
    }
}
