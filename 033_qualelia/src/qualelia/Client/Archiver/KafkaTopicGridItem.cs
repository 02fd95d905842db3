/*
 * Wraps a Kafka time topic configuration so a grid can show and edit it as text. Metadata flags
 * are turned into and out of a ", "-joined list of display names. The encoding enum maps to a
 * display-name array shifted by one, and the two special ID formats map to display names. Signal
 * counts are summed into a formatted string.
 */
using System;
using System.Collections.Generic;
using qualelia.Server.Archiver;

namespace qualelia.Client.Archiver
{
    public class KafkaTopicGridItem
    {
        /// <summary>
        /// Links each metadata flag to its display name; the MetaData getter and setter both go
        /// through this table.
        /// </summary>
        public static readonly Dictionary<MetaDataOptions, string> MetaDataTypes = new Dictionary<MetaDataOptions, string>()
        {
            {MetaDataOptions.Unit, ClientResources.ibayx},
            {MetaDataOptions.Comment1, ClientResources.ibadj},
            {MetaDataOptions.Comment2, ClientResources.ibadk},
            {MetaDataOptions.Timestamp, ClientResources.ibaxu},
            {MetaDataOptions.SignalName, ClientResources.ibauq},
            {MetaDataOptions.SignalID, ClientResources.ibauo},
            {MetaDataOptions.Identifier, ClientResources.ibaim}
        };

        /// <summary>
        /// Entry i stands for encoding value i + 1, and value 0 has no entry.
        /// </summary>
        public static readonly string[] EncodingTypes = { ClientResources.ibajl, ClientResources.ibajm, ClientResources.ibacc, ClientResources.ibacd } ;

        /// <summary>
        /// Lists the signal-name entry first, then the signal-ID entry.
        /// </summary>
        public static readonly string[] IDTypes =
        {
            ClientResources.ibafc, ClientResources.ibafb
        };

        public KafkaTopicGridItem(KafkaTimeTopicConfiguration config)
        {
            this.config = config;
        }

        private KafkaTimeTopicConfiguration config;

        public KafkaTimeTopicConfiguration Config
        {
            get { return config; }
        }

        public bool Active
        {
            get { return config.Active; }
            set { config.Active = value; }
        }

        public string Name
        {
            get { return config.Name; }
            set { config.Name = value; }
        }

        public string Key
        {
            get { return config.KeyFormat; }
            set { config.KeyFormat = value; }
        }

        public string MetaData
        {
            ///MetaData is managed here not with a self-explanatory text field, 
            ///but as a string of the enum-elements with active flag, concatenated by ", "
            ///users can't expect a specified order when they set MetaData in the Grid-Control
            get
            {
                // Flags are listed in table order, for example Unit plus Timestamp gives "<unit
                // name>, <timestamp name>".
                List<string> metaDatatTypes = new List<string>();
                foreach (var mdElemString in MetaDataTypes)
                {
                    //add all active MetaDataOptions, separated by ", "
                    if (config.MetaData.HasFlag(mdElemString.Key))
                        metaDatatTypes.Add(mdElemString.Value);
                }
                return String.Join(", ", metaDatatTypes);
            }
            set
            {
                ///MetaData is not managed as a self-explanatory text, 
                ///but as a string of the enum-elements with active flag, concatenated by ", "
                string[] elements = value.Split(new string[]{", "}, StringSplitOptions.None);
                if (elements == null)
                    return;
                MetaDataOptions md = MetaDataOptions.None;
                foreach (string element in elements)
                {
                    foreach (var mdElemString in MetaDataTypes)
                    {
                        //search all active MetaDataOptions
                        if (string.Compare(element, mdElemString.Value, true) == 0)
                            md |= mdElemString.Key;
                    }
                }
                config.MetaData = md;
            }
        }

        public string Encoding
        {
            get {
                // Example: encoding value 2 gives index 1 and EncodingTypes[1]; value 0 or
                // anything past the array gives "".
                int val = ((int)config.Encoding) - 1;
                return (val >= 0 && val < EncodingTypes.Length) ? EncodingTypes[val] : "";
            }
            set 
            {
                // A case-insensitive match at index 2 stores value 3; no match stores 0.
                for  (int i = 0; i < EncodingTypes.Length ; i++) 
                {
                    if (string.Compare(EncodingTypes[i], value, true) == 0)
                    {
                        config.Encoding = (KafkaEncodingType)i + 1;
                        return;
                    }      
                }
                config.Encoding = (KafkaEncodingType)0;
            }
        }

        public string IDType
        {
            get {
                // The tokens "$signalid" and "$signalname" appear as their display names, and any
                // other format appears as raw text; the setter reverses this with a case-sensitive
                // comparison.
                if (config.IDFormat == "$signalid")
                    return ClientResources.ibafb;
                else if (config.IDFormat == "$signalname")
                    return ClientResources.ibafc;
                else
                    return config.IDFormat;
            }
            set
            {
                if (value == ClientResources.ibafb) //signalid
                    config.IDFormat = "$signalid";
                else if (value == ClientResources.ibafc) //signalname
                    config.IDFormat = "$signalname";
                else
                    config.IDFormat = value;
            }
        }

        /// <summary>
        /// Read-only; the first count is shown with A and the second with D, for example 5 and 3
        /// give "5A + 3D = 8".
        /// </summary>
        public string Signals
        {
            get {
                int count1;
                int count2;
                config.CountSignals(out count1, out count2);
                return string.Format("{0}A + {1}D = {2}", count1, count2, count1+count2);
            }
        }
    }
}
