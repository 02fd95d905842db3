/// <summary>
/// The PLC types the Melsec connection offers; a module keeps its PLC type as the index into All (the
/// operand descriptions of a type are read by that index, iocajt.iocb), so the order stays fixed.
/// </summary>
public static class MelsecPlcTypes
{
    public class PlcTypeInfo
    {
        public PlcTypeInfo(string name, MelsecFrameType frameType)
        {
            Name = name;
            FrameType = frameType;
        }

        public string Name { get; private set; }
        public MelsecFrameType FrameType { get; private set; }

        public override string ToString() { return Name; }
    }

    public static readonly PlcTypeInfo[] All =
    {
        new PlcTypeInfo("A series (1E frame)", MelsecFrameType.Frame1),
        new PlcTypeInfo("Q/L series (4E frame)", MelsecFrameType.Frame4),
        new PlcTypeInfo("iQ-R series (4E frame)", MelsecFrameType.Frame4),
    };
}
