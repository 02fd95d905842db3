using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An X-Pact I/O manager (the acquisition station of an X-Pact configuration, Name) and its device
    /// configuration: devices, their channels and signals. The X-Pact server's own online request uses a
    /// protocol no file of the tree holds; the configuration is read from the configuration's X-Pact address
    /// book instead (file), the .adr file the I/O manager keeps in step with the server's X-Pact folder
    /// (iomtv), in the lines its reader iocbld reads: "[resource]" starts the tags of a resource, ';' a
    /// comment, and a tag is "Device.Channel.Signal=DataType,Address,Comment" (an array element's signal is
    /// "Name[i]"). Signals listed before the first resource are contacts: their devices are contact configurations.
    /// </summary>
    public class XPactIoManager
    {
        readonly string file;
        volatile List<XPactConfigDevice> devices = new List<XPactConfigDevice>();
        volatile List<string> resources = new List<string>();
        volatile Dictionary<string, iocblg> resourceTags = new Dictionary<string, iocblg>(StringComparer.OrdinalIgnoreCase);
        volatile bool available;

        public XPactIoManager(string name, string file)
        {
            Name = name;
            this.file = file;
        }

        public string Name { get; }

        /// <summary>The devices of the configuration read last (none before the first request has completed).</summary>
        public List<XPactConfigDevice> Devices
        {
            get { return devices; }
        }

        /// <summary>The resources of the configuration read last, in the book's order.</summary>
        public List<string> Resources
        {
            get { return resources; }
        }

        /// <summary>The resource of that name that tags are read from (the same one every time), or null.</summary>
        public iocblg GetResource(string name)
        {
            iocblg resource;
            return name != null && resourceTags.TryGetValue(name, out resource) ? resource : null;
        }

        /// <summary>A requested configuration has arrived.</summary>
        public bool IsXpConfigurationAvailable
        {
            get { return available; }
        }

        /// <summary>
        /// Reads the configuration anew on a worker thread, reporting progress by line; Devices and Resources are
        /// replaced when it is complete, then IsXpConfigurationAvailable is set.
        /// </summary>
        public Task RequestXpConfigurationAsync(iocblb progress)
        {
            return Task.Run(() =>
            {
                List<XPactConfigDevice> read = new List<XPactConfigDevice>();
                List<string> readResources = new List<string>();
                Dictionary<string, iocblg> readTags = new Dictionary<string, iocblg>(StringComparer.OrdinalIgnoreCase);
                string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                bool contact = true;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("["))
                    {
                        contact = false;
                        string resource = line.Trim('[', ']').Trim();
                        if (!readTags.ContainsKey(resource))
                        {
                            readTags[resource] = new iocblg { Name = resource };
                            readResources.Add(resource);
                        }
                    }
                    else if (line.Length > 0 && line[0] != ';')
                        Add(read, line, contact);
                    if (progress != null)
                        progress(i + 1, lines.Length);
                }
                devices = read;
                resources = readResources;
                resourceTags = readTags;
                available = true;
            });
        }

        static void Add(List<XPactConfigDevice> read, string line, bool contact)
        {
            int equals = line.IndexOf('=');
            string tag = (equals < 0 ? line : line.Substring(0, equals)).Trim();
            string[] values = equals < 0 ? new string[0] : line.Substring(equals + 1).Split(new[] { ',' }, 3);
            string[] path = tag.Split(new[] { '.' }, 3);
            if (path.Length < 3 || path[0].Length == 0 || path[1].Length == 0 || path[2].Length == 0)
                return;

            XPactConfigDevice device = read.Find(d => string.Equals(d.Name, path[0], StringComparison.OrdinalIgnoreCase));
            if (device == null)
            {
                device = new XPactConfigDevice { Name = path[0] };
                read.Add(device);
            }
            device.IsXPactContactConfig |= contact;
            XPactConfigChannel channel = device.Channels.Find(c => string.Equals(c.Name, path[1], StringComparison.OrdinalIgnoreCase));
            if (channel == null)
            {
                channel = new XPactConfigChannel { Device = device, Name = path[1] };
                device.Channels.Add(channel);
            }

            XPactConfigSignal signal = new XPactConfigSignal { Channel = channel, Name = path[2] };
            int open = signal.Name.IndexOf('[');
            int offset;
            if (open > 0 && signal.Name.EndsWith("]") && int.TryParse(signal.Name.Substring(open + 1, signal.Name.Length - open - 2), out offset))
                signal.Offset = offset;
            if (values.Length > 0)
            {
                signal.DatatypeName = values[0].Trim();
                CXPactDataType type = CXPactDataType.GetDatatype(signal.DatatypeName);
                signal.DatatypeDigital = type != null && type.Name == "BOOL";
            }
            if (values.Length > 1)
                signal.Addr = values[1].Trim();
            if (values.Length > 2)
                signal.Comment = values[2].Trim();
            channel.Signals.Add(signal);
        }

        /// <summary>
        /// Finds the device, channel and signal a full symbol name ("Device.Channel.Signal") names, as far as it
        /// names them (case does not matter): a device alone, its channel, then the signal; null where it ends.
        /// </summary>
        public void SearchSignal(string text, out XPactConfigDevice device, out XPactConfigChannel channel, out XPactConfigSignal signal)
        {
            device = null;
            channel = null;
            signal = null;
            string[] path = (text ?? "").Split(new[] { '.' }, 3);
            device = devices.Find(d => string.Equals(d.Name, path[0], StringComparison.OrdinalIgnoreCase));
            if (device == null || path.Length < 2)
                return;
            channel = device.Channels.Find(c => string.Equals(c.Name, path[1], StringComparison.OrdinalIgnoreCase));
            if (channel == null || path.Length < 3)
                return;
            signal = channel.Signals.Find(s => string.Equals(s.Name, path[2], StringComparison.OrdinalIgnoreCase));
        }
    }
}
