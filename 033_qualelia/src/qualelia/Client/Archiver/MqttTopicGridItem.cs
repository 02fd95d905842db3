/*
 * Adapts an MQTT topic configuration for display and editing as a row of text and flag cells. Each
 * property reads or writes the wrapped configuration directly, so edits take effect on the shared
 * object. Encoding, ID type and metadata are shown as resource labels and mapped back to enum
 * values by case-insensitive label matching.
 */
using System;
using System.Collections.Generic;
using qualelia.Server.Archiver;

namespace qualelia.Client.Archiver
{
    public class MqttTopicGridItem
    {
        /// <summary>
        /// All properties read and write through this reference, so the caller's configuration
        /// object is the one that changes.
        /// </summary>
        MqttTopicConfiguration config;

        public MqttTopicConfiguration Config
        {
            get { return config; }
        }

        public MqttTopicGridItem(MqttTopicConfiguration config)
        {
            this.config = config;
        }

        public bool Active
        {
            get
            {
                return config.Active;
            }
            set
            {
                config.Active = value;
            }
        }

        public string Name
        {
            get
            {
                return config.Name;
            }
            set
            {
                config.Name = value;
            }
        }

        public bool Retain
        {
            get
            {
                return config.SendRetain;
            }
            set
            {
                config.SendRetain = value;
            }
        }

        /// <summary>
        /// Pairs each metadata flag with its display label; MetaData joins the labels of the set
        /// flags and parses them back.
        /// </summary>
        public static readonly Dictionary<MetaDataOptions, string> MetaDataTypes
             = new Dictionary<MetaDataOptions, string> { { MetaDataOptions.Unit, ClientResources.ibayx },
                                                   { MetaDataOptions.Comment1, ClientResources.ibadj },
                                                   { MetaDataOptions.Comment2, ClientResources.ibadk },
                                                   { MetaDataOptions.Timestamp, ClientResources.ibaxu },
                                                   { MetaDataOptions.SignalName, ClientResources.ibauq },
                                                   { MetaDataOptions.SignalID, ClientResources.ibauo },
                                                   { MetaDataOptions.Identifier, ClientResources.ibaim } };

        public static readonly string[] EncodingTypes = new string[] { ClientResources.ibaxr, ClientResources.iback, ClientResources.ibajl, ClientResources.ibajm };

        public static readonly string[] IDTypes = new string[] { ClientResources.ibafc, ClientResources.ibafb };

        public string MetaData
        {
            get
            {
                // Metadata is shown only for the two JSON encodings; for any other encoding the
                // cell is empty, but the flags stay stored.
                if (config.Encoding == MqttEncodingType.JSON_Grouped
                    || config.Encoding == MqttEncodingType.JSON_PerSignal)
                {
                    List<string> tmpItems = new List<string>();
                    foreach (var pair in MetaDataTypes)
                    {
                        if (config.MetaData.HasFlag(pair.Key))
                            tmpItems.Add(pair.Value);
                    }

                    return string.Join(", ", tmpItems);
                }
                return string.Empty;
            }

            set
            {
                // The text is split on the exact ", " separator the getter uses, so "A,B" without
                // a space stays one unmatched item.
                var items = value.Split(new string[] { ", " }, StringSplitOptions.None);
                if (items == null)
                    return;

                // Starts with no flags, so unknown labels are ignored and an empty string clears
                // all metadata.
                MetaDataOptions tmp = 0;

                foreach (var item in items)
                {
                    foreach (var pair in MetaDataTypes)
                    {
                        // Matching ignores case and ORs in each hit, so a repeated label sets its
                        // flag only once.
                        if (string.Compare(item, pair.Value, true) == 0)
                            tmp |= pair.Key;
                    }
                }

                config.MetaData = tmp;
            }
        }

        public string Encoding
        {
            get
            {
                // Enum values map to labels at 1-based positions, e.g. an enum value of 2 gives
                // index 1, the second label; anything outside the array gives "".
                int index = (int)config.Encoding - 1;
                if (index >= 0 && index < EncodingTypes.Length)
                    return EncodingTypes[index];
                else
                    return "";
            }
            set
            {
                // Reverse mapping: a label found at position i becomes enum value i + 1; text with
                // no match sets Invalid.
                for (int i=0; i<EncodingTypes.Length; ++i)
                {
                    if (string.Compare(EncodingTypes[i], value, true) == 0)
                    {
                        config.Encoding = (MqttEncodingType)(i + 1);
                        return;
                    }
                }

                config.Encoding = MqttEncodingType.Invalid;
            }
        }

        public string IDType
        {
            get
            {
                // Same 1-based mapping as Encoding, against the ID type labels.
                int index = (int)config.IDType - 1;
                if (index >= 0 && index < IDTypes.Length)
                    return IDTypes[index];
                else
                    return "";
            }
            set
            {
                for (int i = 0; i < IDTypes.Length; ++i)
                {
                    if (string.Compare(IDTypes[i], value, true) == 0)
                    {
                        config.IDType = (IDValueType)(i + 1);
                        return;
                    }
                }

                config.IDType = IDValueType.Invalid;
            }
        }

        public string Signals
        {
            get
            {
                int a;
                int d;
                config.CountSignals(out a, out d);
                // Formats the two counts and their sum, e.g. counts of 3 and 2 give "3A + 2D = 5".
                return string.Format("{0}A + {1}D = {2}", a, d, a + d);
            }
        }


    }
}
