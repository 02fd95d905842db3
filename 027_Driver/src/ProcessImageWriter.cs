/*
 * Drives slave requests and signal exchange through per-link shared memory that
 * IoDriver.GetLinkMemory returns for index interfaceNr * 2 + linkNr, using fixed byte offsets.
 * ApplySignals walks an interface's slaves and marks disabled ones in their 16-byte command slots.
 * For enabled slaves it either sends a slave request or writes S7 operand descriptors and then a
 * request command. Both senders write a command word, poll its high byte, and turn the final state
 * into a return or a CQualeliaHWException. ReadS7Signals reads per-signal error bytes and values
 * back from the same areas. WriteFloatValues fills a 32-slot ring per position. The Get...Offset
 * methods return offsets that step by 262144 per interface.
 */
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using System.Runtime.InteropServices;
using System.Threading;

public class ProcessImageWriter : ProcessImageWriterBase
{
    /// <summary>
    /// Gives a raw pointer for each link index. Every method that fetches one does nothing, or
    /// returns false or null, when the pointer is null.
    /// </summary>
    protected IoDriver memoryMap;

    public ProcessImageWriter(IoDriver driver)
    {
        memoryMap = driver;
    }

    /// <summary>
    /// Always uses link 0 of the interface (index interfaceNr &lt;&lt; 1). It writes the value cut
    /// to 16 bits at byte 234, so 70000 is stored as 4464.
    /// </summary>
    public unsafe virtual void SetInterfaceValue(PhysId id, int value)
    {
        byte* memory = (byte*)memoryMap.GetLinkMemory(id.InterfaceNr << 1);
        if (memory != null)
        {
            *(short*)(memory + 234) = (short)value;
        }
    }

    /// <summary>
    /// Returns true once any enabled slave's module reports used signals; disabled slaves only get
    /// 2 in their command word and are not counted. Modes 0–3, 8, 9 and 11 go through
    /// SendSlaveRequest. Modes 4 and 5 first write operand descriptors and then call
    /// SendRequestCommand. Any other mode sends nothing but still counts. An exception from a
    /// sender ends the loop.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe virtual bool ApplySignals(L2BInterface l2bInterface)
    {
        PhysId id = ((IoInterface)l2bInterface).Id;
        int interfaceNr = id.InterfaceNr;
        int linkIndex = interfaceNr * 2 + id.LinkNr;
        byte* memory = (byte*)memoryMap.GetLinkMemory(linkIndex);
        if (memory == null)
        {
            return false;
        }
        bool hasSignals = false;
        int i = 0;
        if (i < l2bInterface.Slaves.Length)
        {
            // Command words sit at 576 + 16 * slave, which is the same (slaveIndex + 36) * 16
            // address the senders poll.
            byte* command = memory + 576;
            while (i < l2bInterface.Slaves.Length)
            {
                if (!l2bInterface.Slaves[i].Enabled)
                {
                    *(short*)command = 2;
                }
                else
                {
                    switch (l2bInterface.Slaves[i].Mode)
                    {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 8:
                    case 9:
                    case 11:
                        SendSlaveRequest(memory, interfaceNr, i, l2bInterface.Slaves[i]);
                        break;
                    case 4:
                    case 5:
                    {
                        S7RequestModule requestModule = ((IoInterface)l2bInterface).Slots[i].Module as S7RequestModule;
                        WriteModuleOperands(memory, i, requestModule);
                        SendRequestCommand(memory, interfaceNr, i, l2bInterface.Slaves[i]);
                        break;
                    }
                    }
                    IoModule module = ((IoInterface)l2bInterface).Slots[i].Module;
                    if (!hasSignals)
                    {
                        hasSignals = (module.GetUsedSignalCount() > 0);
                    }
                }
                i++;
                command += 16;
            }
        }
        return hasSignals;
    }

