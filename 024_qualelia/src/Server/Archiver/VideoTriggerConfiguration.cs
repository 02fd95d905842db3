/*
 * Holds one trigger condition for video recording: a signal, an edge type, a level, and whether it
 * fires on file instead. The copy constructor copies all four fields, and IsSame compares all
 * four, with Level compared by exact double equality.
 */
using System;

namespace qualelia.Server.Archiver
{
    [Serializable]
    public class VideoTriggerConfiguration
    {
        protected SignalId triggerSignal;
        protected TriggerType type;
        protected double level;
        protected bool triggerOnFile;

        public VideoTriggerConfiguration()
        {
            // The defaults are an Unassigned signal and a rising edge.
            // VideoTriggerChannelConfiguration switches its stop trigger to a falling edge.
            triggerSignal = SignalId.Unassigned;
            type = TriggerType.RisingEdge;
            level = 0.0;
            triggerOnFile = false;
        }

        public VideoTriggerConfiguration(VideoTriggerConfiguration src)
        {
            triggerSignal = src.TriggerSignal;
            type = src.Type;
            level = src.Level;
            triggerOnFile = src.TriggerOnFile;
        }

        public SignalId TriggerSignal
        {
            get { return triggerSignal; }
            set { triggerSignal = value; }
        }

        public TriggerType Type
        {
            get { return type; }
            set { type = value; }
        }

        public double Level
        {
            get { return level; }
            set { level = value; }
        }

		public bool TriggerOnFile
		{
			get { return triggerOnFile; }
			set { triggerOnFile = value; }
		}

        /// <summary>
        /// config is used without a null check, so a null argument throws. The channel's IsSame
        /// passes the other channel's trigger here.
        /// </summary>
        public bool IsSame(VideoTriggerConfiguration config)
        {
            if (TriggerSignal != config.TriggerSignal) return false;
            if (Type != config.Type) return false;
            if (Level != config.Level) return false;
			if (TriggerOnFile != config.TriggerOnFile) return false;

            return true;
        }

    }
}
