/*
 * Keeps the latest reading of one measurement channel, chosen by signal function and input, for
 * the phasor diagram, with its persisted settings held in SingleValueSettings. The channel is
 * bound through the view's data provider: setting or loading an id adds a provider reference, and
 * changing the id or calling Dispose removes the old one. Each AdvanceTime call reads the samples
 * between the previous and the new time reference and keeps the last valid one, then asks the
 * table manager to refresh symmetry values for symmetry-vector functions. Pause copies the live
 * value so CurrentValue can return it while the manager is paused, and settings round-trip through
 * XML.
 */
using qualelia.Client.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using cytaRio.Shared.PQU;
using qualelia.View.Utility;
using System.Xml;

namespace PhasorDiagram
{
    /// <summary>
    /// Instances sort by input first and then by function, both compared as their integer enum
    /// values, so values on the same input end up next to each other.
    /// </summary>
    class SingleValue : IComparable<SingleValue>
    {
        protected GridManager gridManager;
        protected SingleValueSettings settings;
        protected IChannelInfo channelInfo;


        //store realtime value
        private double currentValue;

        //store the paused value
        private double pausedCurrentValue;

        /// <summary>
        /// A value of -1 means there is no usable previous time; AdvanceTime falls back to it after
        /// an empty range and otherwise stores each processed time here.
        /// </summary>
        private long prevTimeRef = -1;
        //-----------------------------------------------------------------

        public SingleValue(GridManager gridManager, PQUAnalogSignalFunction function, PQUInput pquInput, bool createChannel)
        {
            this.gridManager = gridManager;
            this.settings = new SingleValueSettings(function, pquInput);

            InitValues();

            if (createChannel)
                UpdateChannelInfos();
        }

        /// <summary>
        /// Always binds the channel for the settings' id; LoadFromXml builds instances through this
        /// constructor.
        /// </summary>
        public SingleValue(GridManager gridManager, SingleValueSettings s)
        {
            this.gridManager = gridManager;

            this.settings = s;

            InitValues();

            UpdateChannelInfos();
        }

        private void InitValues()
        {
            
        }

        public GridManager GridManager
        {
            get { return this.gridManager; }
        }

        /// <summary>
        /// While the manager is paused this returns the snapshot taken by Pause, which is NaN after
        /// UnPause or ResetValues.
        /// </summary>
        public double CurrentValue
        {
            get
            {
                if (this.gridManager.Manager.Paused)
                    return this.pausedCurrentValue;
                else
                    return this.currentValue; 
            }
        }

        public bool Available
        {
            get { return settings.Available; }
        }

        public bool Enabled
        {
            get { return settings.Enabled; }
            set
            {
                settings.Enabled = value;
            }
        }

        /// <summary>
        /// Changing the id rebinds the channel; assigning the same id leaves the existing binding
        /// untouched.
        /// </summary>
        public string Id
        {
            get { return settings.Id; }
            set
            {
                settings.Id = value;
                UpdateChannelInfo(ref this.channelInfo, settings.Id);
            }
        }

        public PQUAnalogSignalFunction Function
        {
            get { return settings.Function; }
        }

        public PQUInput Input
        {
            get { return settings.Input; }
        }

        public int ColorIndex
        {
            get { return settings.ColorIndex; }
            set { settings.ColorIndex = value; }
        }

        /// <summary>
        /// An out-of-range index falls back to the first pool colour, e.g. index 9 with a
        /// six-colour pool gives c[0].
        /// </summary>
        public Color Color
        {
            get
            {
                Color[] c = this.gridManager.Manager.ResourceSettings.colorPool;
                if (ColorIndex >= 0 && ColorIndex < c.Length)
                    return c[ColorIndex];
                else
                    return c[0];
            }
        }

        /// <summary>
        /// Without a bound channel the method returns before prevTimeRef is updated, so the next
        /// call reads again from the same starting point.
        /// </summary>
        public void AdvanceTime(long timeRef)
        {
            TimeRange range = new TimeRange(this.prevTimeRef, timeRef);

            if (range.IsEmpty)
            {
                // The new timeRef is not stored here, so the next call builds its range from -1.
                this.prevTimeRef = -1;
                return;
            }

            if (this.channelInfo == null)
                return;

            double val = double.NaN;
            if (channelInfo.Data != null && channelInfo.Valid && channelInfo.Data != null)
            {
                IChannelDataIterator iter = channelInfo.Data.Read(ref range);
                if (iter != null)
                {
                    // Walks to the end of the returned buffer and keeps only the last sample, so
                    // several samples in one range collapse to the newest value.
                    while (!iter.IsEob())
                    {
                        val = iter.CurrentDouble;
                        long curX = iter.CurrentX;
                        iter.Next();
                    }
                }
            }

            // If no sample was read val is still NaN, and UpdateCurrentValue then keeps the
            // previous value.
            UpdateCurrentValue(val);

            // SymmetryVector1 triggers a refresh keyed by Ampl and SymmetryVector2 one keyed by
            // NPhase; any other function triggers none.
            if (this.settings.Function == PQUAnalogSignalFunction.SymmetryVector1)
                this.gridManager.TableManager.UpdateSymmetryVectorValues(PQUAnalogSignalFunction.Ampl);
            else if (settings.Function == PQUAnalogSignalFunction.SymmetryVector2)
                this.gridManager.TableManager.UpdateSymmetryVectorValues(PQUAnalogSignalFunction.NPhase);

            this.prevTimeRef = timeRef;
        }

