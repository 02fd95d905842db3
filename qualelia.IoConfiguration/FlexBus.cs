using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

// The flex bus of a FobD board's 32 Mbit links: a master frame repeats every frame time; each device on the
// bus (address 1..15) has a slot in it, device 0 is the master's share, which carries all the slots' data.

/// <summary>
/// A flex bus plan: the frame time (0.1 µs units) and the slot size in bytes per frame of each device address
/// (Devices[0]: the master's, the sum of the others).
/// </summary>
public class FobFlexSettings
{
    public const int DeviceCount = 16;

    public FobFlexSettings(int frameTime, int masterSlotSize)
    {
        FrameTime = frameTime;
        Devices = new Device[DeviceCount];
        for (int i = 0; i < Devices.Length; ++i)
            Devices[i] = new Device();
        Devices[0].SlotSize = masterSlotSize;
    }

    public int FrameTime { get; private set; }

    public Device[] Devices { get; private set; }

    public class Device
    {
        public int SlotSize { get; set; }
    }
}

public partial class iocwr
{
    /// <summary>The board's flex bus: a 10 µs frame at 32 Mbit carries 40 bytes.</summary>
    public FobFlexSettings Flex { get; set; } = new FobFlexSettings(100, 40);
}

public partial class iocwt
{
    /// <summary>The FobD board of the link (null when the link is on another interface).</summary>
    public iocwr iocba()
    {
        return ((iocarf)this).iocax as iocwr;
    }
}

public partial class iocwu
{
    /// <summary>
    /// Checks the flex bus plan of the link's board for the slots (iocwy: address, bytes per time base iodk,
    /// time base iodl, 0.1 µs units): each slot gets its bytes per frame, the master the sum of them, and the
    /// master's share must fit into the board's frame. The frame time is rounded up to whole board clock
    /// periods (device.iocad; 0: not rounded). On success settings is the plan; errors go to the validator.
    /// </summary>
    public static bool iocg(iocwt device, iocl validator, ref FobFlexSettings settings, List<iocals> slots)
    {
        iocwr board = device.iocba();
        if (board == null)
        {
            validator.ioca(1, qualeliaMessageType.Error, global::iocah.ioca("FlexNoBoard", device.Name));
            return false;
        }
        FobFlexSettings bus = board.Flex;
        int frameTime = bus.FrameTime;
        if (device.iocad > 0)
            frameTime = (frameTime + device.iocad - 1) / device.iocad * device.iocad;
        // The frame carries the bus's bytes per 0.1 µs for the (rounded) frame time.
        int capacity = (int)((long)bus.Devices[0].SlotSize * frameTime / bus.FrameTime);

        FobFlexSettings plan = new FobFlexSettings(frameTime, 0);
        bool ok = true;
        int total = 0;
        foreach (iocals link in slots)
        {
            iocwy slot = link as iocwy;
            if (slot == null || slot.iodk <= 0)
                continue;
            if (slot.Address <= 0 || slot.Address >= plan.Devices.Length)
            {
                validator.ioca(2, qualeliaMessageType.Error, global::iocah.ioca("FlexSlotAddress", slot.Address));
                ok = false;
                continue;
            }
            if (slot.iodl <= 0)
            {
                validator.ioca(2, qualeliaMessageType.Error, global::iocah.ioca("FlexSlotNoTimebase", slot.Address));
                ok = false;
                continue;
            }
            // A slot's bytes spread over the frames of its time base; a started byte takes a whole one.
            int perFrame = (int)(((long)slot.iodk * frameTime + slot.iodl - 1) / slot.iodl);
            plan.Devices[slot.Address].SlotSize = perFrame;
            total += perFrame;
        }
        plan.Devices[0].SlotSize = total;
        if (total > capacity)
        {
            validator.ioca(1, qualeliaMessageType.Error, global::iocah.ioca("FlexFrameOverload", total, capacity));
            ok = false;
        }
        if (ok)
            settings = plan;
        return ok;
    }
}

public partial class iocbao
{
    /// <summary>Size of the signal's value in bytes (its data type's).</summary>
    public int iofu { get { return iogt.GetSize(); } }
}
