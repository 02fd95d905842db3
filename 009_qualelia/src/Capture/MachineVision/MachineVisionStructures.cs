using System;
using System.Runtime.InteropServices;

namespace qualelia.Capture.MachineVision
{
	public enum MVisionFrameType : ushort
	{
		/**
		* <summary>Intra (keyframe)</summary>
		*/
		I = 0,
		/**
		 * <summary>Predicted (non-keyframe)</summary>
		 */
		P = 1
	}

	/**
	 * <summary>Message type according to the BD/PD message type</summary>
	 */
	public enum MVisionPDAMessageType : ushort
	{
		/**
			* <summary>Invalid message type, should never come through</summary>
			*/
		Invalid = 0,
		/**
		 * <summary>Numeric type, may contain booleans, integers, floating point and doubles</summary>
		 */
		Numeric = 1,
		/**
		 * <summary>Text type</summary>
		 */
		Text = 2,
		/**
		 * <summary>Watchdog type</summary>
		 */
		Watchdog = 3
	}

	/**
	 * <summary>Header for messages given to output DLLs</summary>
	 */
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct QUALELIA_MVISION_PDA_MESSAGE_HEADER
	{
		/**
		 * <summary>Version of the message header structure</summary>
		 */
		public ushort Version;
		/**
		 * <summary>Message type of message, 0: reserved, 1: numeric data, 2: 'extended' data (text)</summary>
		 */
		public MVisionPDAMessageType MsgType;
		/**
		 * <summary>Program that has created the message</summary>
		 */
		public uint ProgramId;
		/**
		 * <summary>Module ID that has created the message</summary>
		 */
		public ushort ModuleId;
		/**
		 * <summary>Reserved (message type dependent)</summary>
		 * <remarks>Reserved for numeric message: alignment</remarks>
		 */
		public ushort Reserved;
		/**
		 * <summary>Sequence counter</summary>
		 * <remarks>Should go 0->1->...->65535->0. Overrun is okay and entirely intended, but may be used to detect missed frames.</remarks>
		 */
		public ushort SeqCounter;
		/** 
		 * <summary>Length of message that is in the data buffer (if > 0)</summary>
		 * <remarks>If payload length is 0, there is no payload (in fact, the message ends directly after this header).</remarks>
		 */
		public ushort MessageSize;
	}

	/**
	 * <summary>Header for all messages given to output DLLs</summary>
	 */
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct QUALELIA_MVISION_CAPT_MESSAGE_HEADER
	{
		/**
		 * <summary>Version of the message header structure</summary>
		 */
		public ushort Version;
		/**
		 * <summary>Frame type, see QualeliaMVisionCaptFrameType enum</summary>
		 */
		public MVisionFrameType FrameType;
		/**
		 * <summary>Time stamp of the captured frame in 100-nanosecond-resolution</summary>
		 */
		public ulong TimeStamp;
		/**
		 * <summary>Length of the whole frame, in bytes, including header and all payload. Could be arbitrary length. (Currently only used for H.26x, but zero for other frames.)</summary>
		 */
		public uint MessageLength;
	} // struct QUALELIA_MVISION_CAPT_MESSAGE_HEADER

	/**
	 * <summary>Header for requests to the PDA input DLL</summary>
	 */
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct QUALELIA_PDA_MVISION_REQUEST
	{
		/**
		 * <summary>Version of the message header structure</summary>
		 */
		public ushort Version;
		/**
		 * <summary>Message type of message, 0: reserved, 1: numeric data, 2: 'extended' data (text)</summary>
		 */
		public MVisionPDAMessageType MsgType;
	} // struct QUALELIA_PDA_MVISION_REQUEST
}