        void UpdateCurrentValue(double val)
        {
            if (!double.IsNaN(val))
            {
                this.currentValue = val;
            }
        }

        /// <summary>
        /// Turns the sign of a value into an angle: for NPhase, -3 gives π and 0 or above gives 0;
        /// for Freq the result is +π/2 or -π/2; any other function gives NaN.
        /// </summary>
        double CalculatePhase(double amplVal)
        {
            if (settings.Function == PQUAnalogSignalFunction.NPhase)
            {
                if (amplVal >= 0)
                    return 0;
                else
                    return Math.PI;
            }
            else if (settings.Function == PQUAnalogSignalFunction.Freq)
            {
                if (amplVal >= 0)
                    return Math.PI / 2.0;
                else
                    return -Math.PI / 2.0;
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns the rotation for a symmetry component by input: SymmetryVector1 gives 0 for L1,
        /// 2π/3 for L2 and 4π/3 for any other input, while SymmetryVector2 swaps the last two; Ampl
        /// and non-symmetry functions give 0.
        /// </summary>
        double CalculateSymmetryPhaseShift(double U1Phase)
        {
            if (!SymmetryVector.IsSymmetryValueFunction(Function))
                return 0;

            if (Function == PQUAnalogSignalFunction.Ampl)
            {
                return 0;
            }
            else if (Function == PQUAnalogSignalFunction.SymmetryVector1)
            {
                if (Input == PQUInput.L1)
                    return 0;
                if (Input == PQUInput.L2)
                    return 2 * Math.PI / 3;
                else
                    return 4 * Math.PI / 3;
            }
            else if (Function == PQUAnalogSignalFunction.SymmetryVector2)
            {
                if (Input == PQUInput.L1)
                    return 0;
                if (Input == PQUInput.L2)
                    return 4 * Math.PI / 3;
                else
                    return 2 * Math.PI / 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlike AdvanceTime, this moves the iterator straight to currentX and reads a single
        /// sample, returning NaN when the channel is unbound or invalid or when the read returns no
        /// iterator.
        /// </summary>
        private double GetCurrentValue(TimeRange range, long currentX, IChannelInfo info)
        {
            double val = double.NaN;

            if (info != null && info.Data != null && info.Valid && info.Data != null)
            {
                IChannelDataIterator iter = info.Data.Read(ref range);
                if (iter != null)
                {
                    iter.GotoX(currentX);
                    val = iter.CurrentDouble;
                }
            }

            return val;
        }

        public void Dispose()
        {
            DisposeChannelInfo(ref channelInfo);
        }

        /// <summary>
        /// The reference is released only when a provider exists, but the caller's field is cleared
        /// either way.
        /// </summary>
        void DisposeChannelInfo(ref IChannelInfo info)
        {
            IDataProvider prov = this.gridManager.Manager.View.Provider;
            if (prov != null && info != null)
            {
                prov.RemoveReferences(new string[] { info.Id });
            }
            info = null;
        }

        void UpdateChannelInfos()
        {
            UpdateChannelInfo(ref this.channelInfo, settings.Id);
        }

        /// <summary>
        /// Releases the old reference before adding the new one, and takes the first info the
        /// provider returns; if it returns none, info stays null and the value stays inactive.
        /// </summary>
        void UpdateChannelInfo(ref IChannelInfo info, string id)
        {
            IDataProvider prov = this.gridManager.Manager.View.Provider;

            IChannelInfo[] updatedInfo = null;

            if (info != null)
            {
                if (id == info.Id)
                {
                    return;
                }
                else
                {
                    if (prov != null)
                    {
                        prov.RemoveReferences(new string[] { info.Id });
                    }

                    info = null;
                }
            }

            // This is called even when the id is empty, but only when a provider is present, the
            // way it is above.
            if (prov != null)
                updatedInfo = prov.AddReferences(new string[] { id });

            if (updatedInfo != null && updatedInfo.Length > 0)
            {
                info = updatedInfo[0];
            }
        }

        /// <summary>
        /// Adds nothing when no channel is bound, so callers only collect ids that hold a provider
        /// reference.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (channelInfo != null)
                channels.Add(channelInfo.Id);
        }

        /// <summary>
        /// True only when a channel is bound, reported valid and has data, which is the same test
        /// AdvanceTime makes before reading.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.channelInfo != null
                    && this.channelInfo.Valid
                    && this.channelInfo.Data != null;
            }
        }

        /// <summary>
        /// The snapshot stays fixed until UnPause resets it to NaN, while AdvanceTime keeps
        /// updating the live value underneath.
        /// </summary>
        public void Pause()
        {
            this.pausedCurrentValue = this.currentValue;
        }

        public void UnPause()
        {
            ResetPauseValue();
        }

        void ResetPauseValue()
        {
            this.pausedCurrentValue = double.NaN;
        }

        void ResetRealtimeValue()
        {
            this.currentValue = double.NaN;
        }

        /// <summary>
        /// After this CurrentValue is NaN in both modes until a valid sample arrives.
        /// </summary>
        public void ResetValues()
        {
            ResetPauseValue();
            ResetRealtimeValue();
        }

        public int CompareTo( SingleValue other)
        {
            int myInput = (int)this.Input;
            int otherInput = (int)other.Input;

            if (myInput != otherInput)
                return myInput.CompareTo(otherInput);

            int myFunction = (int)this.Function;
            int otherFunction = (int)other.Function;

            return myFunction.CompareTo(otherFunction);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// The returned value is already bound to its channel, because the settings constructor
        /// calls UpdateChannelInfos.
        /// </summary>
        public static SingleValue LoadFromXml(XmlNode singleValueNode, GridManager gm)
        {
            SingleValueSettings sets = SingleValueSettings.LoadFromXml(singleValueNode);
            SingleValue sv = new SingleValue(gm, sets);
            return sv;
        }

    }

    public class SingleValueSettings
    {
        string name;
        string id;
        int colorIndex;
        PQUAnalogSignalFunction function;
        PQUInput input;
        bool enabled;

        public SingleValueSettings(PQUAnalogSignalFunction function, PQUInput input)
        {
            this.function = function;
            this.input = input;
            this.id = string.Empty;
            this.name = String.Empty;
            this.colorIndex = GetDefaultColorIndex(function, input);

            this.enabled = false;
        }

        /// <summary>
        /// Negative power values are raised to 0 and 2 is moved to 5, e.g. -1 gives 0, 2 gives 5
        /// and 3 stays 3.
        /// </summary>
        int GetDefaultColorIndex(PQUAnalogSignalFunction function, PQUInput input)
        {
            int v = (int)PowerVector.ConvertFunctionToPowerValue(function);

            int cIndx = Math.Max(0, v);

            if (cIndx == 2)
                cIndx = 5;

            return cIndx;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Needs both the enabled flag and a non-empty id; a null id counts as empty.
        /// </summary>
        public bool Available
        {
            get
            {
                if (!this.enabled)
                    return false;

                if (string.IsNullOrEmpty(this.id))
                    return false;

                return true;
            }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        public PQUAnalogSignalFunction Function
        {
            get { return function; }
            set { function = value; }
        }

        public PQUInput Input
        {
            get { return input; }
            set { input = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// The constructor first computes a default colour, and the initializer then overwrites it
        /// with the stored index.
        /// </summary>
        public SingleValueSettings Clone()
        {
            return new SingleValueSettings(this.function, this.input)
            {
                enabled = this.enabled,
                id = this.id,
                ColorIndex = this.colorIndex,
                Name = this.name
            };
        }

        /// <summary>
        /// Enums are written as their integer values, and LoadFromXml reads them back the same way.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("SingleValue");
            XmlHelper.AddElement(xmlOut, "input", (int)this.input);
            XmlHelper.AddElement(xmlOut, "function", (int)this.function);
            XmlHelper.AddElement(xmlOut, "id", this.id);
            XmlHelper.AddElement(xmlOut, "colorIndex", this.colorIndex);
            XmlHelper.AddElement(xmlOut, "enabled", this.enabled);
            XmlHelper.AddElement(xmlOut, "name", this.name);
            xmlOut.WriteEndElement();
        }

        public static SingleValueSettings LoadFromXml(XmlNode node)
        {

            // A missing element gives 1000, which is cast to the enums without any range check.
            int function = XmlHelper.LoadElementInt(node, "function", 1000);
            PQUInput input = (PQUInput)XmlHelper.LoadElementInt(node, "input", 1000);

            SingleValueSettings svs = new SingleValueSettings((PQUAnalogSignalFunction)function, input);

            svs.Id = XmlHelper.LoadElementString(node, "id", svs.Id);
            // A missing colorIndex gives 0 rather than the default computed by the constructor.
            svs.ColorIndex = XmlHelper.LoadElementInt(node, "colorIndex", 0);
            svs.Enabled = XmlHelper.LoadElementBool(node, "enabled", false);
            svs.name = XmlHelper.LoadElementString(node, "name");

            return svs;
        }

    }





}