    /// <summary>
    /// Always returns 32 entries, so the module must supply at least 32 connectors or signal
    /// entries. Data is valid only when the command word's high byte is above 0xEF and the error
    /// byte at 583 + 16 * slave passes IoCommandCheck.IsSuccess. Otherwise every entry gets Error
    /// -1. For a valid entry, a nonzero per-signal error byte is copied and Value is left unset.
    /// </summary>
    public unsafe virtual S7RequestSignalInfo[] ReadS7Signals(S7RequestModule module, int slaveIndex, [MarshalAs(UnmanagedType.U1)] bool digital)
    {
        IoModule ioModule = module;
        PhysId id = ioModule.Links[0].PhysicalId;
        int interfaceOffset = id.InterfaceNr * 2;
        int linkIndex = id.LinkNr + interfaceOffset;
        byte* memory = (byte*)memoryMap.GetLinkMemory(linkIndex);
        if (memory == null)
        {
            return null;
        }
        int errorCode = *(memory + slaveIndex * 16 + 583);
        bool invalid;
        if ((*(ushort*)(memory + (slaveIndex + 36) * 16) & 65280) > 61184 && IoCommandCheck.IsSuccess((uint)errorCode))
        {
            invalid = false;
        }
        else
        {
            invalid = true;
        }
        S7RequestSignalInfo[] result = new S7RequestSignalInfo[32];
        byte* slot;
        S7DigitalModule digitalModule = ioModule as S7DigitalModule;
        if (digitalModule != null)
        {
            // Digital modules use the connector list and ignore the digital flag. Each error byte
            // is byte 15 of a 16-byte slot in the area that WriteModuleOperands fills at
            // (slaveIndex + 52) * 512. Values are floats at ((slaveIndex + 96) * 32 + i) * 4; for
            // slave 1, signal 2 that is 12424.
            slot = memory + (slaveIndex + 52) * 512 + 15;
            CS7Dig512Connector[] connectors = digitalModule.GetConnectors() as CS7Dig512Connector[];
            for (int i = 0; i < result.Length; i++)
            {
                S7RequestSignalInfo info = new S7RequestSignalInfo();
                result[i] = info;
                CS7Dig512Connector connector = connectors[i];
                bool active;
                if (connector.Active != 0)
                {
                    active = true;
                }
                else
                {
                    active = false;
                }
                info.Active = active;
                IoSignalBase[] signals = connector.GetSignals();
                info.Name = connector.Name;
                info.SignalNames = new string[signals.Length];
                for (int j = 0; j < signals.Length; j++)
                {
                    info.SignalNames[j] = signals[j].Name;
                }
                info.Unit = null;
                info.Comment = "";
                info.S7Operand = connector.S7OperandName;
                info.S7DataType = connector.S7DataType;
                info.S7Symbol = connector.S7Symbol;
                if (!invalid)
                {
                    byte error = *slot;
                    if (error != 0)
                    {
                        info.Dynamic.Error = error;
                    }
                    else
                    {
                        info.Dynamic.Error = 0;
                        info.Dynamic.Value = *(float*)(memory + ((slaveIndex + 96) * 32 + i) * 4);
                    }
                }
                else
                {
                    info.Dynamic.Error = -1;
                }
                slot += 16;
            }
            return result;
        }
        // One 32-bit mask per slave, at 9216 + 4 * slave, holds digital states, with bit i for
        // signal i. For example, 0x5 gives 1 for signals 0 and 2. This is GetStatusOffset's
        // non-digital case without the interface base.
        int digitalBits = *(int*)(memory + slaveIndex * 4 + 9216);
        S7SignalEntry[] entries;
        if (digital)
        {
            entries = (ioModule.Links[0].DigitalSignals as S7SignalEntry[]);
            // Digital entries take their error bytes from the (slaveIndex + 48) * 512 descriptor
            // area and analog entries from the (slaveIndex + 52) * 512 area, matching
            // WriteModuleOperands.
            slot = memory + (slaveIndex + 48) * 512 + 15;
        }
        else
        {
            entries = (ioModule.Links[0].AnalogSignals as S7SignalEntry[]);
            slot = memory + (slaveIndex + 52) * 512 + 15;
        }
        for (int i = 0; i < result.Length; i++)
        {
            S7RequestSignalInfo info = new S7RequestSignalInfo();
            result[i] = info;
            S7SignalEntry entry = entries[i];
            IoSignalBase signal = entry as IoSignalBase;
            info.Active = signal.Active;
            info.Name = signal.Name;
            string unit;
            if (digital)
            {
                unit = null;
            }
            else
            {
                unit = signal.Unit;
            }
            info.Unit = unit;
            info.Comment = signal.Comment1;
            info.S7Operand = entry.S7OperandName;
            info.S7DataType = entry.S7DataType;
            info.S7Symbol = entry.S7Symbol;
            if (!invalid)
            {
                byte error = *slot;
                if (error != 0)
                {
                    info.Dynamic.Error = error;
                }
                else
                {
                    info.Dynamic.Error = 0;
                    if (digital)
                    {
                        float value;
                        if ((1 << i & digitalBits) != 0)
                        {
                            value = 1f;
                        }
                        else
                        {
                            value = 0f;
                        }
                        info.Dynamic.Value = value;
                    }
                    else
                    {
                        info.Dynamic.Value = *(float*)(memory + ((slaveIndex + 96) * 32 + i) * 4);
                    }
                }
            }
            else
            {
                info.Dynamic.Error = -1;
            }
            slot += 16;
        }
        return result;
    }

