/*
 * Binds one phasor to its phase, amplitude and frequency channels and keeps its latest sample for
 * drawing. PhasorSettings holds the stored channel ids, input kind and flags, and Phasor turns
 * those ids into channel references through the view's data provider, releasing them when an id
 * changes or on Dispose. Each AdvanceTime call reads the newest phase sample in the range since
 * the previous call, samples amplitude and frequency at that same x, stores the result, and asks
 * the table and the active graph to refresh. Pause snapshots the live value, so the getters return
 * a frozen copy until UnPause clears it. ReferenceUtil expresses a value's phase relative to a
 * reference phasor.
 */
using qualelia.Plugins;
using qualelia.Data;
using qualelia.Processing;
using cytaRio = qualelia.Processing;
using cytaRioPQU = cytaRio.Shared.PQU;

using qualelia.Client.View;
using qualelia.Client.Data;

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Math = System.Math;
using System.Xml;

namespace PhasorDiagram
{
    class Phasor : IArrowStyle
    {
        #region Private Fields

        /// <summary>
        /// Stored configuration; the id properties below write through to it and then rebind the
        /// matching channel.
        /// </summary>
        protected PhasorSettings settings = null;
        protected GridManager gridManager = null;

        //for real time playing
        protected IChannelInfo channelInfoPhase = null;
        protected IChannelInfo channelInfoAmplitude = null;
        protected IChannelInfo channelInfoFrequency = null;

        /// <summary>
        /// Live value, mutated in place by UpdateCurrentValues; it starts with NaN amplitude and
        /// phase, so Valid is false until a sample arrives.
        /// </summary>
        private ComplexNumber currentValue;

        private double currentFrequency;

        /// <summary>
        /// Filled by Pause with a Clone, so later live updates cannot change it; UnPause resets it
        /// to NaN.
        /// </summary>
        private ComplexNumber pausedCurrentValue; //stores values when play/pauzed
        private double pausedCurrentFrequency;
        /// <summary>
        /// Time reference of the last completed AdvanceTime, used as the start of the next read
        /// range; it is -1 before the first read and after an empty range.
        /// </summary>
        private long prevTimeRef = -1; //for realtime

        #endregion
        #region Constructor

        /// <summary>
        /// With createChannel false no channel references are taken, so AdvanceTime returns early
        /// and IsActive stays false until an id property is set.
        /// </summary>
        public Phasor(GridManager gridManager, cytaRioPQU.PQUInput input, bool createChannel)
        {
            this.gridManager = gridManager;
            settings = new PhasorSettings(input);
            InitValues();
            if (createChannel)
                UpdateChannelInfos();
        }

        /// <summary>
        /// Used by LoadFromXml; unlike the other constructor it binds the channels named in the
        /// given settings unconditionally.
        /// </summary>
        public Phasor(GridManager gridManager, PhasorSettings s)
        {
            this.gridManager = gridManager;
            settings = s;
            InitValues();
            UpdateChannelInfos();
        }

        private void InitValues()
        {
            this.currentValue = new ComplexNumber();
            this.pausedCurrentValue = new ComplexNumber();
            this.currentFrequency = double.NaN;
            this.pausedCurrentFrequency = double.NaN;

        }
        #endregion
        #region Public Properties

        public GridManager GridManager => this.gridManager;

        /// <summary>
        /// While the manager is paused this returns the snapshot object itself, so callers see the
        /// frozen value rather than the live one.
        /// </summary>
        public ComplexNumber CurrentValue
        {
            get
            {
                if (this.gridManager.Manager.Paused)
                    return this.pausedCurrentValue;
                return this.currentValue;
            }
        }

        /// <summary>
        /// When paused the snapshot amplitude is read directly; otherwise CurrentValue is
        /// consulted, which then returns the live value.
        /// </summary>
        public double CurrentAmplitude
        {
            get
            {
                if (this.gridManager.Manager.Paused)
                    return this.pausedCurrentValue.Amplitude;
                return this.CurrentValue.Amplitude;
            }
        }

        /// <summary>
        /// Returns an empty string when there is no amplitude channel, no channel behind it, or no
        /// unit on it.
        /// </summary>
        public string Unit
        {
            get
            {
                if (this.channelInfoAmplitude == null)
                    return string.Empty;
                if (this.channelInfoAmplitude.Channel == null)
                    return string.Empty;
                return this.channelInfoAmplitude.Channel.Unit ?? "";
            }
        }

        public double CurrentPhase
        {
            get
            {
                if (this.gridManager.Manager.Paused)
                    return this.pausedCurrentValue.Phase;
                return this.CurrentValue.Phase;
            }
        }

