/*
 * Describes one video-recording trigger channel: its camera, encoded in a SignalId, plus a name,
 * an active flag, timing limits, and a start and a stop trigger. A copy constructor clones a
 * channel under a new signal index with copied triggers. SaveToXml and LoadFromXml write and read
 * a VideoTriggerChannel element, with the start and stop settings in nested elements. IsSame
 * compares two channels and CompareTo orders them by id. UpdateVersionCompatibilityNumber raises a
 * version number when any trigger fires on file.
 */
using System;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    [Serializable]
    public class VideoTriggerChannelConfiguration : IComparable<VideoTriggerChannelConfiguration>
    {
        protected bool active;
        protected string name;
        protected SignalId id;

        protected TimeSpan maxVideoTime;
        protected TimeSpan preTriggerTime;
        protected TimeSpan postTriggerTime;

        protected bool unconditionalStop;

        protected VideoTriggerConfiguration startTrigger;
        protected VideoTriggerConfiguration stopTrigger;
        /// <summary>
        /// Runtime-only flag: it is not saved, loaded or compared, and both constructors reset it
        /// to false.
        /// </summary>
        protected bool tempDisabled;

        public VideoTriggerChannelConfiguration()
        {
            active = true;
            name = "Video trigger";
            id = new SignalId(0, 0, true);
            maxVideoTime = TimeSpan.FromSeconds(30);
            preTriggerTime = TimeSpan.FromSeconds(0.0);
            postTriggerTime = TimeSpan.FromSeconds(0);
            unconditionalStop = true;
            startTrigger = new VideoTriggerConfiguration();
            stopTrigger = new VideoTriggerConfiguration();
            // The stop trigger defaults to a falling edge, while the start trigger keeps its
            // rising-edge default.
            stopTrigger.Type = TriggerType.FallingEdge;
            tempDisabled = false;
        }

        public VideoTriggerChannelConfiguration(VideoTriggerChannelConfiguration src, int index)
        {
            active = src.Active;
            name = src.Name;
            // The copy keeps the source module number but uses the given index as SignalNr, so its
            // CameraIndex is index/10. For example, index 23 gives camera 2 whatever the source
            // camera was.
            id = new SignalId((int)src.Id.ModuleNr, index, true);

            maxVideoTime = src.MaxVideoTime;
            preTriggerTime = src.PreTriggerTime;
            postTriggerTime = src.PostTriggerTime;
            unconditionalStop = src.UnconditionalStop;
            // Both triggers are copied into new objects, so editing the copy leaves the source's
            // triggers unchanged.
            startTrigger = new VideoTriggerConfiguration(src.StartTrigger);
            stopTrigger = new VideoTriggerConfiguration(src.StopTrigger);
            tempDisabled = false;
        }

        /// <summary>
        /// Id.ModuleNr = camera device (0..9)
        /// Id.SignalNr = camera index (0..15)
        /// Don't use Id.Num!
        /// </summary>
        public SignalId Id
        {
            get { return id; }
            set { id = value; }
        }

        public int CameraIndex
        {
            get 
            { 
                // SignalNr holds the camera index in its tens and a remainder in its ones, so
                // SignalNr 37 gives camera 3.
                return (int)(id.SignalNr/10); 
            }
            set 
            {
                // The value is clamped to 0..15 and the ones digit is kept. With SignalNr 37,
                // setting 5 gives 57, and setting 20 is clamped to 15, giving 157.
                int camindex = Math.Max(0, Math.Min(15, value));
                id.SignalNr = (uint)(id.SignalNr % 10 + camindex * 10); 
            }
        }
        
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// used to ignore registered strings at archiver startup, because no video voor writing device is present
        /// </summary>
        public bool TempDisabled
        {
            get { return tempDisabled; }
            set { tempDisabled = value; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                // Null or empty values are ignored and the previous name stays.
                if (String.IsNullOrEmpty(value)) return;
                name = value;
            }
        }

        public TimeSpan MaxVideoTime
        {
            get { return maxVideoTime; }
            set { maxVideoTime = value; }
        }


        public TimeSpan PreTriggerTime
        {
            get { return preTriggerTime; }
            set { preTriggerTime = value; }
        }

        public TimeSpan PostTriggerTime
        {
            get { return postTriggerTime; }
            set { postTriggerTime = value; }
        }

        public bool UnconditionalStop
        {
            get { return unconditionalStop; }
            set { unconditionalStop = value; }
        }

        /// <summary>
        /// starts video recording
        /// </summary>
        public VideoTriggerConfiguration StartTrigger
        {
            get { return startTrigger; }
            set { startTrigger = value; }
        }

        /// <summary>
        /// stops video recording
        /// </summary>
        public VideoTriggerConfiguration StopTrigger
        {
            get { return stopTrigger; }
            set { stopTrigger = value; }
        }

        public bool IsStartTriggerSignalEnabled
        {
            get
            {
                // The start signal applies only when the start trigger does not fire on file.
                return (!StartTrigger.TriggerOnFile);
            }
        }
        public bool IsStopTriggerSignalEnabled
        {
            get
            {
                // The stop signal applies only when stopping is neither unconditional nor on file,
                // so with the default UnconditionalStop of true this is false.
                return (!UnconditionalStop && !StopTrigger.TriggerOnFile);
            }
        }

        public virtual void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("VideoTriggerChannel");
            // The id and both trigger signals are written as strings, and LoadFromXml reads them
            // back with SignalId.Parse.
            xmlOut.AddElement("Id", Id.ToString());
            xmlOut.AddElement("Name", Name);
            xmlOut.AddElement("Active", Active);

            xmlOut.AddElement("MaxVideoTime", MaxVideoTime);


            xmlOut.WriteStartElement("StartTrigger");
            // PreTriggerTime is channel data but is stored inside StartTrigger. Unconditional and
            // PostTriggerTime are likewise stored inside StopTrigger.
            xmlOut.AddElement("PreTriggerTime", PreTriggerTime);
            xmlOut.AddElement("TriggerSignal", startTrigger.TriggerSignal.ToString());
            xmlOut.AddElement("TriggerType", (int)startTrigger.Type);
            xmlOut.AddElement("TriggerLevel", startTrigger.Level);
			xmlOut.AddElement("TriggerOnFile", startTrigger.TriggerOnFile);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("StopTrigger");
            xmlOut.AddElement("Unconditional", UnconditionalStop);
            xmlOut.AddElement("PostTriggerTime", PostTriggerTime);
            xmlOut.AddElement("TriggerSignal", stopTrigger.TriggerSignal.ToString());
            xmlOut.AddElement("TriggerType", (int)stopTrigger.Type);
            xmlOut.AddElement("TriggerLevel", stopTrigger.Level);
			xmlOut.AddElement("TriggerOnFile", stopTrigger.TriggerOnFile);
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        public virtual void LoadFromXml(XmlNode videoNode, int version)
        {

            // A node with any other name is ignored and all values stay unchanged.
            if (videoNode.Name != "VideoTriggerChannel") return;
            // Every read uses the current value as its default, so a missing element leaves that
            // setting as it is. A missing StartTrigger or StopTrigger element leaves that whole
            // group unchanged.
            Id = SignalId.Parse(videoNode.LoadElementString("Id", Id.ToString()));
            // Going through the Name property means an empty name in the file keeps the current
            // name.
            Name = videoNode.LoadElementString("Name", Name);
            Active = videoNode.LoadElementBool("Active", Active);

            MaxVideoTime = videoNode.LoadElementTimeSpan("MaxVideoTime", MaxVideoTime);

            XmlNode startNode = videoNode["StartTrigger"];
            if (startNode != null)
            {
                PreTriggerTime = startNode.LoadElementTimeSpan("PreTriggerTime", PreTriggerTime);
                startTrigger.TriggerSignal = SignalId.Parse(startNode.LoadElementString("TriggerSignal", startTrigger.TriggerSignal.ToString()));
                startTrigger.Type = (TriggerType)startNode.LoadElementInt("TriggerType", (int)startTrigger.Type);
                startTrigger.Level = startNode.LoadElementDouble("TriggerLevel", startTrigger.Level);
				startTrigger.TriggerOnFile = startNode.LoadElementBool("TriggerOnFile", startTrigger.TriggerOnFile);
            }
            XmlNode stopNode = videoNode["StopTrigger"];
            if (stopNode != null)
            {
                // These are written into the triggers this channel already holds, so a trigger
                // object shared with another channel would change there too.
                UnconditionalStop = stopNode.LoadElementBool("Unconditional", UnconditionalStop);
                PostTriggerTime = stopNode.LoadElementTimeSpan("PostTriggerTime", PostTriggerTime);
                stopTrigger.TriggerSignal = SignalId.Parse(stopNode.LoadElementString("TriggerSignal", stopTrigger.TriggerSignal.ToString()));
                stopTrigger.Type = (TriggerType)stopNode.LoadElementInt("TriggerType", (int)stopTrigger.Type);
                stopTrigger.Level = stopNode.LoadElementDouble("TriggerLevel", stopTrigger.Level);
				stopTrigger.TriggerOnFile = stopNode.LoadElementBool("TriggerOnFile", stopTrigger.TriggerOnFile);
            }
        }

        public virtual bool IsSame(VideoTriggerChannelConfiguration channel)
        {
            // TempDisabled is not part of the comparison.
            if (channel == null) return false;

            if (Id != channel.Id) return false;
            if (Name != channel.Name) return false;
            if (Active != channel.Active) return false;

            if (MaxVideoTime != channel.MaxVideoTime) return false;
            if (PreTriggerTime != channel.PreTriggerTime) return false;
            if (!StartTrigger.IsSame(channel.StartTrigger)) return false;
            if (UnconditionalStop != channel.UnconditionalStop) return false;
            if (PostTriggerTime != channel.PostTriggerTime) return false;
            if (!StopTrigger.IsSame(channel.StopTrigger)) return false;

            return true;
        }

        public int CompareTo(VideoTriggerChannelConfiguration other)
        {
            // Channels are ordered by id only, so two channels with the same id compare equal even
            // if their other settings differ.
            return id.CompareTo(other.id);
        }

        public int UpdateVersionCompatibilityNumber(int nr)
        {
			// If either trigger fires on file, nr is passed through
			// VersionCompatibility.UpdateNumber with 7, 3, 0. Otherwise it is returned unchanged.
			if (startTrigger.TriggerOnFile || stopTrigger.TriggerOnFile)
				nr = VersionCompatibility.UpdateNumber(nr, 7, 3, 0);

            return nr;
        }


    }
}
