/*
 * Keeps a reference-counted registry of channel infos for an opened data file, keyed by channel id
 * string. Scalar, text and info-field channels sit in one dictionary and vector channels in
 * another. Callers add and remove references by id; new ids are parsed and, when loading is
 * requested, their data is loaded through the owning data source. When a file is opened or one
 * channel is reloaded, channels are rebuilt against the file's IO configuration, data is read, and
 * the shared file range may be widened. Each CFileChannelInfo stages these changes in a
 * CFileChannelUpdate that takes effect only when Commit is called on it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Client.Data;
using qualelia.DatFile;

namespace qualelia.View.GraphMan.Data
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    internal class FileDataStore : IDataProvider2
    {
        /// <summary>
        /// Guards both dictionaries. Data reading in LoadAllSignalData and LoadSignalData happens
        /// outside it, so references can be added or removed while a file is being read.
        /// </summary>
        object channelLock;
        FileDataSource source;
        /// <summary>
        /// An entry lives while its RefCount is above zero and is removed as soon as the count
        /// drops to zero.
        /// </summary>
        Dictionary<string, CFileChannelInfo> fileChannels;
        Dictionary<string, CFileVectorChannelInfo> vectorChannels;

        Logging.Logger logger;

        public FileDataStore(FileDataSource source, qualelia.View.GraphMan.Logging.Logger logger)
        {
            this.source = source;
            fileChannels = new Dictionary<string, CFileChannelInfo>();
            vectorChannels = new Dictionary<string, CFileVectorChannelInfo>();

            channelLock = new object();

            this.logger = logger;
        }

        #region IDataProvider2 Members

        public IChannelInfo[] AddReferences(string[] ids)
        {
            // Always loads data. The IChannelInfo2[] result is returned as IChannelInfo[] through
            // array covariance, so storing a different IChannelInfo type into the returned array
            // would throw ArrayTypeMismatchException.
            AddReferencesEx(ids, out var ib2);
            IChannelInfo[] ib = ib2;
            return ib;
        }

        /// <summary>
        /// Returns one entry per input id, in input order. Duplicate ids each add a reference to
        /// the same shared info: passing the same new id twice yields two slots holding one info
        /// with RefCount 2.
        /// </summary>
        internal IChannelInfo2[] AddReferences(string[] ids, bool bLoadData)
        {
            lock (channelLock)
            {
                IChannelInfo2[] nIb = new IChannelInfo2[ids.Length];

                for (int idspos = 0; idspos < ids.Length; idspos++)
                {
                    string id = ids[idspos];

                    SignalId sigId;
                    string sigName;
                    string subSigName;
                    FileChannelType chType;

                    bool bIdValid = source.ChannelIdParser.Parse(id, out chType, out sigId, out sigName, out subSigName);

                    // Vector ids are handled before the scalar lookup, so they never enter
                    // fileChannels.
                    if (bIdValid && chType == FileChannelType.Vector)
                    {
                        nIb[idspos] = AddVectorReference(id, subSigName, bLoadData);
                        continue;
                    }

                    if (!fileChannels.TryGetValue(id, out var ib))
                    {
                        // An unparsable id gets a throwaway invalid placeholder that is stored in
                        // neither dictionary and is not counted.
                        if (!bIdValid)
                        {
                            nIb[idspos] = new CInvalidChannelInfo(id);
                            continue;
                        }

                        ib = new CFileChannelInfo(id, chType, sigId, sigName, subSigName);
                        fileChannels.Add(id, ib);

                        // Only a newly created channel is loaded here; an existing one keeps
                        // whatever data it already holds.
                        if (bLoadData)
                            source.LoadSignalData(ib);
                    }

                    // New and existing infos are both counted here, so a new entry starts at 1
                    // because its constructor sets 0.
                    ib.RefCount++;
                    nIb[idspos] = ib;
                }

                return nIb;
            }
        }

        /// <summary>
        /// Unknown ids are ignored. An id absent from fileChannels is treated as a vector reference
        /// only when the parser reports a vector type.
        /// </summary>
        public void RemoveReferences(string[] ids)
        {
            lock (channelLock)
            {
                foreach (string id in ids)
                {
                    if (!fileChannels.TryGetValue(id, out var ib))
                    {
                        if (source.ChannelIdParser.GetChannelType(id) == ChannelType.Vector)
                        {
                            RemoveVectorReference(id);
                        }
                        continue;
                    }

                    ib.RefCount--;

                    // Dropping the entry means a later AddReferences for the same id creates a new
                    // info and loads its data again.
                    if (ib.RefCount == 0)
                        fileChannels.Remove(id);
                }
            }
        }

        /// <summary>
        /// Runs with channelLock held by AddReferences. An existing vector info is shared and
        /// counted. A new one is registered, and its subchannels are built from the currently open
        /// file's IO configuration, with data loaded when bLoadData is set.
        /// </summary>
        private IChannelInfo2 AddVectorReference(string id, string vectorName, bool bLoadData)
        {
            if (vectorChannels.TryGetValue(id, out var vchannel))
            {
                vchannel.RefCount++;
                return vchannel;
            }

            CFileVectorChannelInfo result = new CFileVectorChannelInfo(id, vectorName);
            vectorChannels.Add(id, result);

            result.UpdateSubchannels(source.CurrentFileInfo.IoConfig, this, bLoadData);

            return result;
        }

        /// <summary>
        /// Runs with channelLock held by RemoveReferences. At zero the vector is dropped and its
        /// subchannels are updated with a null IO configuration and no loading.
        /// </summary>
        private void RemoveVectorReference(string id)
        {
            if (!vectorChannels.TryGetValue(id, out var vchannel))
                return;

            vchannel.RefCount--;
            if (vchannel.RefCount == 0)
            {
                vectorChannels.Remove(id);
                vchannel.UpdateSubchannels(null, this, false);
            }
        }

        /// <summary>
        /// Decides from the parsed id alone, without looking up or creating a channel.
        /// </summary>
        public bool IsDigital(string id)
        {
            ChannelType type = source.ChannelIdParser.GetChannelType(id);
            return (type == ChannelType.Digital);
        }

        #endregion

        #region IDataProvider Members

        /// <summary>
        /// Same result as AddReferences(ids, true), so data is always loaded.
        /// </summary>
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
        {
            infos = AddReferences(ids, true);
        }

        #endregion

        public FileChannelIdParser IdParser
        {
            get
            {
                return source.ChannelIdParser;
            }
        }

        /// <summary>Updates all signals when a new file is opened</summary>
        public List<CFileChannelInfo.CFileChannelUpdate> LoadAllSignalData(CFileIoConfig ioconfig, bool bIoConfigChanged, IPdaDatFileReader reader, ref TimeRange fileRange, SignalPostProcessingOptions postProcessingOptions, bool bLengthBased, FileDataSource source)
        {
            // The channel list is snapshotted under the lock and then read outside it. A channel
            // removed meanwhile is still updated and returned, and one added meanwhile is skipped.
            List<CFileChannelInfo> infos;

            lock (channelLock)
            {
                //update vector channel subchannels
                foreach (CFileVectorChannelInfo vi in vectorChannels.Values)
                {
                    // Vector subchannels only pick up the new IO configuration here; their data is
                    // not loaded by this call.
                    vi.UpdateSubchannels(ioconfig, this, false);
                }


                infos = new List<CFileChannelInfo>(fileChannels.Count);

                foreach (KeyValuePair<string, CFileChannelInfo> it in fileChannels)
                {
                    infos.Add(it.Value);
                }
            }

            // postProcessingOptions is dereferenced without a null check here, unlike in
            // LoadSignalData, so it must be non-null. The length channel id is resolved once into
            // file and display forms before any channel reads data.
            postProcessingOptions.LengthFileChannelId = IdParser.ParseToFileSignalId(postProcessingOptions.LengthChannelId);
            postProcessingOptions.LengthDisplayChannelId = IdParser.ParseToSignalId(postProcessingOptions.LengthChannelId);

            // fileRange is passed by ref into each UpdateData and may be widened; this copy is
            // what detects whether any channel changed it.
            TimeRange previousFileRange = fileRange;
            foreach (CFileChannelInfo info in infos)
            {
                // source here is the method parameter, which shadows the field. Returning null
                // abandons the pass. Channels already processed keep their pending updates until a
                // later call picks them up or UpdateSignal replaces them.
                if (source.IsStopping)
                    return null;

                // Without a configuration change, each channel keeps its channel object, and
                // UpdateData starts a fresh update from the committed state.
                if (bIoConfigChanged)
                    info.UpdateSignal(ioconfig);

                info.UpdateData(reader, ref fileRange, postProcessingOptions, bLengthBased, logger);
            }

            // Example: the range was 0..100 and one channel's data extends End to 150. Every
            // channel, including those processed before it, is then given the range 0..150.
            if (previousFileRange.End != fileRange.End || previousFileRange.Begin != fileRange.Begin)
            {
                // update all channels
                foreach (CFileChannelInfo info in infos)
                    info.UpdateFileRange(fileRange);
            }

            // Every channel has a pending update by now, because UpdateData creates one when
            // missing. GetUpdates hands each one over and clears it, and nothing in a channel
            // changes until Commit is called on its update.
            List<CFileChannelInfo.CFileChannelUpdate> updates = new List<CFileChannelInfo.CFileChannelUpdate>(infos.Count);
            foreach (CFileChannelInfo info in infos)
                updates.Add(info.GetUpdates());
            return updates;
        }

        /// <summary>
        /// Clears each channel's committed channel and data directly, bypassing any pending update,
        /// then returns a fresh update per channel. Those updates have no fields marked as set, so
        /// they only carry each info with its now-empty state.
        /// </summary>
        public List<CFileChannelInfo.CFileChannelUpdate> UnloadAllSignalData()
        {
            lock (channelLock)
            {
                foreach (CFileChannelInfo info in fileChannels.Values)
                {
                    info.RemoveData();
                }

                List<CFileChannelInfo.CFileChannelUpdate> updates = new List<CFileChannelInfo.CFileChannelUpdate>();
                foreach (CFileChannelInfo info in fileChannels.Values)
                    updates.Add(new CFileChannelInfo.CFileChannelUpdate(info));
                return updates;
            }
        }

        /// <summary>
        /// Reloads a single channel. Its signal is always rebuilt from ioconfig, and a null
        /// ioconfig makes a signal channel invalid. postProcessingOptions may be null here.
        /// </summary>
        public List<CFileChannelInfo.CFileChannelUpdate> LoadSignalData(CFileIoConfig ioconfig, IPdaDatFileReader reader, ref TimeRange fileRange, SignalPostProcessingOptions postProcessingOptions, bool bLengthBased, CFileChannelInfo channel)
        {
            TimeRange previousFileRange = fileRange;

            channel.UpdateSignal(ioconfig);

            if (postProcessingOptions != null)
            {
                postProcessingOptions.LengthFileChannelId = IdParser.ParseToFileSignalId(postProcessingOptions.LengthChannelId);
                postProcessingOptions.LengthDisplayChannelId = IdParser.ParseToSignalId(postProcessingOptions.LengthChannelId);
            }

            channel.UpdateData(reader, ref fileRange, postProcessingOptions, bLengthBased, logger);

            // If reading this channel widened the range, every registered channel gets the new
            // range and all their pending updates are returned. The given channel's update is
            // included only when it is registered in fileChannels. Otherwise only the given
            // channel's update is returned.
            if (previousFileRange.End != fileRange.End || previousFileRange.Begin != fileRange.Begin)
            {
                lock (channelLock)
                {
                    // update all channels
                    List<CFileChannelInfo.CFileChannelUpdate> updates = new List<CFileChannelInfo.CFileChannelUpdate>(fileChannels.Count);
                    foreach (KeyValuePair<string, CFileChannelInfo> it in fileChannels)
                    {
                        CFileChannelInfo cui = it.Value;
                        cui.UpdateFileRange(fileRange);
                        updates.Add(cui.GetUpdates());
                    }
                    return updates;
                }
            }
            else
            {
                List<CFileChannelInfo.CFileChannelUpdate> updates = new List<CFileChannelInfo.CFileChannelUpdate>(1);
                updates.Add(channel.GetUpdates());
                return updates;
            }

        }

    }

    /// <summary>
    /// Placeholder returned for ids that fail to parse. It is always invalid, with null channel and
    /// data, and setting Valid is ignored.
    /// </summary>
    class CInvalidChannelInfo : IChannelInfo2
    {
        string id;
        public CInvalidChannelInfo(string id)
        {
            this.id = id;
        }

        #region IChannelInfo Members

        public string Id
        {
            get { return id; }
        }

        public IChannel Channel
        {
            get { return null; }
        }

        public bool Valid
        {
            get { return false; }
            set { }
        }

        public IChannelData Data
        {
            get { return null; }
        }

        public IChannelData CloneData()
        {
            return null;
        }

        public int ProviderId
        {
            get { return -3; }
        }

        #endregion
    }

    /// <summary>
    /// Shared, reference-counted info for one signal, text or info-field channel. Readers see the
    /// committed state (bValid, channel, channelData). UpdateSignal, UpdateData and UpdateFileRange
    /// only write a pending CFileChannelUpdate, which GetUpdates hands out for a later Commit.
    /// </summary>
    class CFileChannelInfo : IChannelInfo2, ITextChannelInfo
    {
        protected string id;
        protected FileChannelType channelType;
        protected SignalId sigId;
        /// <summary>
        /// fileSignalId and infoName receive the parser's sigName and subSigName outputs from
        /// FileDataStore.AddReferences.
        /// </summary>
        protected string fileSignalId;
        protected string infoName;

        /// <summary>
        /// In the shown code it is changed only by FileDataStore while holding channelLock; it has
        /// no synchronization of its own.
        /// </summary>
        public int RefCount;

        protected bool bValid;

        //non lockable
        protected IChannel channel;
        protected IChannelData channelData;
        //~non lockable

        protected CFileChannelUpdate update;

        public CFileChannelInfo(string id, FileChannelType channelType, SignalId sigId, string fileSignalId, string infoName)
        {
            this.id = id;
            this.channelType = channelType;
            this.sigId = sigId;
            this.fileSignalId = fileSignalId;
            this.infoName = infoName;
            RefCount = 0;
            bValid = false;
            channelData = null;

            // Info-field channels get their channel object at once, since it depends only on the
            // id. Signal channels stay without one until UpdateSignal builds it and an update is
            // committed.
            if (channelType == FileChannelType.ChannelInfo || channelType == FileChannelType.GlobalInfo)
            {
                channel = new CFileInfoField(id, sigId, infoName);
            }
            else
                channel = null;
        }

        #region IChannelInfo Members

        public string Id
        {
            get { return id; }
        }

        public IChannel Channel
        {
            get { return channel; }
        }

        public bool Valid
        {
            get
            {
                return bValid;
            }
            set
            {
                bValid = value;
            }
        }

        public IChannelData Data
        {
            get
            {
                return channelData;
            }
        }

        /// <summary>
        /// Data implementing ICloneable is cloned; otherwise the same instance is returned and
        /// shared with this info.
        /// </summary>
        public IChannelData CloneData()
        {
            if (channelData is ICloneable)
                return (channelData as ICloneable).Clone() as IChannelData;
            else
                return channelData;
        }

        public int ProviderId
        {
            get { return -3; }
        }

        #endregion

        #region ITextChannelInfo Members

        /// <summary>
        /// A channel object, when present, decides; before one exists the channel type does. Info
        /// fields report false either way.
        /// </summary>
        public bool IsTextChannel
        {
            get
            {
                if (channel != null)
                    return channel.IsText;
                return channelType == FileChannelType.TextSignal;
            }
        }

        public ITextChannelData GetTextData()
        {
            return channelData as ITextChannelData;
        }

        public ITextChannelData CloneTextData()
        {
            return CloneData() as ITextChannelData;
        }
        #endregion

        /// <summary>
        /// Always starts a new pending update seeded from the committed state, dropping any earlier
        /// pending one.
        /// </summary>
        public void UpdateSignal(CFileIoConfig fileConfig)
        {
            update = new CFileChannelUpdate(this);

            if (channelType == FileChannelType.Signal || channelType == FileChannelType.TextSignal)
            {
                CFileSignal signal = null;
                // A null configuration, or a sigId that is missing or is not a CFileSignal, leaves
                // the channel invalid with no channel object.
                if (fileConfig != null)
                    signal = fileConfig.Search(sigId) as CFileSignal;
                if (signal == null)
                {
                    update.Valid = false;
                    update.Channel = null;
                    return;
                }

                // Scaled signals get a channel that also exposes Min and Max. Validity is left as
                // committed here; UpdateData sets it from the read.
                if (signal is CScaledFileSignal)
                {
                    update.Channel = new CScaledFileChannel(id, signal);
                }
                else
                {
                    update.Channel = new CFileChannel(id, signal);
                }
            }
            else
            {
                // Info channels keep their channel object; only a missing configuration marks them
                // invalid.
                if (fileConfig == null)
                    update.Valid = false;
            }
        }

        /// <summary>
        /// Reads into a new data object stored on the pending update, choosing the storage by
        /// channel type. The channel object comes from the pending update, so a channel built by an
        /// earlier UpdateSignal is the one used.
        /// </summary>
        public void UpdateData(IPdaDatFileReader fileReader, ref TimeRange fileRange, SignalPostProcessingOptions postProcessingOptions, bool bLengthBased, Logging.Logger logger)
        {
            if (update == null)
                update = new CFileChannelUpdate(this);

            // With no channel object there is nothing to read: data is cleared and Valid keeps its
            // earlier value.
            if (update.Channel == null)
            {
                update.ChannelData = null;
                return;
            }
            
            if (channelType == FileChannelType.Signal)
            {
                IChannel c = update.Channel;
                IFileChannelData fc = null;
                // Only the data type named in the comment gets double storage; every other type is
                // read as float.
                if (c.DataType == 15) //IConstants.AnaValue64Type
                    fc = new FileDoubleChannelData(c.Timebase, c.Digital); 
                else
                    fc = new FileFloatChannelData(c.Timebase, c.Digital);
                
                // Signal readers receive fileRange by ref and may widen it.
                update.Valid = fc.UpdateData(fileReader, fileSignalId, bLengthBased, postProcessingOptions, ref fileRange, logger);
                update.ChannelData = fc;
                return;
            }

            if (channelType == FileChannelType.TextSignal)
            {
                IFileChannelData fc = new FileTextChannelData(update.Channel.Timebase);
                update.Valid = fc.UpdateData(fileReader, fileSignalId, bLengthBased, postProcessingOptions, ref fileRange, logger);
                update.ChannelData = fc;
                return;
            }

            // Every remaining type is an info field. Info fields receive the range by value, so
            // they never change the file range.
            CInfoFieldData info = new CInfoFieldData();
            update.Valid = info.UpdateData(fileReader, fileSignalId, infoName, fileRange, logger);
            update.ChannelData = info;
        }

        /// <summary>
        /// Clears committed state immediately, bypassing any pending update; bValid and RefCount
        /// are left as they are.
        /// </summary>
        public void RemoveData()
        {
            channelData = null;
            channel = null;
        }

        /// <summary>
        /// Creates a pending update when none exists, so the range can be attached even to a
        /// channel that was not read in this pass.
        /// </summary>
        public void UpdateFileRange(TimeRange fileRange)
        {
            if (update == null)
                update = new CFileChannelUpdate(this);
            update.FileRange = fileRange;
        }

        /// <summary>
        /// Hands out the pending update and clears it; a second call returns null until another
        /// Update method creates one.
        /// </summary>
        public CFileChannelUpdate GetUpdates()
        {
            CFileChannelUpdate ret = update;
            update = null;
            return ret;
        }

        /// <summary>
        /// Pending change set for one CFileChannelInfo. It starts from a copy of the info's
        /// committed valid flag, channel and data, and each setter marks its field so Commit writes
        /// back only what was set.
        /// </summary>
        public class CFileChannelUpdate
        {
            private CFileChannelInfo info;
            
            private bool bSetValid;
            private bool bValid;

            private bool bSetChannel;
            private IChannel channel;

            private bool bSetChannelData;
            private IChannelData channelData;

            private bool bSetFileRange;
            private TimeRange fileRange;

            public CFileChannelUpdate(CFileChannelInfo info)
            {
                this.info = info;

                bValid = info.bValid;

                channel = info.channel;

                channelData = info.channelData;
            }

            public CFileChannelInfo Info
            {
                get
                {
                    return info;
                }
            }

            public bool Valid
            {
                get
                {
                    return bValid;
                }
                set
                {
                    bValid = value;
                    bSetValid = true;
                }
            }

            public IChannel Channel
            {
                get
                {
                    return channel;
                }
                set
                {
                    channel = value;
                    bSetChannel = true;
                }
            }

            public IChannelData ChannelData
            {
                get
                {
                    return channelData;
                }
                set
                {
                    channelData = value;
                    bSetChannelData = true;
                }
            }

            public TimeRange FileRange
            {
                get
                {
                    return fileRange;
                }
                set
                {
                    fileRange = value;
                    bSetFileRange = true;
                }
            }

            /// <summary>
            /// Writes back only the fields that were set, then applies a set file range to whatever
            /// data is committed after that. This lets a new data object and a new range in the
            /// same update work together.
            /// </summary>
            public void Commit()
            {
                if (bSetValid)
                    info.bValid = Valid;

                if (bSetChannel)
                    info.channel = Channel;
                
                if (bSetChannelData)
                    info.channelData = ChannelData;

                // Re-reading from the info sends the range to the committed data even when this
                // update did not set data.
                channelData = info.channelData;
                if (bSetFileRange && channelData != null)
                {
                    // File data objects are tried first. Info-field data is the only other type
                    // that takes a range, and any other type is skipped.
                    IFileChannelData fc = channelData as IFileChannelData;
                    if (fc != null)
                    {
                        fc.UpdateFileRange(FileRange);
                        return;
                    }

                    CInfoFieldData info = channelData as CInfoFieldData;
                    if (info != null)
                        info.UpdateFileRange(FileRange);
                }
            }
        }

        
    }

    /// <summary>
    /// Exposes a CFileSignal from the IO configuration as an IChannel, reading each property from
    /// the signal on every access.
    /// </summary>
    class CFileChannel : IChannel
    {
        protected CFileSignal signal;
        protected string id;

        public CFileChannel(string id, CFileSignal signal)
        {
            this.id = id;
            this.signal = signal;
        }

        #region IChannel Members

        public string IdString
        {
            get { return id; }
        }

        public string Name
        {
            get { return signal.Name; }
        }

        public string Unit
        {
            get { return signal.Unit; }
        }

        public bool Digital
        {
            get { return signal.Digital; }
        }

        public bool IsText
        {
            get { return signal.IsText; }
        }

        public int ImageIndex
        {
            get { return signal.ImageIndex; }
        }

        public int Timebase
        {
            get { return signal.Timebase; }
        }

        /// <summary>
        /// The same int timebase, widened to long.
        /// </summary>
        public long TimebaseL
        {
            get { return signal.Timebase; }
        }

        public string Comment1
        {
            get { return signal.Comment1; }
        }

        public string Comment2
        {
            get { return signal.Comment2; }
        }

        public int DataType
        {
            get { return (int)signal.DataType; }
        }

        #endregion
    }


    /// <summary>
    /// Min and Max rely on the signal being a CScaledFileSignal, which UpdateSignal ensures when it
    /// creates this class.
    /// </summary>
    class CScaledFileChannel : CFileChannel, IScaledChannel
    {
        public CScaledFileChannel(string id, CFileSignal signal)
            : base(id, signal)
        {
        }

        #region IScaledChannel Members
        
        public double Min
        {
            get { return (signal as CScaledFileSignal).Min; }
        }

        public double Max
        {
            get { return (signal as CScaledFileSignal).Max; }
        }

        #endregion
    }

    /// <summary>
    /// Channel object for a file-wide or per-signal info field, with fixed metadata; only the id
    /// and the display name vary.
    /// </summary>
    class CFileInfoField : IChannel
    {
        string name;
        string id;
        public CFileInfoField(string id, SignalId sigId, string infoName)
        {
            this.id = id;
            // Example: an assigned sigId whose text is S, with info name Comment, gives the name
            // S.Comment; an unassigned sigId leaves just Comment.
            if (sigId != SignalId.Unassigned)
                name = sigId.ToString() + "." + infoName;
            else
                name = infoName;
        }

        #region IChannel Members
        public string IdString
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Unit
        {
            get { return String.Empty; }
        }

        public bool Digital
        {
            get { return false; }
        }

        public bool IsText
        {
            get { return false; }
        }

        public int ImageIndex
        {
            get { return 54; } //IMGINFOFIELD
        }

        public int Timebase
        {
            get { return 10000000; }
        }

        public long TimebaseL
        {
            get { return 10000000L; }
        }

        public string Comment1
        {
            get { return String.Empty; }
        }

        public string Comment2
        {
            get { return String.Empty; }
        }

        public int DataType
        {
            get { return 2; }
        }

        #endregion
    }
}
