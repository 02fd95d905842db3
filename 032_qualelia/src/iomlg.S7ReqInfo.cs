using System.Globalization;
using qualelia.IoConfiguration;

partial class iomlg
{
  internal partial class S7ReqInfo
  {
    /// <summary>
    /// The value of a row as its display type asks: a DIG512 row the bit nr % 16 of its connector's word,
    /// else the value in decimal, or its whole bytes (the data type's size) in hex or binary.
    /// </summary>
    private string CreateValueString()
    {
      float value = info.Dynamic.Value;
      if (s7Signal is CS7Dig512Connector)
        return ((((uint)value) >> (nr % 16)) & 1u) != 0 ? "1" : "0";
      CS7Datatype type = CS7Datatype.GetCInstance((int)info.S7DataType);
      int byteLen = type != null && type.Size > 0 && type.Size <= 4 ? type.Size : 4;
      switch (s7Signal.S7DisplayType)
      {
        case S7DisplayTypeEnum.hex:
          return ((uint)(long)value).ToString("X" + (byteLen * 2));
        case S7DisplayTypeEnum.bin:
          return FormatBinary((uint)(long)value, byteLen);
        default:
          return value.ToString(CultureInfo.CurrentCulture);
      }
    }
  }
}
