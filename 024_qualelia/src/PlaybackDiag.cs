/*
 * Holds a playback file name with its relative position, serializable for transfer.
 */
using System;


namespace qualelia
{
	[Serializable]
	public class PlaybackDiag
	{
		public string Filename;
		public Int64 RelativePos;		
	}
	
}
