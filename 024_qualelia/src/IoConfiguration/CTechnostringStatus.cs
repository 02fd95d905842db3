/*
 * Carries a technostring's status as public fields, among them a text, an error flag, a counter
 * and per-section timestamps. SerializationHelper writes and reads these fields through the
 * ISerializable members.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    [Serializable]
    public class CTechnostringStatus : ISerializable
    {
        public string CurrentString;
        public string StatusText;
        public bool ErrorOccurred;
        public long MessageCounter;
        public long Timestamp;
        /// <summary>
        /// Null until assigned, because the default constructor does not create the list.
        /// </summary>
        public List<long> SectionTimestamps;

        public CTechnostringStatus() : base() {}

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.Serialize(this, typeof(CTechnostringStatus), info);
		}

		/// <summary>
		/// Special constructor for deserializing a CTechnostringStatus-object.
		/// </summary>
		protected CTechnostringStatus(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.Deserialize(this, typeof(CTechnostringStatus), info);
		}

		#endregion
    }
}
