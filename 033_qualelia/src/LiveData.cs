using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using qualelia;
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.IoConfiguration;
using cytaRio;
using cytaRio.Client.View;
using cytaRio.Shared.Gui.Data;
using Log = qualelia.Logging.qualeliaLogger;
using Level = qualelia.Logging.Level;

/// <summary>
/// Readable base of the live data store's signal channel (ibaea) with its two binding methods:
/// ibaa(signal) binds the channel to its configured signal without data (invalid signal, no data
/// provider, or gone from the configuration when null), ibab(signal) binds it with a ring buffer
/// that the server's data blocks fill (AddData). The methods live here because the obfuscated
/// class uses the name ibaa also for its signal id property.
/// </summary>
internal abstract class LiveSignalChannel : IChannelInfo2, ITextChannelInfo
{
    protected readonly SignalId signalId;
    protected string id;
    protected object data;
    protected bool valid;
    protected IChannel channel;

    protected LiveSignalChannel(SignalId signalId, string id)
    {
        this.signalId = signalId;
        this.id = id;
    }

    public void ibaa(CSignal signal)
    {
        valid = false;
        data = null;
        channel = signal == null ? null : global::qualelia.Client.Data.Channel.Create(signal);
        if (signal != null)
            id = PdaId.CreateId(signal);
    }

    /// <summary>
    /// The buffer is kept when its kind and time base still fit the signal, so data already
    /// received stays; otherwise a new empty one is made.
    /// </summary>
    public void ibab(CSignal signal)
    {
        if (signal == null)
        {
            ibaa(null);
            return;
        }
        channel = global::qualelia.Client.Data.Channel.Create(signal);
        id = PdaId.CreateId(signal);
        string address = signalId.ToString();
        if (signal.IsText)
        {
            if (!(data is cytaRio.Client.View.TextChannelData))
                data = new cytaRio.Client.View.TextChannelData(new CircularBuffer<TextSample>(DataBufferSettings.ListCapacity));
        }
        else if (signal.Digital)
        {
            if (!(data is ibafs) || ((ibafs)data).TimebaseL != signal.Timebase)
                data = new ibafs(address, BufferSize(signal), 0) { TimebaseL = signal.Timebase };
        }
        else if (!(data is ibafq) || ((ibafq)data).TimebaseL != signal.Timebase)
        {
            data = new ibafq(address, BufferSize(signal), 0) { TimebaseL = signal.Timebase };
        }
        valid = true;
    }

    /// <summary>Samples kept per channel: more for fast time bases (time base in ticks, 10000 = 1 ms).</summary>
    private static int BufferSize(CSignal signal)
    {
        if (signal.Timebase <= 10000)
            return 1048576;
        if (signal.Timebase <= 100000)
            return signal.Digital ? 524288 : 262144;
        if (signal.Timebase <= 200000)
            return signal.Digital ? 262144 : 131072;
        return signal.Digital ? 131072 : 65536;
    }

    /// <summary>A block of the server's data message; dropped while the channel has no buffer.</summary>
    public void AddData(byte[] block, qualelia.TimeRange range)
    {
        if (data is ibafo buffer)
            buffer.ibaq(block, range);
        else if (data is cytaRio.Client.View.TextChannelData text)
            text.AddData(block);
    }

    public string Id => id;

    public IChannel Channel => channel;

    public bool Valid
    {
        get { return valid; }
        set { valid = value; }
    }

    public IChannelData Data => data as IChannelData;

    public IChannelData CloneData()
    {
        return (data as ICloneable)?.Clone() as IChannelData;
    }

    public int ProviderId => 0;

    public bool IsTextChannel => data != null ? data is ITextChannelData : PdaId.IsTextId(id);

    public ITextChannelData GetTextData()
    {
        return data as ITextChannelData;
    }
}

/// <summary>
/// Signal channel of the live data store (ibafi): the signal id (ibaa), the number of references
/// the views hold (aew; a new channel has one) and the channel's data.
/// </summary>
internal class ibaea : LiveSignalChannel
{
    public int aew = 1;

    public ibaea(SignalId signalId, string id)
        : base(signalId, id)
    {
    }

    public SignalId ibaa => signalId;
}

/// <summary>
/// Readable base of a request set (ibafk): the request id the server answers with and the valid
/// channels in request order. ibaa(message) takes a data message of this request: its n-th block
/// belongs to the n-th valid channel. A message of another request is refused (false).
/// </summary>
internal abstract class LiveRequestSet
{
    protected readonly int requestId;
    protected readonly ibaea[] validSignals;

    protected LiveRequestSet(int requestId, List<ibaea> signals)
    {
        this.requestId = requestId;
        // Invalid channels were not requested, so message positions count valid channels only.
        validSignals = signals.FindAll(s => s.Valid).ToArray();
    }

    public bool ibaa(IoDataMessage message)
    {
        if (message.requestId != requestId)
            return false;
        int count = Math.Min(message.data.Length, validSignals.Length);
        for (int i = 0; i < count; i++)
        {
            byte[] block = message.data[i] as byte[];
            if (block != null && block.Length > 0)
                validSignals[i].AddData(block, message.timeRange);
        }
        return true;
    }
}

/// <summary>The channels of one request to the server and the id the server answers it with (ibaa).</summary>
internal class ibafk : LiveRequestSet
{
    public ibafk(int requestId, List<ibaea> signals)
        : base(requestId, signals)
    {
    }

    /// <summary>Used both as the request id (int) and as the list of requested channels.</summary>
    public RequestedChannels ibaa => new RequestedChannels(requestId, validSignals);

