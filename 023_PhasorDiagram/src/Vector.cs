/*
 * Models one phasor of the diagram: a VectorSettings record plus references to a phase channel and
 * an amplitude channel taken from the view's data provider. AdvanceTime is the update path: it
 * reads the amplitude samples since the previous call, pairs them with the phase sample at the
 * same position, derives or adjusts the phase for power and symmetry functions, stores the result,
 * then refreshes the tables and the active graph. CurrentValue and its amplitude and phase readers
 * return the live value or, while the manager is paused, the snapshot taken by Pause. Channel
 * references are added when ids are set and removed in Dispose.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using qualelia.Utility;
using qualelia.Client.Data;
using cytaRio.Shared.PQU;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace PhasorDiagram
{
    class Vector : IArrowStyle, IComparable<Vector>
    {
        #region Member variables

        /// <summary>
        /// Holds function, input, channel ids and the Available and Enabled flags; the property
        /// setters write through to it.
        /// </summary>
        protected VectorSettings settings;

        protected GridManager gridManager;
        protected IChannelInfo channelInfoPhase;
        protected IChannelInfo channelInfoAmplitude;

        private ComplexNumber currentValue;
        private ComplexNumber pausedCurrentValue;

        /// <summary>
        /// End of the last processed time range; -1 means there is none, and it goes back to -1
        /// whenever a range comes out empty.
        /// </summary>
        private long prevTimeRef = -1;
        #endregion

        #region Construction / Loading

        /// <summary>
        /// With createChannel false no channel references are added, so IsActive stays false until
        /// PhaseId or AmplitudeId is assigned.
        /// </summary>
        public Vector(GridManager gridManager, PQUAnalogSignalFunction function, PQUInput pquInput, bool createChannel)
        {
            this.gridManager = gridManager;

            this.settings = new VectorSettings(function, pquInput);
            this.InitValues();

            if (createChannel)
                this.UpdateChannelInfos();
        }

        public Vector(GridManager gridManager, VectorSettings s)
        {
            this.gridManager = gridManager;
            this.settings = s;
            this.InitValues();            
            this.UpdateChannelInfos();            
        }

        private void InitValues()
        {
            this.currentValue = new ComplexNumber();
            this.pausedCurrentValue = new ComplexNumber();
        }


        #endregion

        #region Properties

        public GridManager GridManager
        {
            get { return this.gridManager; }
        }

        public ComplexNumber CurrentValue
        {
            get
            {
                // While paused the snapshot from Pause is returned, so the display freezes even
                // though AdvanceTime keeps updating currentValue.
                if (gridManager.Manager.Paused)
                    return pausedCurrentValue;
                else
                    return currentValue;
            }
        }

        public double CurrentAmplitude
        {
            get
            {
                if(gridManager.Manager.Paused)
                    return pausedCurrentValue.Amplitude;
                else
                    return this.CurrentValue.Amplitude;
            }
        }

        /// <summary>
        /// returns the unit string of the value (note: may contain unexpected things so check for null or empty when using it eg. on screen)
        /// </summary>
        public string Unit
        {
            get 
            {
                if (this.channelInfoAmplitude != null && this.channelInfoAmplitude.Channel != null)
                {
                    return this.channelInfoAmplitude.Channel.Unit ?? "";
                }

                return string.Empty;
            }
        }
        public double CurrentPhase
        {
            get
            {
                if (gridManager.Manager.Paused)
                    return pausedCurrentValue.Phase;
                else
                    return this.CurrentValue.Phase;
            }
        }

        public bool Available
        {
            get
            {
                return this.settings.Available;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.settings.Enabled;
            }
            set
            {
                this.settings.Enabled = value;
            }
        }

        public string PhaseId
        {
            get
            {
                return this.settings.PhaseId;
            }
            set
            {
                this.settings.PhaseId = value;
                // Resolving again right after the id changes keeps the phase reference in step
                // with the settings; an unchanged id keeps the existing reference.
                this.UpdateChannelInfo(ref this.channelInfoPhase, this.settings.PhaseId);
            }
        }

        public string AmplitudeId
        {
            get
            {
                return this.settings.AmplitudeId;
            }
            set
            {
                this.settings.AmplitudeId = value;
                this.UpdateChannelInfo(ref this.channelInfoAmplitude, this.settings.AmplitudeId);
            }
        }

        public PQUAnalogSignalFunction Function
        {
            get
            {
                return this.settings.Function;
            }
        }

        public PQUInput Input
        {
            get
            {
                return this.settings.Input;
            }
        }

        /// <summary>
        /// Coloured by input in the base class; PowerVector overrides this to colour by power
        /// value.
        /// </summary>
        public virtual Color Color
        {
            get { return this.gridManager.GetColor(Input); }
        }

        public virtual bool ArrowFill
        {
            get { return true; }
        }

        public DashStyle LineDashStyle
        {
            get
            {
                // Solid for every function except three symmetry components, which get dash,
                // dash-dot and dot so they stay apart when drawn on the same input.
                if (this.Function == PQUAnalogSignalFunction.U2Neg)
                    return DashStyle.Dash;
                else if (this.Function == PQUAnalogSignalFunction.U0Zero)
                    return DashStyle.DashDot;
                else if (this.Function == PQUAnalogSignalFunction.U2Unbalance)
                    return DashStyle.Dot;
                else
                    return DashStyle.Solid;
            }
        }

        #endregion

        public Color GetArrowColor(PQUInput input)
        {
            return this.Color;
        }

        public void AdvanceTime(long timeRef)
        {
            TimeRange range = new TimeRange(prevTimeRef, timeRef, true, false);

            // Nothing is read or updated for an empty range, and clearing prevTimeRef makes the
            // next call start from -1.
            if (range.IsEmpty)
            {
                prevTimeRef = -1;
                return;
            }


            double amplVal;
            long amplX;

            IChannelDataIterator readerAmpl = channelInfoAmplitude.Data.Read(ref range);
            // A null reader returns before prevTimeRef moves, so the next call reads again from
            // the same start.
            if (readerAmpl == null) return;

            // The first sample is always taken, with NaN counted as 0, and later samples replace
            // it only when they are not NaN. Example: samples NaN, 5, NaN, 7, NaN give amplitude 7
            // with the X of the fourth sample, while all-NaN samples give 0 at the first X.
            amplVal = (double.IsNaN(readerAmpl.CurrentDouble) ? 0 : readerAmpl.CurrentDouble);
            amplX = readerAmpl.CurrentX; 
            readerAmpl.Next();
            while(!readerAmpl.IsEob())
            {                
                var val = readerAmpl.CurrentDouble;
                if (!double.IsNaN(val))
                {
                    amplVal = val;
                    amplX = readerAmpl.CurrentX;
                }
                readerAmpl.Next();
            }

            // Phase is read at the X of the chosen amplitude so both parts come from the same
            // sample time; NaN means there is no usable phase channel or reader.
            double phaseVal = GetCurrentValue(range, amplX, channelInfoPhase);
            if (double.IsNaN(phaseVal))
            {
                //no phase data... check if we're a power vector that makes up its phase value from P and Q or power factor
                //or that we're a symmetry vector for which we can use U1 Positive Phase
                phaseVal = CalculatePhase(amplVal);
            }
            else if (this.Function == PQUAnalogSignalFunction.PowerFactor)
            {
                //we do have a phase value... check the postive and negative ones and adjust accordingly
                if (gridManager.GridIsPQU)
                    phaseVal = ConvertPowerFactorToPhase(phaseVal);
                else
                {
                    // Outside a PQU grid the angle comes from the magnitudes of the grid's active
                    // P and Q instead. Example: P 4 and Q 3 give atan(0.75), about 0.6435 rad, the
                    // same angle a power factor of 0.8 gives on the other branch.
                    double activeValueP = gridManager.GetActivePowerValueAbs(PQUAnalogSignalFunction.PositivePowerP);
                    double reactiveValueQ = gridManager.GetActivePowerValueAbs(PQUAnalogSignalFunction.ReactivePowerQ);
                    phaseVal = ConvertPAndQFactorToPhase(activeValueP, reactiveValueQ);
                }

                double activePhasePVal = gridManager.GetActivePowerValuePhase(PQUAnalogSignalFunction.PositivePowerP);
                double reacivePhaseQval = gridManager.GetActivePowerValuePhase(PQUAnalogSignalFunction.ReactivePowerQ);

                //but if phase of P or Q powervalues not pointing in default direction then adjust accordingly
                if (activePhasePVal == Math.PI) //if -P, we need the complement to get our inner angle to be between -90 and 90 degree
                {
                    if (reacivePhaseQval == Math.PI * 0.5) //if +Q then it means we're capacative => negative phase now
                    {
                        // Example: an inner angle of 0.6435 with P at π and Q at +π/2 becomes π -
                        // 0.6435, about 2.498 rad.
                        phaseVal = Math.PI - phaseVal;
                    }
                    else //it's -Q => we're inductive
                    {
                        phaseVal = Math.PI + phaseVal;
                    }
                }
                else if (reacivePhaseQval == -Math.PI * 0.5) //we're inductive
                {
                    phaseVal *= -1;
                }
            }
            else if (SymmetryVector.IsSymmetryValueFunction(this.Function))
            {
                // A symmetry vector with a NaN phase never gets here, because it took the first
                // branch, where CalculatePhase returns NaN and UpdateCurrentValues then keeps the
                // old phase. The shift is added without wrapping, so U2Neg on L2 at 1.0 rad
                // becomes about 5.189 rad.
                phaseVal += CalculateSymmetryPhaseShift(phaseVal);
            }

            // For P and Q the sign has already set the phase, so only the magnitude is stored: P
            // of -5 becomes phase π and amplitude 5.
            double amplitude = Math.Abs(amplVal);
            UpdateCurrentValues(phaseVal, amplitude);

            // Both table updates run for every vector type, and the active graph is invalidated
            // before prevTimeRef advances so the next range starts at this timeRef.
            gridManager.TableManager.UpdatePowerVectorValues(this.settings.Function);
            gridManager.TableManager.UpdateSymmetryVectorValues(this.settings.Function);            
            gridManager.ActiveGraphManager.Graph.Invalidate();
            prevTimeRef = timeRef;

        }
        private double ConvertPowerFactorToPhase(double powerFactor)
        {
            // The power factor is clamped to [-1, 1] and its sign dropped before acos, so the
            // result lies between 0 and π/2; 0.8 gives about 0.6435 rad.
            return Math.Acos(Math.Abs(Math.Max(-1.0, Math.Min(1.0, powerFactor))));
        }
        private double ConvertPAndQFactorToPhase(double P, double Q)
        {
            // P of zero is treated as a purely reactive angle of π/2, which also avoids dividing
            // by zero.
            if (P == 0)
                return Math.PI * 0.5;
            else
                return Math.Atan(Math.Abs(Q) / Math.Abs(P));
        }

        /// <summary>
        /// A NaN part leaves that part's previous value in place instead of overwriting it.
        /// </summary>
        private void UpdateCurrentValues(double phaseVal, double amplVal)
        {
            if (!double.IsNaN(amplVal))
                this.currentValue.Amplitude = amplVal;

            if (!double.IsNaN(phaseVal))
                this.currentValue.Phase = phaseVal;
        }

        /// <summary>
        /// Only P, Q and S can produce a phase from their own value: P points at 0 or π and Q at
        /// +π/2 or -π/2 by sign, S always at 0, and every other function gets NaN.
        /// </summary>
        private double CalculatePhase(double amplVal)
        {
            if (this.settings.Function == PQUAnalogSignalFunction.PositivePowerP)
            {
                return amplVal >= 0 ? 0 : Math.PI;
            }
            else if (this.settings.Function == PQUAnalogSignalFunction.ReactivePowerQ)
            {
                return amplVal >= 0 ? Math.PI * 0.5 : -Math.PI * 0.5;
            }
            else if (this.settings.Function == PQUAnalogSignalFunction.ApparentPowerS)
            {
                return 0;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// The shift depends on function and input: U2Neg adds 4π/3 on L2 and 2π/3 on any other
        /// input except L1, U0Zero does the reverse, and U1Pos or L1 add nothing.
        /// </summary>
        private double CalculateSymmetryPhaseShift(double U1Phase)
        {
            if (!SymmetryVector.IsSymmetryValueFunction(this.Function))
                return 0;

            if (this.Function == PQUAnalogSignalFunction.U1Pos)
            {
                return 0;
            }
            else if(this.Function == PQUAnalogSignalFunction.U2Neg)
            {
                if (this.Input == PQUInput.L1)
                {
                    return 0;
                }
                else if(this.Input == PQUInput.L2)
                {
                    return Math.PI * 4/3   ;
                }
                else
                {
                    return Math.PI * 2/3;
                }
           }
            else if (this.Function == PQUAnalogSignalFunction.U0Zero)
            {
                if (this.Input == PQUInput.L1)
                {
                    return 0;
                }
                else if (this.Input == PQUInput.L2)
                {
                    return Math.PI * 2 / 3;
                }
                else
                {
                    return Math.PI * 4 / 3;
                }
            }
            return 0;
        }

        private double GetCurrentValue(TimeRange range, long currentX, IChannelInfo info)
        {
            double value = double.NaN;
            // NaN is returned when the channel is missing, invalid, has no data or yields no
            // reader.
            if (info != null && info.Data != null && info.Valid)
            {
                IChannelDataIterator reader = info.Data.Read(ref range);
                if (reader != null)
                {
                    reader.GotoX(currentX);
                    value = reader.CurrentDouble;
                }
            }
            return value;
        }

        public void Dispose()
        {
            this.DisposeChannelInfo(ref this.channelInfoPhase);
            this.DisposeChannelInfo(ref this.channelInfoAmplitude);
        }

        private void DisposeChannelInfo(ref IChannelInfo info)
        {
            IDataProvider provider = this.gridManager.Manager.View.Provider;
            if(provider != null && info != null)
                provider.RemoveReferences(new string[] { info.Id });

            // Cleared even when there is no provider to release the reference through.
            info = null;
        }

        private void UpdateChannelInfos()
        {
            this.UpdateChannelInfo(ref this.channelInfoPhase, this.settings.PhaseId);
            this.UpdateChannelInfo(ref this.channelInfoAmplitude, this.settings.AmplitudeId);
        }

        private void UpdateChannelInfo(ref IChannelInfo info, string id)
        {
            IDataProvider provider = this.gridManager.Manager.View.Provider;
            IChannelInfo[] infos = null;

            // An unchanged id keeps the existing reference; otherwise the old one is released
            // before the new one is added, so the vector never holds two references for one field.
            if (info != null)
            {
                if (id == info.Id)
                    return;

                if (provider != null)
                    provider.RemoveReferences(new string[] { info.Id });

                info = null;
            }

            // As on the release path, the provider is only called when it is present.
            if (provider != null)
                infos = provider.AddReferences(new string[] { id });
            // With no provider or no returned info the reference stays null, which makes IsActive
            // false.
            if (infos != null && infos.Length > 0)
                info = infos[0];
        }

        /// <summary>
        /// Appends ids to the caller's list without clearing it or checking for duplicates; missing
        /// references are skipped.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (this.channelInfoPhase != null)
                channels.Add(this.channelInfoPhase.Id);
            if (this.channelInfoAmplitude != null)
                channels.Add(this.channelInfoAmplitude.Id);
        }

        /// <summary>
        /// tells whether this vector has any realtime data or is it just UI (doesn't change it).
        /// </summary>
        public bool IsActive
        {
            get
            {
                bool hasLinePhase = (this.channelInfoPhase != null && this.channelInfoPhase.Valid && this.channelInfoPhase.Data != null);
                bool hasLineAmplitude = (this.channelInfoAmplitude != null && this.channelInfoAmplitude.Valid && this.channelInfoAmplitude.Data != null);

                return (hasLinePhase && hasLineAmplitude);
            }
        }

        /// <summary>
        /// Sets the values to pause values
        /// </summary>
        public void Pause()
        {
            // A clone, so later updates to currentValue do not change the frozen snapshot.
            this.pausedCurrentValue = currentValue.Clone();
        }

        /// <summary>
        /// Resets the pause values. Should be used when resuming.
        /// </summary>
        public void UnPause()
        {
            ResetPauseValues();
        }

        private void ResetPauseValues()
        {
            pausedCurrentValue.Reset();
        }

        private void ResetRealtimeValues()
        {
            currentValue.Reset();
        }

        /// <summary>
        /// Clears both the live value and the snapshot through ComplexNumber.Reset, whereas UnPause
        /// clears only the snapshot.
        /// </summary>
        public void ResetValues()
        {
            ResetPauseValues();
            ResetRealtimeValues();
        }

        /// <summary>
        /// Orders by the integer value of Input first and Function second, so a sorted list groups
        /// vectors by phase input.
        /// </summary>
        public int CompareTo(Vector other)
        {
            int input = (int)this.Input;
            int otherInput = (int)other.Input;

            if (input != otherInput)
                return input.CompareTo(otherInput);

            int func = (int)other.Function;
            return ((int)this.Function).CompareTo(func);
        }
    }
}
