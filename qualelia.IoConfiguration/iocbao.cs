using System.Xml;
using qualelia;

/// <summary>A signal of a module link: number, name, comments, state and its last live value.</summary>
public partial class iocbao : ISignal
{
    public string Name { get; set; }
    public int SignalNr { get; set; }
    public bool Digital { get; set; }
    /// <summary>A text signal: its data type is a text type.</summary>
    public bool IsText
    {
        get { return iogt.IsText(); }
        set { if (value != IsText) iogt = value ? DataType.Text : DataType.Float; }
    }

    /// <summary>Data type of the signal's value.</summary>
    public DataType iogt { get; set; } = DataType.Float;

    /// <summary>The data type as the signal grids show it (e.g. REAL, STRING[5]).</summary>
    public string RawDataTypeString { get { return iogt.ConvertToString(); } }

    public string Unit { get; set; }
    public bool Active { get; set; } = true;
    /// <summary>A status signal of its module (a diagnostic of the device, shown on the status tab), saved as Status="1".</summary>
    public bool IsStatusSignal { get; set; }
    public string Comment1 { get; set; }
    public string Comment2 { get; set; }

    /// <summary>Last value read from the running acquisition (diagnostics); not saved.</summary>
    public object CurrentValue { get; set; }

    /// <summary>The link the signal belongs to.</summary>
    public iocals Link { get; internal set; }
    public iocals iocfq { get { return Link; } }

    public SignalId iocw { get { return Id; } }

    /// <summary>Tree image index of the signal: its module's image.</summary>
    public int ioio { get { return Link?.ioca?.iocv ?? 0; } }

    /// <summary>The signal's id as text (module and signal number), as the signal trees show it before the name.</summary>
    public string iolj { get { return Id.IdString; } }

    /// <summary>
    /// Takes the current value from a raw buffer: at the byte address, a digital signal its bit
    /// (BitNr of an iocbav), an analog one its data type's value; null when the buffer is too short.
    /// </summary>
    public void SetCurrentValue(byte[] buffer, int address)
    {
        DataType type = Digital ? DataType.dtByte : iogt.ConvertToLittleEndian();
        int size = type.IsText() ? type.GetStringLength() : type.GetSize();
        if (buffer == null || address < 0 || size <= 0 || address + size > buffer.Length)
        {
            CurrentValue = null;
            return;
        }
        byte[] b = new byte[System.Math.Max(size, 8)];
        System.Array.Copy(buffer, address, b, 0, size);
        if (!type.IsText() && iogt.IsBigEndian())
            System.Array.Reverse(b, 0, size);
        if (Digital)
            CurrentValue = (b[0] >> (this is iocbav ? ((iocbav)this).BitNr & 7 : 0)) & 1;
        else if (type.IsText())
            CurrentValue = System.Text.Encoding.UTF8.GetString(b, 0, size).TrimEnd('\0');
        else switch (type)
        {
            case DataType.dtByte: CurrentValue = b[0]; break;
            case DataType.dtSInt8: CurrentValue = (sbyte)b[0]; break;
            case DataType.dtInt16: CurrentValue = System.BitConverter.ToInt16(b, 0); break;
            case DataType.dtUInt16: CurrentValue = System.BitConverter.ToUInt16(b, 0); break;
            case DataType.dtInt32: CurrentValue = System.BitConverter.ToInt32(b, 0); break;
            case DataType.dtUInt32: CurrentValue = System.BitConverter.ToUInt32(b, 0); break;
            case DataType.dtInt64: CurrentValue = System.BitConverter.ToInt64(b, 0); break;
            case DataType.dtFloat: CurrentValue = System.BitConverter.ToSingle(b, 0); break;
            case DataType.dtDouble: CurrentValue = System.BitConverter.ToDouble(b, 0); break;
            default: CurrentValue = null; break;
        }
    }

    public SignalId Id
    {
        get { return new SignalId(Link != null && Link.ioca != null ? Link.ioca.ModuleNr : 0, SignalNr, Digital); }
    }

    /// <summary>A signal is valid when it has a name.</summary>
    public bool Valid { get { return !string.IsNullOrEmpty(Name); } }

    /// <summary>The time base of the signal's module, in microseconds.</summary>
    public int Timebase { get { return Link?.ioca?.Timebase ?? 0; } }

    /// <summary>The name after the module's prefix "prefix." when it has one; setting it keeps the prefix.</summary>
    public string NameWithoutPrefix
    {
        get
        {
            if (Name == null) return null;
            int dot = Name.IndexOf('.');
            return dot >= 0 ? Name.Substring(dot + 1) : Name;
        }
        set
        {
            int dot = Name == null ? -1 : Name.IndexOf('.');
            Name = dot >= 0 ? Name.Substring(0, dot + 1) + value : value;
        }
    }

    /// <summary>Where the signal reads its value from, when it is not the module's hardware (an OPC UA tag's NodeId).</summary>
    public virtual string Source { get; set; }