    /// <summary>The valid channels of a request; converts to the request id.</summary>
    internal sealed class RequestedChannels : IEnumerable<IChannelInfo2>
    {
        private readonly int requestId;
        private readonly ibaea[] channels;

        public RequestedChannels(int requestId, ibaea[] channels)
        {
            this.requestId = requestId;
            this.channels = channels;
        }

        public static implicit operator int(RequestedChannels r) => r.requestId;

        public IEnumerator<IChannelInfo2> GetEnumerator() => ((IEnumerable<IChannelInfo2>)channels).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => channels.GetEnumerator();
    }
}

/// <summary>
/// Vector channel of the live data store: the signals of the group named by the vector id
/// (PdaVectorChannelInfo of the readable provider). ibab counts the views' references;
/// ibaa(config, store, ...) follows a configuration change: member channels are created through
/// the store (new ones appended to newSignals to be requested) and released through it (ids
/// appended to removedSignals). A null configuration releases all members.
/// </summary>
internal class ibafv : IVectorChannelInfo2
{
    public int ibab = 1;
    private readonly string id;
    private qualelia.Client.VectorChannel vector;
    private IChannelInfo2[] subChannels = new IChannelInfo2[0];

    public ibafv(string id)
    {
        this.id = id;
    }

    public void ibaa(CIoConfig config, ibafi store, ref List<ibaea> newSignals, ref List<SignalId> removedSignals)
    {
        CGroup group = null;
        string name;
        if (config != null && PdaId.ParseVectorId(id, out name))
            group = Array.Find(config.Groups, g => g.Name == name);
        if (group == null)
        {
            Release(store, ref removedSignals);
            vector = null;
            return;
        }
        // An unchanged group keeps its members and their references.
        if (vector != null && vector.HasSameSignals(group))
            return;
        IChannelInfo2[] members = new IChannelInfo2[group.Signals.Length];
        for (int i = 0; i < members.Length; i++)
        {
            CSignal signal = group.Signals[i];
            members[i] = store.GetOrCreateSignalChannel(PdaId.CreateId(signal), signal.Id, config, ref newSignals);
        }
        // New members first, so signals in both groups keep a reference and stay requested.
        Release(store, ref removedSignals);
        subChannels = members;
        vector = new qualelia.Client.VectorChannel(group);
    }

    private void Release(ibafi store, ref List<SignalId> removedSignals)
    {
        foreach (IChannelInfo2 member in subChannels)
        {
            ibaea signal = member as ibaea;
            if (signal != null)
                store.ReleaseSignalChannel(signal.ibaa, ref removedSignals);
        }
        subChannels = new IChannelInfo2[0];
    }

    public string Id => id;

    public IChannel Channel => vector;

    /// <summary>Valid while at least one member is; the vector itself cannot be set.</summary>
    public bool Valid
    {
        get { return Array.Exists(subChannels, c => c.Valid); }
        set { }
    }

    public IChannelData Data => subChannels.Length != 0 ? subChannels[0].Data : null;

    public IChannelData CloneData()
    {
        return subChannels.Length != 0 ? subChannels[0].CloneData() : null;
    }

    public int ProviderId => 0;

    public IChannelInfo2[] SubChannels => subChannels;
}

/// <summary>Channel counts and buffer bytes of the live data store (diagnostics).</summary>
internal class ibafj
{
    /// <summary>Signal channels that are no text.</summary>
    public int ibaa;
    /// <summary>Vector channels.</summary>
    public int ibab;
    /// <summary>Text channels.</summary>
    public int ibac;
    /// <summary>Buffer bytes of the channels that are no text.</summary>
    public long ibad;
    /// <summary>Buffer bytes of the text channels.</summary>
    public long ibae;
}

/// <summary>
/// Thread that hands the server's data messages to their data stores (ibafi.ProcessIoData) in
/// arrival order, so the remoting thread is not held up. ibaa() starts it, ibaa(store, message,
/// system time, receive time) queues a message, ibac() wakes it, Dispose stops it.
/// </summary>
internal class ibafl : IDisposable
{
    private sealed class Task
    {
        public ibafi Store;
        public IoDataMessage Message;
        public DateTime SystemTime;
        public DateTime ReceiveTime;
    }

    private readonly Queue<Task> tasks = new Queue<Task>();
    private readonly AutoResetEvent added = new AutoResetEvent(false);
    private Thread thread;
    private volatile bool exit;

    public void ibaa()
    {
        Stop();
        exit = false;
        thread = new Thread(Run) { Name = "Data dispatcher", IsBackground = true, Priority = ThreadPriority.AboveNormal };
        thread.Start();
    }

    public void ibaa(ibafi store, IoDataMessage message, DateTime systemTime, DateTime receiveTime)
    {
        lock (tasks)
            tasks.Enqueue(new Task { Store = store, Message = message, SystemTime = systemTime, ReceiveTime = receiveTime });
        added.Set();
    }

    public void ibac()
    {
        added.Set();
    }

    private void Stop()
    {
        if (thread == null)
            return;
        exit = true;
        added.Set();
        thread.Join();
        thread = null;
    }

    public void Dispose()
    {
        Stop();
        added.Dispose();
    }

    private void Run()
    {
        while (!exit)
        {
            added.WaitOne();
            while (!exit)
            {
                Task task;
                lock (tasks)
                {
                    if (tasks.Count == 0)
                        break;
                    task = tasks.Dequeue();
                }
                // One store's failure is logged; the other messages are still delivered.
                try
                {
                    task.Store.ProcessIoData(task.Message, task.SystemTime, task.ReceiveTime);
                }
                catch (Exception ex)
                {
                    Log.DebugFormat("Data dispatcher: {0}", ex);
                }
            }
        }
        lock (tasks)
            tasks.Clear();
    }
}
