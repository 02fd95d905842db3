/*
 * Holds the cached state for one signal: its SignalId, a string id, a Channel wrapper and a data
 * buffer whose concrete type depends on the kind of signal. ChangedToValidChannel builds the
 * wrapper and picks or keeps a buffer that matches the signal. SetInvalid drops the buffer but
 * still rebuilds the wrapper. AddData forwards incoming bytes to whichever buffer type is present.
 * CompareTo orders entries by SignalId and accepts either another ChannelInfo or a bare SignalId,
 * so a sorted collection can be searched by SignalId directly.
 */
using System;
using qualelia.IoConfiguration;

namespace qualelia.Client.Data
{
    /// <summary>
    /// A class to hold chachedata about a channel
    /// </summary>
    internal class ChannelInfo : IComparable, IChannelInfo2, IChannelInfoInternal, ITextChannelInfo3, ITextChannelInfo
    {

        protected SignalId _signalId;
        protected string _id;
        protected object _data;
        protected bool _valid;
        protected Channel _channel;

        public int Skip = 1;

        public ChannelInfo(SignalId signalId, string id)
        {
            _signalId = signalId;
            _id = id;
            // A new entry has no channel and no data until ChangedToValidChannel or SetInvalid is
            // called.
            _valid = false;
        }

        public SignalId SignalId => _signalId;
        public string Id => _id;

        public IChannelData Data => _data as IChannelData;

        public IChannel Channel => _channel;

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public IChannelData CloneData()
        {
            // Returns null when there is no data, when the data is not cloneable, or when the
            // clone is not an IChannelData.
            ICloneable cloneable = _data as ICloneable;
            if (cloneable == null)
                return null;
            return cloneable.Clone() as IChannelData;
        }

        public int ProviderId => 0;

        /// <summary>
        /// Before any buffer exists, the text test falls back to parsing the string id. Once a
        /// buffer exists, its type decides.
        /// </summary>
        public bool IsTextChannel => _data != null ? _data is ITextChannelData : cytaRio.Shared.Gui.Data.PdaId.IsTextId(_id);

        /// <summary>
        /// Returns -1 while no channel wrapper exists.
        /// </summary>
        public int MaxLength => _channel != null ? _channel.StringLength : -1;

        public ITextChannelData GetTextData()
        {
            return _data as ITextChannelData;
        }

        public ITextChannelData CloneTextData()
        {
            ICloneable cloneable = _data as ICloneable;
            if (cloneable == null)
                return null;
            return cloneable.Clone() as ITextChannelData;
        }

        public void SetInvalid(CSignal signal)
        {
            // Data is discarded even though a fresh channel wrapper is still created when signal
            // is non-null.
            _valid = false;
            _data = null;
            if (signal == null)
                _channel = null;
            else
                _channel = qualelia.Client.Data.Channel.Create(signal);
            SetInvalidInternal(signal);
        }

        /// <summary>
        /// Changes the current signal
        /// </summary>
        /// <param name="signal"></param>
        public void ChangedToValidChannel(CSignal signal)
        {
            // A null signal clears the channel, the data and the valid flag, but leaves the id
            // unchanged.
            if (signal == null)
            {
                _channel = null;
                _data = null;
                _valid = false;
            }
            else
            {
                _channel = qualelia.Client.Data.Channel.Create(signal);
                //delete old data if channel type changes
                if (signal.Digital)
                {
                    // The existing buffer is kept only if it has the same type and timebase. For
                    // example, a digital buffer with timebase 1000 survives a signal that still
                    // has 1000, but a change to 500 replaces it and the old samples are lost.
                    if (_data == null || !(_data is DigitalChannelData) || (_data as DigitalChannelData).Timebase != signal.Timebase)
                        _data = new DigitalChannelData(_signalId.ToString(), signal.Timebase, SdkServer.MinBlockSize);
                }
                else if (signal.IsText)
                {
                    // Text buffers carry no timebase, so one is reused whenever the type matches.
                    if (_data == null || !(_data is TextChannelData))
                        _data = new TextChannelData(new MinBlockSize<TextData>(SdkServer.MinTextSize));
                }
                else if (signal is CCameraSignal)
                {
                    if (_data == null || !(_data is CameraChannelData) || (_data as CameraChannelData).Timebase != signal.Timebase)
                        _data = new CameraChannelData(_signalId.ToString(), signal.Timebase, SdkServer.MinBlockSize);
                }
                else if (signal.DataType.RequiresDouble())
                {
                    if (_data == null || !(_data is FloatChannelData) || (_data as FloatChannelData).Timebase != signal.Timebase)
                        _data = new FloatChannelData(_signalId.ToString(), signal.Timebase, SdkServer.MinBlockSize);
                }
                else
                {
                    if (_data ==null || !(_data is StdFloatChannelData) || (_data as StdFloatChannelData).Timebase != signal.Timebase)
                        _data = new StdFloatChannelData(_signalId.ToString(), signal.Timebase, SdkServer.MinBlockSize);
                }
                _valid = true;
            }
            // Despite its name, this call only refreshes the id from the signal.
            SetInvalidInternal(signal);
        }