        public double CurrentFrequency
        {
            get
            {
                if (this.gridManager.Manager.Paused)
                    return this.pausedCurrentFrequency;
                return this.currentFrequency;
            }
        }

        /// <summary>
        /// The classification comes only from the input kind in the settings, not from channel
        /// data; any phasor that is not a current counts as a voltage.
        /// </summary>
        public bool IsCurrent => cytaRioPQU.PQUFunctionPhasorInfo.IsCurrent(this.settings.Input);

        public bool IsVoltage => !this.IsCurrent;


        public bool IsReference
        {
            get { return this.settings.IsReference; }
            set { this.settings.IsReference = value; }
        }

        public bool Available => this.settings.Available;

        public bool Enabled
        {
            get { return this.settings.Enabled; }
            set { this.settings.Enabled = value; }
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
                // Rebinding releases the old channel reference only when the new id actually
                // differs from the bound one.
                UpdateChannelInfo(ref this.channelInfoPhase, this.settings.PhaseId);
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
                UpdateChannelInfo(ref this.channelInfoAmplitude, this.settings.AmplitudeId);
            }
        }

        public string FrequenyId
        {
            get
            {
                return this.settings.FrequencyId;
            }
            set
            {
                this.settings.FrequencyId = value;
                UpdateChannelInfo(ref this.channelInfoFrequency, this.settings.FrequencyId);
            }
        }

        public cytaRioPQU.PQUInput Input
        {
            get
            {
                return this.settings.Input;
            }
            set
            {
                this.settings.Input = value;
            }
        }

        /// <summary>
        /// The grid manager looks the colour up by input, so phasors with the same input draw in
        /// the same colour.
        /// </summary>
        public Color Color => this.gridManager.GetColor(this.Input);

        /// <summary>
        /// Voltage arrows are filled and current arrows are not, matching the fill flag that
        /// PhasorGraph passes to DrawArrow.
        /// </summary>
        public bool ArrowFill => this.IsVoltage;

        public Color GetArrowColor(cytaRioPQU.PQUInput input)
        {
            return this.Color;
        }


        public DashStyle LineDashStyle => DashStyle.Solid;
        #endregion

        #region AdvanceTime

        /// <summary>
        /// Called with each new time reference and reads only the data between the previous
        /// completed call and this one.
        /// </summary>
        public void AdvanceTime(long timeRef)
        {

            TimeRange timeRange = new TimeRange(this.prevTimeRef, timeRef);
            // An empty range means no new time has passed; the start marker goes back to -1 and
            // nothing is read or redrawn.
            if (timeRange.IsEmpty == true)
            {
                this.prevTimeRef = -1;
                return;
            }

            // Returning here leaves prevTimeRef unchanged, so once both channels are bound the
            // next range still starts at the last completed call.
            if (this.channelInfoPhase == null || this.channelInfoAmplitude == null)
                return;

            double perPhase = double.NaN;
            long timeX = -1;

            // The loop walks the whole range and keeps only the last sample, so perPhase and timeX
            // end up as the newest phase value and its x position.
            if (this.channelInfoPhase.Data != null && this.channelInfoPhase.Valid && this.channelInfoPhase.Data != null)
            {
                IChannelDataIterator dataIterator = this.channelInfoPhase.Data.Read(ref timeRange);
                if (dataIterator != null)
                {
                    while (!dataIterator.IsEob())
                    {
                        perPhase = dataIterator.CurrentDouble;
                        timeX = dataIterator.CurrentX;
                        dataIterator.Next();
                    }
                }
            }

            // Amplitude and frequency are sampled at the phase sample's x, so all three describe
            // the same instant; if the range held no phase sample, timeX is still -1.
            double perAmpl = this.GetCurrentValue(timeRange, timeX, this.channelInfoAmplitude);
            double perFreq = this.GetCurrentValue(timeRange, timeX, this.channelInfoFrequency);

            UpdateCurrentValues(perPhase, perAmpl, perFreq);

            // The table values are updated before the graph is invalidated, so both show the
            // sample just stored.
            this.gridManager.TableManager.UpdatePhasorValues(this.Input);

            this.gridManager.ActiveGraphManager.Graph.Invalidate();

            // This is advanced only after a full pass, so the next range starts where this one
            // ended.
            this.prevTimeRef = timeRef;
        }

        /// <summary>
        /// The update is skipped only when phase and amplitude are both NaN; if just one of them is
        /// NaN it is still written, which makes Valid false and hides the arrow. A NaN frequency
        /// keeps the previous frequency, so a missing frequency channel does not erase a known
        /// value.
        /// </summary>
        private void UpdateCurrentValues(double phaseVal, double amplVal, double freqVal)
        {
            if (double.IsNaN(phaseVal) && double.IsNaN(amplVal))
                return;
            this.currentValue.Phase = phaseVal;
            this.currentValue.Amplitude = amplVal;
            if (!double.IsNaN(freqVal))
                this.currentFrequency = freqVal;
        }