    internal void Save(XmlWriter w, bool full)
    {
        w.WriteStartElement("Signal");
        w.WriteAttributeString("Nr", SignalNr.ToString());
        w.WriteAttributeString("Digital", Digital ? "1" : "0");
        w.WriteAttributeString("Active", Active ? "1" : "0");
        w.WriteAttributeString("DataType", ((int)iogt).ToString());
        if (!string.IsNullOrEmpty(Unit)) w.WriteAttributeString("Unit", Unit);
        w.WriteAttributeString("Name", Name ?? "");
        if (full && !string.IsNullOrEmpty(Comment1)) w.WriteAttributeString("Comment1", Comment1);
        if (full && !string.IsNullOrEmpty(Comment2)) w.WriteAttributeString("Comment2", Comment2);
        if (!string.IsNullOrEmpty(Source)) w.WriteAttributeString("Source", Source);
        if (IsStatusSignal) w.WriteAttributeString("Status", "1");
        if (this is iocbjm trigger && !string.IsNullOrEmpty(trigger.ioea)) w.WriteAttributeString("Expression", trigger.ioea);
        if (this is iocabs hpciBit) w.WriteAttributeString("Bit", hpciBit.BitNr.ToString());
        if (this is qualelia.IoConfiguration.ProjectSignal looked && looked.KeySelector != SignalId.Unassigned) w.WriteAttributeString("Key", looked.KeySelector.ToString());
        if (this is CPlaybackCameraAnalogSignalDescr camera) { w.WriteAttributeString("VideoServer", camera.VideoServer ?? ""); w.WriteAttributeString("Camera", camera.CameraNumber ?? ""); }
        if (this is qualelia.IoConfiguration.FlexAnalogSignal || this is qualelia.IoConfiguration.FlexDigitalSignal) w.WriteAttributeString("Address", (this is iocbau a ? a.Address : ((iocbav)this).Address).ToString());
        if (this is qualelia.IoConfiguration.FlexDigitalSignal bit) w.WriteAttributeString("Bit", bit.BitNr.ToString());
        // a resource module's variables (iocdr): their address in the resource, and the bit of one mapped as bits
        // a multi-head module's sub-module channel: its sub-module type and range
        if (this is iocxx channel) { w.WriteAttributeString("SubModule", channel.ioca ?? ""); w.WriteAttributeString("Min", channel.Min.ToString(System.Globalization.CultureInfo.InvariantCulture)); w.WriteAttributeString("Max", channel.Max.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        if (this is iocbay resourceValue) w.WriteAttributeString("Address", resourceValue.Address.ToString());
        if (this is iocbba resourceBit) { w.WriteAttributeString("Address", resourceBit.Address.ToString()); w.WriteAttributeString("Bit", resourceBit.BitNr.ToString()); }
        if (this is iocbks tag && tag.Resource != null) w.WriteAttributeString("Resource", tag.Resource.Name);
        w.WriteEndElement();
    }

    internal static iocbao Load(XmlElement e, iocbao signal)
    {
        signal.Source = e.GetAttribute("Source");
        signal.SignalNr = iocagx.Int(e, "Nr");
        signal.Digital = e.GetAttribute("Digital") == "1";
        signal.Active = e.GetAttribute("Active") != "0";
        signal.IsStatusSignal = e.GetAttribute("Status") == "1";
        if (e.HasAttribute("DataType")) signal.iogt = (DataType)iocagx.Int(e, "DataType");
        signal.Unit = e.GetAttribute("Unit");
        signal.Name = e.GetAttribute("Name");
        signal.Comment1 = e.GetAttribute("Comment1");
        signal.Comment2 = e.GetAttribute("Comment2");
        if (signal is iocbjm trigger) trigger.ioea = e.GetAttribute("Expression");
        if (signal is iocabs hpciBit) hpciBit.BitNr = iocagx.Int(e, "Bit");
        if (signal is qualelia.IoConfiguration.ProjectSignal looked && e.HasAttribute("Key")) looked.KeySelector = SignalId.Parse(e.GetAttribute("Key"));
        if (signal is CPlaybackCameraAnalogSignalDescr camera) { camera.VideoServer = e.GetAttribute("VideoServer"); camera.CameraNumber = e.GetAttribute("Camera"); }
        if (signal is qualelia.IoConfiguration.FlexAnalogSignal analog) analog.Address = iocagx.Int(e, "Address");
        if (signal is qualelia.IoConfiguration.FlexDigitalSignal bit) { bit.Address = iocagx.Int(e, "Address"); bit.BitNr = iocagx.Int(e, "Bit"); }
        if (signal is iocxx channel) { channel.ioca = e.GetAttribute("SubModule"); channel.Min = e.HasAttribute("Min") ? double.Parse(e.GetAttribute("Min"), System.Globalization.CultureInfo.InvariantCulture) : 0; channel.Max = e.HasAttribute("Max") ? double.Parse(e.GetAttribute("Max"), System.Globalization.CultureInfo.InvariantCulture) : 0; }
        if (signal is iocbay resourceValue) resourceValue.Address = iocagx.Int(e, "Address");
        if (signal is iocbba resourceBit) { resourceBit.Address = iocagx.Int(e, "Address"); resourceBit.BitNr = iocagx.Int(e, "Bit"); }
        if (signal is iocbks tag && e.HasAttribute("Resource")) tag.Resource = new iocblg { Name = e.GetAttribute("Resource") };
        return signal;
    }
}
