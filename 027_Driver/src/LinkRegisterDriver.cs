/*
 * Supplies the per-link register layout for a link board: byte offsets in a shared memory block,
 * mode codes, lane and pair offsets, and a small buffer per interface/link pair drawn from a
 * static pool. Sessions are created from the host's channel 1 for the link.
 */
using System.Runtime.InteropServices;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Logging;

public partial class LinkRegisterDriver : DriverBase, InterruptConfig
{
   /// <summary>
   /// Static pool shared by every instance, filled once by the static constructor.
   /// </summary>
   protected static byte[][] ChannelBuffers;

   public LinkRegisterDriver(IoDriver driver) : base(driver) { }

   static LinkRegisterDriver()
   {
      InitializeBuffers();
   }

   public virtual byte[] GetBuffer(PhysId physId)
   {

      // Four slots per interface: InterfaceNr 2 and LinkNr 1 give block 9, and block numbers of 32
      // or more return null.
      int blockNumber = physId.InterfaceNr * 4 + physId.LinkNr;
      if (blockNumber < ChannelBuffers.Length)
         return ChannelBuffers[blockNumber];

      return null;
   }


   public virtual int GetControlOffset(PhysId physId)
   {
      // Sits 32 bytes above the status offset for the same link, and each link is 32768 bytes
      // further on, so LinkNr 1 gives 180256.
      return (physId.LinkNr) * 32768 + 147488;
   }

   public virtual int GetStatusOffset(PhysId physId)
   { // offset van de gedeelde geheugenblock in Bytes, link nr 0
      return (physId.LinkNr) * 32768 + 147456;
   }

   public virtual int GetMaxLinks()
   {
      return 2;
   }

   public virtual int GetPacketSize()
   {
      return 18;
   }

   public virtual int GetModeCode([MarshalAs(UnmanagedType.U1)] bool is4Byte)
   {
      return is4Byte ? 2 : 14;
   }

   public virtual int GetAltModeCode([MarshalAs(UnmanagedType.U1)] bool is4Byte)
   {
      return is4Byte ? 18 : 4;
   }

   public virtual int[] GetLaneOffsets(int plcOffset, [MarshalAs(UnmanagedType.U1)] bool is4Byte)
   { // offsets voor de byte array per sample in Bytes
      // For plcOffset 100 and is4Byte true this gives {304, 236, 168, 100}: steps of 68 bytes, or
      // 72 when is4Byte is false.
      return new int[4] {
            plcOffset + (is4Byte ? 204 : 216),
            plcOffset + (is4Byte ? 136 : 144),
            plcOffset + ( is4Byte ? 68 : 72),
            plcOffset,
         };
   }

   public virtual int[] GetPairOffsets(int plcOffset, [MarshalAs(UnmanagedType.U1)] bool is4Byte)
   { // offsets voor de byte array per sample in Bytes
      return new int[2] {
            plcOffset + ( is4Byte ? 268 : 280),
            plcOffset + (is4Byte ? 200 : 208),
   };
   }

   public virtual int GetScaledOffset(int numBytes)
   {
      return numBytes * 16;
   }

   public virtual int GetBufferSize()
   {
      return 64;
   }

   public virtual iocbqv CreateSession(PhysId physId)
   {
      IoChannel boardType = Host.GetChannel(physId, 1);

      if (boardType != null)
         return new LinkSession(physId, this, boardType);
      else
         return null;
   }

   protected static void InitializeBuffers()
   {
      ChannelBuffers = new byte[4 * 8][]; // 4 copper links + 4 optische links, 8 overlapping blokken

      for (int i = 0; i < ChannelBuffers.Length; ++i)
      {
         ChannelBuffers[i] = new byte[128];
      }
   }
}
