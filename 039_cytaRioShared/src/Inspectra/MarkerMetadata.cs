using System;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Summary description for MarkerMetadata.
	/// </summary>
	[Serializable]
	public class MarkerMetadata : IComparable
	{
		/// <summary>
		/// Compare with other MarkerMetadata, on base of markernumber
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(object other)
		{
			// A null counts as smaller, so non-null markers sort after it.
			if (other == null)
				return 1;

			// Any object that is not a MarkerMetadata falls through to the exception below.
			MarkerMetadata otherMarkerMetadata = other as MarkerMetadata;
			if (otherMarkerMetadata != null)
			{
				// Markers with equal numbers compare as 0, so ordering between duplicates is not
				// defined.
				if (this.markerNumber > otherMarkerMetadata.markerNumber)
					return 1;
				if (this.markerNumber < otherMarkerMetadata.markerNumber)
					return -1;
				else
					return 0;
			}
			else
				throw new Exception("Comparing is impossible due to object type");
		}
		
		/// <summary>
		/// This field contains the name property of a marker.
		/// </summary>
		private string name;
		
		/// <summary>
		/// This method returns/sets the name of the marker.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}
		
		/// <summary>
		/// This property contains the number (unique identifier) of a marker.
		/// </summary>
		private int markerNumber;
		
		/// <summary>
		/// This method returns/sets the markernumber of the marker.
		/// </summary>
		public int MarkerNumber
		{
			get{return markerNumber;}
			set{markerNumber = value;}
		}
		
		/// <summary>
		/// This field contains the freq property of a marker.
		/// </summary>
		private string freq;
		
		/// <summary>
		/// This method returns/sets the freq of the marker.
		/// </summary>
		public string Freq
		{
			get{return freq;}
			set{freq = value;}
		}
	}
}