    /// <summary>
    /// Digital offsets are (slaveIndex + 4) * 8192; analog offsets are (slaveIndex + 96) * 128, the
    /// float array that ReadS7Signals reads. Both add interfaceNr * 262144. For interface 1, slave
    /// 2, these give 311296 and 274688.
    /// </summary>
    public virtual int GetSignalOffset(int interfaceNr, int slaveIndex, [MarshalAs(UnmanagedType.U1)] bool digital)
    {
        int interfaceBase = interfaceNr * 262144;
        if (digital)
        {
            return (slaveIndex + 4) * 512 * 16 + interfaceBase;
        }
        return (slaveIndex + 96) * 32 * 4 + interfaceBase;
    }

    /// <summary>
    /// Digital offsets are (slaveIndex + 112) * 256. Analog offsets are 9216 + 4 * slaveIndex, the
    /// mask that ReadS7Signals reads as digitalBits. Both add interfaceNr * 262144.
    /// </summary>
    public virtual int GetStatusOffset(int interfaceNr, int slaveIndex, [MarshalAs(UnmanagedType.U1)] bool digital)
    {
        int interfaceBase = interfaceNr * 262144;
        if (digital)
        {
            return (slaveIndex + 112) * 256 + interfaceBase;
        }
        return slaveIndex * 4 + interfaceBase + 9216;
    }

    /// <summary>
    /// Because 32 * 8192 = 262144, this equals GetSignalOffset's digital result for the same
    /// interface and slave.
    /// </summary>
    public virtual int GetLinkBaseOffset(int interfaceNr, int slaveIndex)
    {
        return (slaveIndex + interfaceNr * 32 + 4) * 512 * 16;
    }

