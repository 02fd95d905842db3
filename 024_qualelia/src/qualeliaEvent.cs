/*
 * Event record with source, description, message type and timestamp, where only the description
 * can change after construction. It is built directly, from a Windows event log entry, or by
 * copying another event.
 */
using System;
using System.Diagnostics;

namespace qualelia
{
    [Serializable]
    public class qualeliaEvent
    {
		/// <summary>
		/// Stamps the event with DateTime.Now, the local time at construction.
		/// </summary>
		public qualeliaEvent(string src, string description, qualeliaMessageType type)
		{
            _source = src;
            _description = description;
            _type = type;
            _datetime = DateTime.Now;
		}

        public qualeliaEvent(string src, string description, qualeliaMessageType type, DateTime datetime)
        {
            _source = src;
            _description = description;
            _type = type;
            _datetime = datetime;
        }

		/// <summary>
		/// Message and TimeGenerated are taken from the log entry. Error, Information and Warning
		/// map to the matching types, and every other entry type, such as the audit types, is
		/// reported as Info.
		/// </summary>
		public qualeliaEvent(string source, EventLogEntry entry)
		{
			_source = source;       
			_description = entry.Message; 
			_datetime = entry.TimeGenerated;  
			switch (entry.EntryType)
			{
				case EventLogEntryType.Error:
                    _type = qualeliaMessageType.Error;
					break;
				case EventLogEntryType.Information:
                    _type = qualeliaMessageType.Info;
					break;
				case EventLogEntryType.Warning:
                    _type = qualeliaMessageType.Warning;
					break;
				default:
                    _type = qualeliaMessageType.Info;
					break;
			}
		}

        /// <summary>
        /// Copies through the public properties; Time returns the full timestamp, so no precision
        /// is lost.
        /// </summary>
        public qualeliaEvent(qualeliaEvent srcEvent)
        {
            _source = srcEvent.Source;
            _description = srcEvent.Description;
            _type = srcEvent.Type;
            _datetime = srcEvent.Time;
        }

        /// <summary>
        /// Returns the date part only, with the time of day set to midnight.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return _datetime.Date;
            }
        }

        public DateTime Time
        {
            get
            {
                return _datetime;
            }
        }

        public qualeliaMessageType Type
        {
            get
            {
                return _type;
            }
        }

        public string Source
        {
            get
            {
                return _source;
            }
        }

        /// <summary>
        /// The only settable property; source, type and time stay fixed after construction.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        private qualeliaMessageType _type;
        private string _source;
        private string _description;
        private DateTime _datetime;
    }  
}
