using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// This class contains all the properties a band(signal) can have.
	/// </summary>
	[Serializable]
	public class BandMetadata : IComparable
	{
		/// <summary>
		/// Compare with other BandMetadata, on base of band number
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(object other)
		{
			// A null counts as smaller, so non-null bands sort after it rather than throwing.
			if (other == null)
				return 1;

			// Any object that is not a BandMetadata falls through to the exception below, so a
			// mixed list cannot be sorted.
			BandMetadata otherBandMetadata = other as BandMetadata;
			if (otherBandMetadata != null)
			{
				// Bands with equal numbers compare as 0, so a sort gives no stable order between
				// duplicates.
				if (this.bandNumber > otherBandMetadata.BandNumber)
					return 1;
				if (this.bandNumber < otherBandMetadata.BandNumber)
					return -1;
				else
					return 0;
			}
			else
				throw new Exception("Comparing is impossible due to object type");
		}

		/// <summary>
		/// This field contains the name property of a band.
		/// </summary>
		private string name;
		
		/// <summary>
		/// This method returns/sets the name of the band.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}
		
		/// <summary>
		/// This property contains the number (unique identifier) of a band.
		/// </summary>
		private int bandNumber;
		
		/// <summary>
		/// This method returns/sets the bandnumber of the band.
		/// </summary>
		public int BandNumber
		{
			get{return bandNumber;}
			set{bandNumber = value;}
		}
		
		/// <summary>
		/// This field contains the center property of a band.
		/// </summary>
		private string centerString;
		
		/// <summary>
		/// This method returns/sets the center of the band.
		/// </summary>
		public string Center
		{
			get{return centerString;}
			set{centerString = value;}
		}
		
		/// <summary>
		/// This field contains the delta(width) property of a band.
		/// </summary>
		private string deltaString;
		
		/// <summary>
		/// This method returns/sets the delta of the band.
		/// </summary>
		public string Delta
		{
			get{return deltaString;}
			set{deltaString = value;}
		}

        /// <summary>
        /// This field contains the list of band events.
        /// </summary>
        private List<BandEventMetadata> bandEventMetadata = new List<BandEventMetadata>();

        /// <summary>
        /// This property returns/sets the list of band events.
        /// </summary>
        public List<BandEventMetadata> BandEventMetadata
        {
            get { return bandEventMetadata; }
            set { bandEventMetadata = value; }
        }

        /// <summary>
        /// This field contains the active functions for a band
        /// </summary>
        private List<InspectraAnalogSignalFunction> activeFunctions = new List<InspectraAnalogSignalFunction>();

        /// <summary>
        /// This method returns/sets the active functions belonging to this band
        /// </summary>
        public List<InspectraAnalogSignalFunction> ActiveFunctions
        {
            get { return activeFunctions; }
            set { activeFunctions = value; }
        }

        /// <summary>
        /// Returns false instead of throwing when ActiveFunctions has been set to null.
        /// </summary>
        public bool IsFunctionActive(InspectraAnalogSignalFunction f)
        {
            if (activeFunctions == null) return false;
            return activeFunctions.Contains(f);
        }

        /// <summary>
        /// This List stores the which events (so BandEventMetadata) are active. So for every Band holds which event numbers
        /// need to be included.
        /// Even though this list is similar to BandEventMetadata, it cannot be removed, because this list also
        /// contains the information about the event numbers that are needed as SYNC signal DST for functions and
        /// synchronous analyses (Averaging and Order)
        /// </summary>
        private List<int> activeEventNumbers = new List<int>();
        /// <summary>
        /// This method returns/sets the active digital signals (stored as int of the event number).
        /// This List stores the which events (so BandEventMetadata) are active. So for every Band holds which event numbers
        /// need to be included.
        /// Even though this list is similar to BandEventMetadata, it cannot be removed, because this list also
        /// contains the information about the event numbers that are needed as SYNC signal DST for functions and
        /// synchronous analyses (Averaging and Order)
        /// </summary>
        public List<int> DigitalSignalsActive
        {
            get { return activeEventNumbers; }
            set { activeEventNumbers = value; }
        }

        /// <summary>
        /// Returns whethe an event is active
        /// </summary>
        /// <param name="eventNumber"></param>
        /// <returns></returns>
        public bool IsEventActive(int eventNumber)
        {
            // The setter accepts null, so this guard keeps the check from throwing on a band with
            // no list.
            if (activeEventNumbers == null) return false;
            return activeEventNumbers.Contains(eventNumber);
        }
        
        /// <summary>
        /// This method creates a list of BandMetadata objects to be used during Cycle analysis
        /// </summary>
        /// <param name="nrBands"></param>
        /// <param name="nrSamples"></param>
        /// <param name="activeFunctions"></param>
        /// <returns></returns>
        public static List<BandMetadata> CreateCycleBandMetadataListForFixedBands(int nrBands, int nrSamples, List<InspectraAnalogSignalFunction> activeFunctions, InspectraEventMode eventMode, InspectraTeachMonitoringMode teachMonitoringMode)
        {
            // Builds the plain bands first, then adds one start and one end event to each.
            List<BandMetadata> ret = CreateCycleBandMetadataListForFixedBands(nrBands, nrSamples, activeFunctions);

            // The last argument selects the start event (false) or the end event (true) for the
            // same mode pair.
            int eventNumber = CycleTeachEventNumbers.Instance.GetEventNumber(eventMode, teachMonitoringMode, false);
            int eventNumberTo = CycleTeachEventNumbers.Instance.GetEventNumber(eventMode, teachMonitoringMode, true);
            BandEventType type = CycleTeachEventNumbers.Instance.GetEventType(eventNumber);
            BandEventType typeTo = CycleTeachEventNumbers.Instance.GetEventType(eventNumberTo);

            // for each band(signal) a from and a to event are created
            foreach (BandMetadata bandMetadata in ret)
            {
                // Empty strings rather than null keep the text fields defined for every generated
                // event.
                BandEventMetadata bandEventMetadata = new BandEventMetadata();
                bandEventMetadata.EventNumber = eventNumber;
                bandEventMetadata.ToMonitor = InspectraToMonitor.Other;
                bandEventMetadata.Type = type;
                bandEventMetadata.Name = "";
                bandEventMetadata.Limit = "";
                bandEventMetadata.DeadBand = "";
                bandEventMetadata.Time = "";

                BandEventMetadata bandEventMetadataTo = new BandEventMetadata();
                bandEventMetadataTo.EventNumber = eventNumberTo;
                bandEventMetadataTo.ToMonitor = InspectraToMonitor.Other;
                bandEventMetadataTo.Type = typeTo;
                bandEventMetadataTo.Name = "";
                bandEventMetadataTo.Limit = "";
                bandEventMetadataTo.DeadBand = "";
                bandEventMetadataTo.Time = "";

                // Both lists receive the same two numbers in the same order, so an event number
                // stays paired with its event object.
                bandMetadata.activeEventNumbers.Add(eventNumber);       // internal list to remember which events to include in file
                bandMetadata.activeEventNumbers.Add(eventNumberTo);
                // Each band gets its own pair of event objects, so editing one band's events
                // leaves the others unchanged.
                bandMetadata.bandEventMetadata.Add(bandEventMetadata);  // internal list to remember which cycle object (Band, From ,To ), so what teach properties to save, to saving it easier at saving
                bandMetadata.bandEventMetadata.Add(bandEventMetadataTo);
            }
            return ret;
        }
        /// <summary>
        /// Band numbers run from 0 to nrBands - 1; a zero or negative nrBands gives an empty list.
        /// nrSamples is not read here.
        /// </summary>
        public static List<BandMetadata> CreateCycleBandMetadataListForFixedBands(int nrBands, int nrSamples, List<InspectraAnalogSignalFunction> activeFunctions)
		{
			List<BandMetadata> ret = new List<BandMetadata>();
			for (int i = 0; i < nrBands; i++)
			{
				BandMetadata bandMetadata = new BandMetadata();
				ret.Add(bandMetadata);

				bandMetadata.BandNumber = i;
				bandMetadata.Name = Properties.Resources.Band + " " + i;
				// Every band holds the same list instance passed in, so adding a function to one
				// band adds it to all of them.
				bandMetadata.ActiveFunctions = activeFunctions;

                bandMetadata.Center = "";
                bandMetadata.Delta = "";
			}
			return ret;
		}

        /// <summary>
        /// Events are copied one by one so the clone does not share them; functions and event
        /// numbers are copied into new lists.
        /// </summary>
        public BandMetadata Clone()
        {
            var clone = new BandMetadata();
            clone.name = name;
            clone.bandNumber = bandNumber;
            clone.centerString = centerString;
            clone.deltaString = deltaString;
            clone.bandEventMetadata.Clear();
            foreach (var bandEvent in bandEventMetadata)
            {
                clone.bandEventMetadata.Add(bandEvent.Clone());
            }
            clone.activeFunctions.Clear();
            // AddRange throws if ActiveFunctions or DigitalSignalsActive has been set to null.
            clone.activeFunctions.AddRange(activeFunctions);
            clone.activeEventNumbers.Clear();
            clone.activeEventNumbers.AddRange(activeEventNumbers);

            return clone;
        }
	}
}
