using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Summary description for CombinationMetadata.
	/// </summary>
	[Serializable]
	public class CombinationMetadata : IComparable
	{
		/// <summary>
		/// Compare with other CombinationMetadata, on base of combination number
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(object other)
		{
			// A null counts as smaller, so non-null combinations sort after it.
			if (other == null)
				return 1;

			// Any object that is not a CombinationMetadata falls through to the exception below.
			CombinationMetadata otherCombinationMetadata = other as CombinationMetadata;
			if (otherCombinationMetadata != null)
			{
				// Combinations with equal numbers compare as 0, so ordering between duplicates is
				// not defined.
				if (this.combinationNumber > otherCombinationMetadata.CombinationNumber)
					return 1;
				if (this.combinationNumber < otherCombinationMetadata.CombinationNumber)
					return -1;
				else
					return 0;
			}
			else
				throw new Exception("Comparing is impossible due to object type");
		}
		
		/// <summary>
		/// This field contains the name property of a combination.
		/// </summary>
		private string name;
		
		/// <summary>
		/// This method returns/sets the name of the combination.
		/// </summary>
		public string Name
		{
			get{return name;}
			set{name = value;}
		}
		
		/// <summary>
		/// This property contains the number (unique identifier) of a combination.
		/// </summary>
		private int combinationNumber;
		
		/// <summary>
		/// This method returns/sets the number of the combination.
		/// </summary>
		public int CombinationNumber
		{
			get{return combinationNumber;}
			set{combinationNumber = value;}
		}
		
		/// <summary>
		/// This field contains the expression property of a combination.
		/// </summary>
		private string expressionString;
		
		/// <summary>
		/// This method returns/sets the expression of the combination.
		/// </summary>
		public string ExpressionString
		{
			get{return expressionString;}
			set{expressionString = value;}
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
        /// This field contains the active digital signals (stored as int of the event number)
        /// </summary>
        private List<int> activeEventNumbers = new List<int>();
        /// <summary>
        /// This method returns/sets the active digital signals (stored as int of the event number)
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
            // The setter accepts null, so this guard returns false instead of throwing.
            if (activeEventNumbers == null) return false;
            return activeEventNumbers.Contains(eventNumber);
        }
	}
}
