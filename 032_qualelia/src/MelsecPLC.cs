// The PLC of the Melsec module page under the name the operand cell editor (MelsecOperandGridEditor) gives it: the Melsec
// module iocakb, whose connection settings (Settings: PLC type) pick the PLC series and so the command kind.
global using MelsecPLC = iocakb;

public static class MelsecPLCCalls
{
    extension(iocakb plc)
    {
        public iocakb.ConnectionSettings Settings => plc.Connection;
    }
}