    /// <summary>
    /// The counter at 29936 + 2 * position steps by 4 modulo 32768, and the slot is (counter
    /// &gt;&gt; 2) &amp; 31. A stored 124 becomes 128 and selects slot 0. The timestamp goes to
    /// 28800 + (position * 64 + slot) * 4. Value i goes to 32896 + (position * 2048 + slot) * 4 +
    /// 256 * i. The new counter is stored only after all of these writes.
    /// </summary>
    public unsafe virtual void WriteFloatValues(PhysId id, float[] values, uint timestamp, [MarshalAs(UnmanagedType.U1)] bool asInteger)
    {
        int position = id.Position;
        int interfaceOffset = id.InterfaceNr * 2;
        int linkIndex = id.LinkNr + interfaceOffset;
        byte* memory = (byte*)memoryMap.GetLinkMemory(linkIndex);
        if (memory != null)
        {
            ushort counter = (ushort)((*(ushort*)(memory + position * 2 + 29936) + 4u) & 32767u);
            int slot = counter >> 2 & 31;
            *(int*)(memory + (position * 64 + slot) * 4 + 28800) = (int)timestamp;
            byte* target = memory + (position * 2048 + slot) * 4 + 32896;
            if (asInteger)
            {
                // Converts to int and then to 16 bits, and the result is sign-extended into 32
                // bits: 40000.7 becomes -25536.
                for (int i = 0; i < values.Length; i++)
                {
                    *(int*)(target + 256 * i) = (short)(int)values[i];
                }
            }
            else
            {
                for (int j = 0; j < values.Length; j++)
                {
                    *(float*)(target + 256 * j) = values[j];
                }
            }
            *(ushort*)(memory + position * 2 + 29936) = counter;
        }
    }

    /// <summary>
    /// Sends command 16 for an enabled slave. It first waits up to about 71 polls of 100 ms for the
    /// command word's high byte to exceed 0xEF, and goes on even if that never happens. Modes 4 and
    /// 5 are logged and leave memory untouched.
    /// </summary>
    protected unsafe void SendSlaveRequest(void* memory, int interfaceNr, int slaveIndex, L2BSlave slave)
    {
        if (!slave.Enabled)
        {
            return;
        }
        byte* command = (byte*)memory + (slaveIndex + 36) * 16;
        int wait = 0;
        while ((*(ushort*)command & 65280) <= 61184)
        {
            Thread.Sleep(100);
            wait++;
            if (wait > 70)
            {
                break;
            }
        }
        byte mode = (byte)slave.Mode;
        // The parameter is 115 for remote start and 98 otherwise, or ModeParameter in mode 2.
        // Modes up to 7 other than 2 send 0 instead. So mode 9 with remote start sends 115, and
        // mode 1 sends 0.
        byte parameter = (byte)((slave.StartMode == SlaveStartMode.cRemoteStart) ? 115 : 98);
        if (mode == 2)
        {
            parameter = (byte)slave.ModeParameter;
        }
        else if (mode == 4 || mode == 5)
        {
            qualeliaLogger.DebugFormat("ERROR!!! Slave mode is not correct for Lite slave : {0}", mode.ToString());
            return;
        }
        byte* slaveConfig = (byte*)memory + slaveIndex * 512;
        slaveConfig[6414] = 3;
        slaveConfig[6415] = 83;
        // The request fields sit at bytes 584–587 of the slave's 16-byte record. The device's
        // error byte is read from byte 582 of the same record.
        byte* request = (byte*)memory + slaveIndex * 16;
        request[584] = (byte)slave.SlaveNr;
        request[585] = mode;
        request[586] = (byte)slave.SubAddress;
        byte startParameter;
        if (mode <= 7 && mode != 2)
        {
            startParameter = 0;
        }
        else
        {
            startParameter = parameter;
        }
        request[587] = startParameter;
        *(short*)command = 16;
        int retries = 0;
        // Polls up to about 101 times at 100 ms, and then judges whatever value the command word
        // holds.
        while ((*(ushort*)command & 65280) <= 61184)
        {
            Thread.Sleep(100);
            retries++;
            if (retries > 100)
            {
                break;
            }
        }
        ushort status = *(ushort*)command;
        // Each test requires all of its mask bits to be set, so the order of the tests matters. A
        // high byte of 0xFE or 0xFF returns. Next, 0xF500 (e.g. 0xF700) throws according to the
        // error byte. Then 0xF100 (e.g. 0xF300) throws an unknown-command error. Anything else,
        // such as 0xF000, reports a timeout with code "10".
        if ((status & 65280) == 65280 || (status & 65024) == 65024)
        {
            return;
        }
        if ((status & 62720) == 62720)
        {
            byte error = request[582];
            if (error == 18)
            {
                throw new CQualeliaHWException("ErrL2BPCIInvalidSlaveNr", interfaceNr, slaveIndex, slave.SlaveNr);
            }
            if (error == 20)
            {
                throw new CQualeliaHWException("ErrL2BPCIUnknownMode", interfaceNr, slaveIndex, slave.Mode);
            }
            throw new CQualeliaHWException("ErrL2BPCIUnknownError", interfaceNr, slaveIndex, error.ToString("X"));
        }
        else if ((status & 61696) == 61696)
        {
            throw new CQualeliaHWException("ErrL2BPCIUnknownCommandError", interfaceNr, slaveIndex);
        }
        else
        {
            int commandCode = 16;
            throw new CQualeliaHWException("ErrL2BPCICommandTimeout", interfaceNr, slaveIndex, commandCode.ToString("X"));
        }
    }