        protected void SetInvalidInternal(CSignal signal)
        {
            // A null signal leaves the previous id in place.
            if (signal != null)
                _id = cytaRio.Shared.Gui.Data.PdaId.CreateId(signal);

        }



        private int GetBufferSize(CSignal signal)
        {
            // Sizes shrink as the timebase grows. For example, a digital signal with timebase
            // 50000 passes the first test and fails it, then matches the second and gets 524288.
            // An analog signal above 200000 gets 65536.
            if (signal.Digital)
            {
                if (signal.Timebase <= 10000)
                    return 1048576; // 128KB instead of usual default 64KB for digital channels
                else if (signal.Timebase <= 100000)
                    return 524288; // 64KB instead of usual default 16KB for digital channels
                else if (signal.Timebase <= 200000)
                    return 262144; // 32KB instead of usual default 8KB for digital channels
                return 131072; // 16KB instead of usual default 4KB for digital channels
            }
            else
            {
                if (signal.Timebase <= 10000)
                    return 1048576; // 1 MB instead of usual default 64KB for analog channels
                else if (signal.Timebase <= 100000)
                    return 262144; // 256KB instead of usual default 16KB for analog channels
                else if (signal.Timebase <= 200000)
                    return 131072; // 128KB instead of usual default 8KB for analog channels
                return 65536;
            }
        }

        public void AddData(byte[] data, TimeRange timeRange)
        {
            // Sample buffers receive the time range. The text buffer receives only the bytes. With
            // no buffer, or any other buffer type, the data is silently dropped.
            ChannelData channelData = _data as ChannelData;
            if (channelData != null)
            {
                channelData.Add(data, timeRange);
                return;
            }
            TextChannelData textChannelData = _data as TextChannelData;
            if (textChannelData != null)
            {
                textChannelData.Add(data);
                return;
            }
        }


        public int CompareTo(object obj)
        {
            ChannelInfo ci = obj as ChannelInfo;
            if (ci != null)
                return _signalId.CompareTo(ci._signalId);
            // Any argument that is neither a ChannelInfo nor a SignalId throws
            // InvalidCastException at this cast.
            SignalId new_name = (SignalId)obj;
            return _signalId.CompareTo(new_name);
        }
        #region Implementation of ITextChannelInfo

        public int MaxStringLength
        {
            get
            {
                // Returns 0 when there is no buffer or the buffer is neither kind.
                ChannelData cd = _data as ChannelData;
                if (cd != null)
                    return cd.StringLength();

                TextChannelData tcd = _data as TextChannelData;
                if (tcd != null)
                    return tcd.MaxEntryLength();

                return 0;
            }
        }
        #endregion
    }

    // Helper class for storing a timestamp and a signal value.
    internal class CTimePair
    {
        public long m_lTimestamp;
        public float m_fValue;

        public CTimePair(long time, float value)
        {
            m_lTimestamp = time;
            m_fValue = value;
        }
    };
}
