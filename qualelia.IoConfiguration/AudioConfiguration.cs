using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An audio module (ModuleType.AudioDevice): it records from an audio input of the server's machine, the
    /// device (AudioRecordingDeviceName) and its channels (AudioChannelsUsed: -1 none, -2 all of them, else
    /// that many) chosen on the audio module page's Connection tab; Frequency is the device's sample rate.
    /// </summary>
    public class AudioConfiguration : iocbj, IoIpProperty
    {
        public string AudioRecordingDeviceName { get; set; } = "";

        public int AudioChannelsUsed { get; set; } = -2;

        public int Frequency { get; set; }

        /// <summary>The channels recorded: none is 0, all are the module's analog signals (one a channel), else the number used.</summary>
        public int NumberOfChannels
        {
            get { return AudioChannelsUsed == -1 ? 0 : AudioChannelsUsed == -2 ? Links.Sum(l => l.iocag.Length) : AudioChannelsUsed; }
        }

        /// <summary>The device, its channels and frequency are attributes of the module's element.</summary>
        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            w.WriteAttributeString("AudioDevice", AudioRecordingDeviceName ?? "");
            w.WriteAttributeString("AudioChannels", AudioChannelsUsed.ToString());
            w.WriteAttributeString("Frequency", Frequency.ToString());
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            AudioRecordingDeviceName = e.GetAttribute("AudioDevice");
            AudioChannelsUsed = e.HasAttribute("AudioChannels") ? iocagx.Int(e, "AudioChannels") : -2;
            Frequency = iocagx.Int(e, "Frequency");
        }
    }
}