        /// <summary>
        /// Moves the iterator to currentX and returns the value found there; the result is NaN when
        /// the channel is unbound, invalid, has no data or yields no iterator.
        /// </summary>
        private double GetCurrentValue(TimeRange range, long currentX, IChannelInfo info)
        {
            double val = double.NaN;

            if (info != null && info.Data != null && info.Valid && info.Data != null)
            {
                IChannelDataIterator dataIterator = info.Data.Read(ref range);
                if (dataIterator != null)
                {
                    dataIterator.GotoX(currentX);
                    val = dataIterator.CurrentDouble;
                }
            }

            return val;
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Releases all three channel references; afterwards GetChannels adds nothing and IsActive
        /// is false.
        /// </summary>
        public void Dispose()
        {
            this.DisposeChannelInfo(ref this.channelInfoPhase);
            this.DisposeChannelInfo(ref this.channelInfoAmplitude);
            this.DisposeChannelInfo(ref this.channelInfoFrequency);
        }

        /// <summary>
        /// The field is cleared even when there is no provider, so a disposed phasor holds no
        /// channel reference.
        /// </summary>
        private void DisposeChannelInfo(ref IChannelInfo info)
        {
            IDataProvider provider = this.gridManager.Manager.View.Provider;

            if (provider != null && info != null)
            {
                provider.RemoveReferences(new string[] { info.Id });
            }
            info = null;
        }

        #endregion
        #region ChannelInfo init

        private void UpdateChannelInfos()
        {
            UpdateChannelInfo(ref channelInfoPhase, this.settings.PhaseId);
            UpdateChannelInfo(ref channelInfoAmplitude, this.settings.AmplitudeId);
            UpdateChannelInfo(ref channelInfoFrequency, this.settings.FrequencyId);
        }

        /// <summary>
        /// Example: rebinding from channel A to channel B removes A's reference, then adds B and
        /// keeps the first info returned. If id equals the bound info's id, the existing reference
        /// is kept and the provider is not called. Without a provider the field ends up null.
        /// </summary>
        private void UpdateChannelInfo(ref IChannelInfo info, string id)
        {
            IDataProvider provider = this.gridManager.Manager.View.Provider;
            IChannelInfo[] infos = null;

            if (info != null)
            {
                if (id == info.Id)
                    return;
                if (provider != null)
                    provider.RemoveReferences(new string[] { info.Id });
                info = null;
            }

            infos = provider?.AddReferences(new string[] { id });
            if (infos != null && infos.Length > 0)
                info = infos[0];
        }

        #endregion

        #region GetChannels
        /// <summary>
        /// Appends the ids of bound channels only, in phase, amplitude, frequency order; the list
        /// is not cleared first.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (this.channelInfoPhase != null)
                channels.Add(this.channelInfoPhase.Id);
            if (this.channelInfoAmplitude != null)
                channels.Add(this.channelInfoAmplitude.Id);
            if (this.channelInfoFrequency != null)
                channels.Add(this.channelInfoFrequency.Id);
        }
        #endregion

        #region IsActive
        /// <summary>
        /// Frequency is optional here: a phasor is active once its phase and amplitude channels are
        /// both valid and carry data.
        /// </summary>
        public bool IsActive
        {
            get
            {
                bool bPhase = (this.channelInfoPhase != null && this.channelInfoPhase.Valid == true && this.channelInfoPhase.Data != null);
                bool bAmplitude = (this.channelInfoAmplitude != null && this.channelInfoAmplitude.Valid == true && this.channelInfoAmplitude.Data != null);

                return (bPhase && bAmplitude);
            }
        }
        #endregion
        #region Pause/UnPause
        /// <summary>
        /// Clone is needed because UpdateCurrentValues keeps mutating currentValue in place;
        /// sharing the reference would let the frozen value drift with live data.
        /// </summary>
        public void Pause()
        {
            this.pausedCurrentValue = this.currentValue.Clone();
            this.pausedCurrentFrequency = this.currentFrequency;
        }

        /// <summary>
        /// Drops the snapshot back to NaN values; the live value is left untouched.
        /// </summary>
        public void UnPause()
        {
            this.ResetPauseValues();
        }

        private void ResetPauseValues()
        {
            this.pausedCurrentValue.Reset();
            this.pausedCurrentFrequency = double.NaN;
        }

