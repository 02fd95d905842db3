using System;

namespace qualelia
{
    /// <summary>
    /// The EtherCAT device's telegram list, the answer to the telegram view's list request: the telegrams
    /// (IndexFirstPair: the first one of the cyclic pair) and the state of the process image (GlobalState 0:
    /// ok, else an error code and the device's own text), its cycle period and turnaround time in ms and its
    /// telegram counter.
    /// </summary>
    [Serializable]
    public class CEtherCATTelegramList
    {
        public CEtherCATTelegramInfo[] Telegrams { get; set; } = new CEtherCATTelegramInfo[0];
        public int IndexFirstPair { get; set; } = -1;
        public uint GlobalState { get; set; }
        public string GlobalStateString { get; set; } = "";
        public double CyclePeriod { get; set; }
        public double TurnaroundTime { get; set; }
        public uint TelegramCounter { get; set; }
    }

    /// <summary>A telegram of the list: its frames to the devices (Output) and back to the master (Input) and its datagrams.</summary>
    [Serializable]
    public class CEtherCATTelegramInfo
    {
        public CEtherCATTelegramDirInfo Output { get; set; } = new CEtherCATTelegramDirInfo();
        public CEtherCATTelegramDirInfo Input { get; set; } = new CEtherCATTelegramDirInfo();
        public CEtherCATDatagramInfo[] Datagrams { get; set; } = new CEtherCATDatagramInfo[0];
    }

    /// <summary>One direction of a telegram: its error code (0: ok), length in bytes, counter, cycle period and time since the last one in ms.</summary>
    [Serializable]
    public class CEtherCATTelegramDirInfo
    {
        public byte ErrorCode { get; set; }
        public int Length { get; set; }
        public uint TelegramCounter { get; set; }
        public double CyclePeriod { get; set; }
        public double DeltaTime { get; set; }
    }

    /// <summary>A datagram of a telegram: its command byte and address, the length of its process data and where it starts in the frame.</summary>
    [Serializable]
    public class CEtherCATDatagramInfo
    {
        public byte Cmd { get; set; }
        public uint Address { get; set; }
        public int ProcessDataLength { get; set; }
        public int StartIndex { get; set; }
    }

    /// <summary>The bytes of one telegram (TelegramIndex) as they were last sent and received, the answer to the telegram view's data request.</summary>
    [Serializable]
    public class CEtherCATTelegramData
    {
        public int TelegramIndex { get; set; }
        public byte[] OutputData { get; set; } = new byte[0];
        public byte[] InputData { get; set; } = new byte[0];
    }
}