    /// <summary>
    /// Sends command 24 for request modes; modes below 4 are logged and skipped. The mode byte is
    /// always written as 4, so modes 4 and 5 send the same byte, and byte 587 is not set. The
    /// waiting and status order match SendSlaveRequest, with error bytes 18, 20, 28 and 32 mapped
    /// to their own exceptions and a timeout code of "18".
    /// </summary>
    protected unsafe void SendRequestCommand(void* memory, int interfaceNr, int slaveIndex, L2BSlave slave)
    {
        if (!slave.Enabled)
        {
            return;
        }
        byte mode = (byte)slave.Mode;
        if (mode < 4)
        {
            qualeliaLogger.DebugFormat("ERROR!!! Slave mode is not correct for Request slave : {0}", mode.ToString());
            return;
        }
        byte* command = (byte*)memory + (slaveIndex + 36) * 16;
        int wait = 0;
        while ((*(ushort*)command & 65280) <= 61184)
        {
            Thread.Sleep(100);
            wait++;
            if (wait > 70)
            {
                break;
            }
        }
        byte* request = (byte*)memory + slaveIndex * 16;
        request[584] = (byte)slave.SlaveNr;
        request[585] = 4;
        request[586] = (byte)slave.SubAddress;
        *(short*)command = 24;
        int retries = 0;
        while ((*(ushort*)command & 65280) <= 61184)
        {
            Thread.Sleep(100);
            retries++;
            if (retries > 100)
            {
                break;
            }
        }
        ushort status = *(ushort*)command;
        if ((status & 65280) == 65280 || (status & 65024) == 65024)
        {
            return;
        }
        if ((status & 62720) == 62720)
        {
            byte error = request[582];
            if (error == 18)
            {
                throw new CQualeliaHWException("ErrL2BPCIInvalidSlaveNr", interfaceNr, slaveIndex, slave.SlaveNr);
            }
            else if (error == 20)
            {
                throw new CQualeliaHWException("ErrS7RequestUnknownMode", interfaceNr, slaveIndex, request[585]);
            }
            else if (error == 28)
            {
                throw new CQualeliaHWException("ErrS7RequestLengthError", interfaceNr, slaveIndex);
            }
            else if (error == 32)
            {
                throw new CQualeliaHWException("ErrS7RequestSyntaxError", interfaceNr, slaveIndex);
            }
            else
            {
                throw new CQualeliaHWException("ErrL2BPCIUnknownError", interfaceNr, slaveIndex, error.ToString("X"));
            }
        }
        else if ((status & 61696) == 61696)
        {
            throw new CQualeliaHWException("ErrS7RequestUnknownCommandError", interfaceNr, slaveIndex);
        }
        else
        {
            int commandCode = 24;
            throw new CQualeliaHWException("ErrL2BPCICommandTimeout", interfaceNr, slaveIndex, commandCode.ToString("X"));
        }
    }