        private void ResetRealtimeValues()
        {
            this.currentValue.Reset();
            this.currentFrequency = double.NaN;
        }
        #endregion

        #region Reset
        /// <summary>
        /// Clears both the snapshot and the live values, so PhasorGraph skips this phasor until the
        /// next sample arrives.
        /// </summary>
        public void ResetValues()
        {
            ResetPauseValues();
            ResetRealtimeValues();
        }
        #endregion

        #region Load/Save

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// The settings are read from the node and the channels are bound straight away through the
        /// grid manager's provider.
        /// </summary>
        public static Phasor LoadFromXml(XmlNode phasorNode, GridManager gm)
        {
            PhasorSettings s = PhasorSettings.LoadFromXml(phasorNode);
            return new Phasor(gm, s);
        }
        #endregion
    }

    /// <summary>
    /// Stored configuration for one phasor: input kind, the three channel ids, a name, and the
    /// reference and enabled flags.
    /// </summary>
    public class PhasorSettings
    {
        private string name;
        private string phaseId;
        private string amplitudeId;
        private string freqId;
        private bool bReference;
        private cytaRioPQU.PQUInput input;
        private bool enabled;

        public PhasorSettings(cytaRioPQU.PQUInput input)
        {
            this.input = input;
            this.phaseId = string.Empty;
            this.amplitudeId = string.Empty;
            this.freqId = string.Empty;
            this.name = string.Empty;
            this.bReference = false;
            this.enabled = false;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        /// <summary>
        /// Example: an enabled phasor with phase and amplitude ids set but no frequency id is still
        /// available, because frequency is not checked.
        /// </summary>
        public bool Available => this.enabled &&
                                 !string.IsNullOrEmpty(this.phaseId) &&
                                 !string.IsNullOrEmpty(this.amplitudeId);

        public string PhaseId
        {
            get => this.phaseId;
            set => this.phaseId = value;
        }

        public string AmplitudeId
        {
            get => this.amplitudeId;
            set => this.amplitudeId = value;
        }

        public string FrequencyId
        {
            get => this.freqId;
            set => this.freqId = value;
        }

        public bool IsReference
        {
            get => this.bReference;
            set => this.bReference = value;
        }

        public cytaRioPQU.PQUInput Input
        {
            get => this.input;
            set => this.input = value;
        }

        public bool Enabled
        {
            get => this.enabled;
            set => this.enabled = value;
        }

        /// <summary>
        /// Produces a separate settings object that carries every stored field.
        /// </summary>
        public PhasorSettings Clone()
        {
            return new PhasorSettings(this.input)
            {
                input = this.input,
                enabled = this.enabled,
                phaseId = this.phaseId,
                amplitudeId = this.amplitudeId,
                freqId = this.freqId,
                IsReference = this.bReference,
                Name = this.name
            };
        }
        #region Load/Save
        /// <summary>
        /// Writes one Phasor element with seven child elements, storing input as its integer value;
        /// LoadFromXml reads the same element names back.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Phasor");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "input", (int)this.input);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "phaseId", this.phaseId);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "amplitudeId", this.amplitudeId);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "freqId", this.freqId);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "isReference", this.IsReference);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "enabled", this.enabled);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "name", this.name);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Each missing element falls back to a default: the ids keep the constructor's values,
        /// both flags become false and the name is empty.
        /// </summary>
        public static PhasorSettings LoadFromXml(XmlNode node)
        {
            PhasorSettings s = new PhasorSettings((cytaRioPQU.PQUInput)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "input", 1000));
            s.phaseId = qualelia.View.Utility.XmlHelper.LoadElementString(node, "phaseId", s.phaseId);
            s.amplitudeId = qualelia.View.Utility.XmlHelper.LoadElementString(node, "amplitudeId", s.amplitudeId);
            s.freqId = qualelia.View.Utility.XmlHelper.LoadElementString(node, "freqId", s.freqId);
            s.IsReference = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "isReference", false);
            s.Enabled = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "enabled", false);
            s.name = qualelia.View.Utility.XmlHelper.LoadElementString(node, "name", string.Empty);
            return s;
        }
        #endregion
    }

    public class ReferenceUtil
    {
        /// <summary>
        /// Keeps the amplitude and subtracts the reference phase without wrapping. Example: phase
        /// 1.0 against reference 0.4 gives 0.6, and 0.1 against 6.0 gives -5.9, which cosine and
        /// sine treat like its wrapped equivalent.
        /// </summary>
        public static ComplexNumber GetRelativeToRef(ComplexNumber input, ComplexNumber referenceInput)
        {
            double amp = input.Amplitude;

            double phase = input.Phase - referenceInput.Phase;

            return new ComplexNumber(amp, phase);
        }
    }
}
