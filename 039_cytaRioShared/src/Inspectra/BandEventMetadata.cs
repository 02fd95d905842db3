using System;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Summary description for BandEventMetadata.
	/// </summary>
	[Serializable]
	public class BandEventMetadata
	{
        private BandEventType type;
        
        /// <summary>
        /// This method returns/sets the BandEventType
        /// </summary>
        public BandEventType Type
        {
            get { return type; }
            set { type = value; }
        }

		private string name;
		
		/// <summary>
		/// This method returns/sets the name of the band event.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}
		
		private int bandEventNumber;
		
		/// <summary>
		/// This method returns/sets the event number of the band event
		/// </summary>
		public int EventNumber
		{
			get{return bandEventNumber;}
			set{bandEventNumber = value;}
		}

		
		private string time;
		
		/// <summary>
		/// This method returns/sets the time of the band event
		/// </summary>
		public string Time
		{
			get{return time;}
			set{time = value;}
		}
		
		private string limit;
		
		/// <summary>
		/// This method returns/sets the limit of the band event
		/// </summary>
		public string Limit
		{
			get{return limit;}
			set{limit = value;}
		}
		
		private string deadBand;
		
		/// <summary>
		/// This method returns/sets the deadband of the band event
		/// </summary>
		public string DeadBand
		{
			get{return deadBand;}
			set{deadBand = value;}
		}
		
		private InspectraToMonitor toMonitor;
		
		/// <summary>
		/// This method returns/sets the ToMonitor state of the band event
		/// </summary>
		public InspectraToMonitor ToMonitor
		{
			get { return toMonitor; }
			set { toMonitor = value; }
		}

        /// <summary>
        /// Every field is a value type, an enum or an immutable string, so this shallow copy shares
        /// nothing that can change.
        /// </summary>
        public BandEventMetadata Clone()
        {
            return new BandEventMetadata() {   type = type ,name = name , bandEventNumber = bandEventNumber
                ,time = time , limit = limit , deadBand = deadBand,  toMonitor = toMonitor};
        }
	}
}