    /// <summary>
    /// A valid operand sets byte 0 to 7, byte 1 to its type size, byte 2 to the table's area code
    /// and byte 3 to its bit number. Types with a DbPrefix store two 16-bit addresses at bytes 6
    /// and 8; other types store one at byte 8. A null or erroneous operand writes only 7 and 0 to
    /// bytes 0 and 2 and leaves the other bytes as they were. Byte 15, which ReadS7Signals reads
    /// back, is never written here.
    /// </summary>
    protected unsafe void WriteOperandDescriptor(void* slot, S7Operand operand)
    {
        byte* descriptor = (byte*)slot;
        if (operand != null && operand.GetError() == 0)
        {
            descriptor[0] = 7;
            descriptor[1] = (byte)operand.GetOperandTypeSize();
            descriptor[2] = (byte)S7OperandTable.Entries[operand.GetOperandType()].AreaCode;
            descriptor[3] = (byte)operand.GetBitNr();
            if (S7OperandTable.Entries[operand.GetOperandType()].DbPrefix != null)
            {
                *(short*)(descriptor + 6) = (short)operand.GetAddress(0);
                *(short*)(descriptor + 8) = (short)operand.GetAddress(1);
            }
            else
            {
                *(short*)(descriptor + 8) = (short)operand.GetAddress(0);
            }
        }
        else
        {
            descriptor[0] = 7;
            descriptor[2] = 0;
        }
    }

    /// <summary>
    /// Each area holds 32 descriptors of 16 bytes, at (slaveIndex + 52) * 512 and (slaveIndex + 48)
    /// * 512, so a 33rd descriptor would reach the next slave's area. cL2Bp modules fill the first
    /// area from their connectors and write all 32 slots of the second empty. Other modules put
    /// analog input signals in the first area and digital input signals in the second. Inactive or
    /// invalid entries get empty descriptors.
    /// </summary>
    protected unsafe void WriteModuleOperands(void* memory, int slaveIndex, IoModule module)
    {
        byte* slot;
        if (module.ModuleKind == ModuleType.cL2Bp)
        {
            slot = (byte*)memory + (slaveIndex + 52) * 512;
            CS7Dig512Connector[] connectors = (module as S7DigitalModule).GetConnectors() as CS7Dig512Connector[];
            for (int i = 0; i < connectors.Length; i++)
            {
                CS7Dig512Connector connector = connectors[i];
                S7Operand operand;
                if (connector.Active != 0)
                {
                    operand = connector.Operand;
                }
                else
                {
                    operand = null;
                }
                WriteOperandDescriptor(slot, operand);
                slot += 16;
            }
            slot = (byte*)memory + (slaveIndex + 48) * 512;
            for (uint remaining = 32u; remaining > 0; remaining--)
            {
                WriteOperandDescriptor(slot, null);
                slot += 16;
            }
            return;
        }
        slot = (byte*)memory + (slaveIndex + 52) * 512;
        S7OutputSignal[] analogSignals = module.GetAnalogSignals(IoSignalDirection.Input, false) as S7OutputSignal[];
        for (int i = 0; i < analogSignals.Length; i++)
        {
            S7OutputSignal signal = analogSignals[i];
            S7Operand operand;
            if (signal.Valid)
            {
                operand = signal.Operand;
            }
            else
            {
                operand = null;
            }
            WriteOperandDescriptor(slot, operand);
            slot += 16;
        }
        slot = (byte*)memory + (slaveIndex + 48) * 512;
        S7InputSignal[] digitalSignals = module.GetDigitalSignals(IoSignalDirection.Input, false) as S7InputSignal[];
        for (int i = 0; i < digitalSignals.Length; i++)
        {
            S7InputSignal signal = digitalSignals[i];
            S7Operand operand;
            if (signal.Valid)
            {
                operand = signal.Operand;
            }
            else
            {
                operand = null;
            }
            WriteOperandDescriptor(slot, operand);
            slot += 16;
        }
    }
}
