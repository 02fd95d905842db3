using System;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// This class DynValueRetriever looks at the broadcasted signal values
    /// of the signals related to the DynamicValueSettings.
    /// </summary>
    public class DynValueRetriever
    {
        IDataRetriever dataRetriever;
        IChannelInfo2 iSignalChannelInfo;//the channel info of the signalId that is rendered live
        DynValueSettings dynValueSettings;   //the dynvaluesettings that indicate static value or dynamic
        Manager manager;
        long lastTimeRef = -1;

        /// <summary>
        /// The constructor of the DynValueRetriever class.
        /// </summary>
        /// <param name="dynValueSettings">DynValueSettings.</param>
        /// <param name="delayProvider">DelayProvider.</param>
        /// <param name="manager">Manager.</param>
        public DynValueRetriever(DynValueSettings dynValueSettings, DelayProvider delayProvider, Manager manager)
        {
            //save our manager
            this.manager = manager;
            //save our dynvaluesettings
            this.dynValueSettings = dynValueSettings;

            //dynvaluesettings are needed to check if we have to read a dynamic value
            if (!dynValueSettings.IsStatic())
            {
                InitDynamicFields(dynValueSettings, delayProvider);
            }
        }

        /// <summary>
        /// Gets the SignalConfigId from a dynamic signal.
        /// </summary>
        /// <remarks>
        /// Empty string if the settings are static.
        /// </remarks>
        public string ChannelId
        {
            // Static settings report an empty id even if ChannelId is filled.
            get { return dynValueSettings.IsStatic() ? string.Empty : dynValueSettings.ChannelId; }
        }
        /// <summary>
        /// Gets the default value from a settings file.
        /// </summary>
        public double DefaultValue
        {
            get { return dynValueSettings.DefaultValue; }
        }
        /// <summary>
        /// Indicates if the settings are static.
        /// </summary>
        public bool IsStatic
        {
            get { return dynValueSettings.IsStatic(); }
        }
        /// <summary>
        /// Fills the properties iSignalChannelInfo and dataRetriever are initialized according to the given values.
        /// </summary>
        /// <param name="dynValueSettings">DynValueSettings.</param>
        /// <param name="provider">DelayProvider.</param>
        private void InitDynamicFields(DynValueSettings dynValueSettings, DelayProvider provider)
        {
            //probeer 1 channelId of null, dan kunnen weverder met static rekening houden
            //we gaan eerst kijken of dit een bestaande channel is
            IChannelInfo2[] infos=null;
            provider.AddReferencesEx(new string[] { dynValueSettings.ChannelId }, out infos);
            // Without a matching channel both fields stay null; a later GetAveragedValue on a
            // dynamic setting will then return the default value.
            if (infos.Length == 0 || infos[0] == null)
            {
                //nothing todo, 
                //we keep the default value set in the constructor already 0.0
                iSignalChannelInfo = null;
                dataRetriever = null;
            }
            else
            {
                iSignalChannelInfo = infos[0];
                dataRetriever = manager.View.CreateDataRetriever(infos[0]);
            }
        }
        /// <summary>
        /// Advance a certain amount of time.
        /// </summary>
        /// <param name="timeRef">The desired timestamp.</param>
        public void AdvanceTime(long timeRef)
        {
            // Static values need no data, so time is never advanced for them.
            if (dynValueSettings.IsStatic()) return;

            TimeRange destRange = new TimeRange(lastTimeRef, timeRef);
            if (destRange.IsEmpty)
            {
                return;
            }

            IDataBuffer dataBuffer = dataRetriever as IDataBuffer;
            if (dataBuffer != null)
            {
                dataBuffer.Advance(timeRef);
                //the last time IS the current timeref
                lastTimeRef = dataBuffer.LastTimeRef;
            }
        }
        /// <summary>
        /// Advance a certain amount of time.
        /// </summary>
        /// <param name="advanceInfos">List of advanceInfos.</param>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // The advance info is indexed by the channel's provider id; the array must cover that
            // index.
            if (iSignalChannelInfo != null)
                AdvanceTime(advanceInfos[iSignalChannelInfo.ProviderId].AdvanceTime);
        }
        /// <summary>
        /// Gets the average value.
        /// </summary>
        /// <param name="timeRange">The timerange.</param>
        /// <param name="ok">Output if getaverage was succesfull.</param>
        /// <returns>Returns the average value.</returns>
        public double GetAveragedValue(TimeRange timeRange, out bool ok)
        {
            long timeRef = timeRange.Begin;
            long timeRefEnd = timeRange.End;

            ok = true;
            if (dynValueSettings.IsStatic())
            {
                return dynValueSettings.DefaultValue;
            }
            else if (!string.IsNullOrEmpty(dynValueSettings.ChannelId))
            {
                if (dataRetriever == null) return dynValueSettings.DefaultValue;
                // Rounded to 7 decimals; a negative result, including the MinValue failure marker,
                // is reported as not ok.
                double value = Math.Round(dataRetriever.GetAverage(timeRef, timeRefEnd, out ok), 7);
                if (value < 0.0) ok = false;
                return value;
            }
            else
            {
                //should never be able due to validation
                ok = false;
                return -1.0;
            }

        }
        /// <summary>
        /// Applies a provided configuration and refreshes the related fields.
        /// </summary>
        /// <param name="dynValueSettings">The configuration to apply.</param>
        /// <param name="provider">The provider to create the signals.</param>
        public bool ApplyConfiguration(DynValueSettings dynValueSettings, DelayProvider provider)
        {
            // No change in settings means the references and retriever are kept as they are.
            if (this.dynValueSettings.EqualsNotOverride(dynValueSettings))
                return false;

            //eerst alle oude references nog weghalen
            if(!this.dynValueSettings.IsStatic()) 
                provider.RemoveReferences(new string[] { this.dynValueSettings.ChannelId });
            if (!dynValueSettings.IsStatic())
            {
                InitDynamicFields(dynValueSettings, provider);
            }
            else
            {
                //clear the references
                if (!this.dynValueSettings.IsStatic())
                {
                    iSignalChannelInfo = null;
                    dataRetriever = null;
                }
            }
            // Stored last, because the checks above compare against the previous settings.
            this.dynValueSettings = dynValueSettings;
            return true;
        }
        /// <summary>
        /// Releases the channel reference and clears the buffered data; the instance is unusable
        /// afterwards.
        /// </summary>
        public void Dispose(DelayProvider provider)
        {
            if (iSignalChannelInfo != null)
                provider.RemoveReferences(new string[] { dynValueSettings.ChannelId });
            if (dataRetriever is IDataBuffer) ((IDataBuffer)dataRetriever).Reset();
            dataRetriever = null;
            iSignalChannelInfo = null;
        }

        public void Reset()
        {
            var db = dataRetriever as IDataBuffer;
            if (db != null)
                db.Reset();
            // Resetting lastTimeRef lets the next advance start from any time, e.g. after a seek.
            lastTimeRef = -1;
        }
    }
}
